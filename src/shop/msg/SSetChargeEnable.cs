/*
 * Net message with one bool, enable, written with push and read with pop_bool; handle calls the
 * static handler when one is set.
 */
namespace shop.msg {
	public class SSetChargeEnable : Net.Message {

		public static SSetChargeEnable.Handler handler;
		public bool enable;
		public SSetChargeEnable(){
		}
		public override void handle() {
			if(handler != null)
				handler(this);
		}
		public override int getType(){
			return 12582920;
		}
		public override Share.Octets marshal(Share.Octets oc){
			oc.push(this.enable);
			return oc;
		}
		public override Share.Octets unmarshal(Share.Octets oc){
			this.enable = oc.pop_bool();
			return oc;
		}

		public delegate void Handler (SSetChargeEnable msg);

	}
}
