/*
 * Net message with one int, dayLeft, written and read alone; handle calls the static handler when
 * one is set.
 */
namespace shop.msg {
	public class SYuekaDayLeftChanged : Net.Message {

		public static SYuekaDayLeftChanged.Handler handler;
		public int dayLeft;
		public SYuekaDayLeftChanged(){
		}
		public override void handle() {
			if(handler != null)
				handler(this);
		}
		public override int getType(){
			return 12582918;
		}
		public override Share.Octets marshal(Share.Octets oc){
			oc.push(this.dayLeft);
			return oc;
		}
		public override Share.Octets unmarshal(Share.Octets oc){
			this.dayLeft = oc.pop_int();
			return oc;
		}

		public delegate void Handler (SYuekaDayLeftChanged msg);

	}
}
