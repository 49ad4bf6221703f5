/*
 * Net message with orderId, amount, unit and paytype, written and read in that order as string,
 * int, string, string; the strings start empty. Reordering fields on one side shifts every later
 * value, so change both methods together.
 */
namespace shop.msg {
	public class SCharge : Net.Message {

		public static SCharge.Handler handler;
		public string orderId = string.Empty;
		public int amount;
		public string unit = string.Empty;
		public string paytype = string.Empty;
		public SCharge(){
		}
		public override void handle() {
			if(handler != null)
				handler(this);
		}
		public override int getType(){
			return 12582921;
		}
		public override Share.Octets marshal(Share.Octets oc){
			oc.push(this.orderId);
			oc.push(this.amount);
			oc.push(this.unit);
			oc.push(this.paytype);
			return oc;
		}
		public override Share.Octets unmarshal(Share.Octets oc){
			this.orderId = oc.pop_string();
			this.amount = oc.pop_int();
			this.unit = oc.pop_string();
			this.paytype = oc.pop_string();
			return oc;
		}

		public delegate void Handler (SCharge msg);

	}
}
