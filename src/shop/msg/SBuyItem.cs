/*
 * Net message holding an int id and a string orderId, written and read in that order; orderId
 * starts empty. handle calls the static handler when one is set.
 */
namespace shop.msg {
	public class SBuyItem : Net.Message {

		public static SBuyItem.Handler handler;
		public int id;
		public string orderId = string.Empty;
		public SBuyItem(){
		}
		public override void handle() {
			if(handler != null)
				handler(this);
		}
		public override int getType(){
			return 12582913;
		}
		public override Share.Octets marshal(Share.Octets oc){
			oc.push(this.id);
			oc.push(this.orderId);
			return oc;
		}
		public override Share.Octets unmarshal(Share.Octets oc){
			this.id = oc.pop_int();
			this.orderId = oc.pop_string();
			return oc;
		}

		public delegate void Handler (SBuyItem msg);

	}
}
