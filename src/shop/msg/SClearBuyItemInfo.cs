/*
 * Net message with no fields, so marshal and unmarshal leave the buffer as it is; only its type id
 * and the static handler give it meaning.
 */
namespace shop.msg {
	public class SClearBuyItemInfo : Net.Message {

		public static SClearBuyItemInfo.Handler handler;
		public SClearBuyItemInfo(){
		}
		public override void handle() {
			if(handler != null)
				handler(this);
		}
		public override int getType(){
			return 12582919;
		}
		public override Share.Octets marshal(Share.Octets oc){
			return oc;
		}
		public override Share.Octets unmarshal(Share.Octets oc){
			return oc;
		}

		public delegate void Handler (SClearBuyItemInfo msg);

	}
}
