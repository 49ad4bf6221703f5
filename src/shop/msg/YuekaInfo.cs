/*
 * Record carrying one int, dayLeft, nested inside each SYuekaInfo entry.
 */
namespace shop.msg {
	public class YuekaInfo : Share.Marshal {

		public int dayLeft;
		public YuekaInfo(){
		}
		public Share.Octets marshal(Share.Octets oc){
			oc.push(this.dayLeft);
			return oc;
		}
		public Share.Octets unmarshal(Share.Octets oc){
			this.dayLeft = oc.pop_int();
			return oc;
		}

	}
}
