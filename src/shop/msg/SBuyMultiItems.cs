/*
 * Net message with two ints, id then num; unmarshal reads them in the order marshal writes them,
 * and handle calls the static handler when one is set.
 */
namespace shop.msg {
	public class SBuyMultiItems : Net.Message {

		public static SBuyMultiItems.Handler handler;
		public int id;
		public int num;
		public SBuyMultiItems(){
		}
		public override void handle() {
			if(handler != null)
				handler(this);
		}
		public override int getType(){
			return 12582915;
		}
		public override Share.Octets marshal(Share.Octets oc){
			oc.push(this.id);
			oc.push(this.num);
			return oc;
		}
		public override Share.Octets unmarshal(Share.Octets oc){
			this.id = oc.pop_int();
			this.num = oc.pop_int();
			return oc;
		}

		public delegate void Handler (SBuyMultiItems msg);

	}
}
