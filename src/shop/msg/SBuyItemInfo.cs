/*
 * Net message with two int-to-int dictionaries, buyItemInfo then totalBuyItemInfo. Each is written
 * as a count followed by that many key and value pairs, and handle calls the static handler when
 * one is set.
 */
using System.Collections.Generic;

namespace shop.msg {
	public class SBuyItemInfo : Net.Message {

		public static SBuyItemInfo.Handler handler;
		public System.Collections.Generic.Dictionary<int, int> buyItemInfo = new System.Collections.Generic.Dictionary<int, int>();
		public System.Collections.Generic.Dictionary<int, int> totalBuyItemInfo = new System.Collections.Generic.Dictionary<int, int>();
		public SBuyItemInfo(){
		}
		public override void handle() {
			if(handler != null)
				handler(this);
		}
		public override int getType(){
			return 12582916;
		}
		public override Share.Octets marshal(Share.Octets oc){
			oc.push (this.buyItemInfo.Count);
			foreach (KeyValuePair<int, int> pair in this.buyItemInfo) {oc.push(pair.Key);oc.push(pair.Value);}
			oc.push (this.totalBuyItemInfo.Count);
			foreach (KeyValuePair<int, int> pair in this.totalBuyItemInfo) {oc.push(pair.Key);oc.push(pair.Value);}
			return oc;
		}
		public override Share.Octets unmarshal(Share.Octets oc){
			// Arguments are evaluated left to right, so the key is popped before the value;
			// entries are added to the current contents, and a duplicate key makes Dictionary.Add
			// throw.
			for (int i = 0, j = oc.pop_int(); i < j; ++i) this.buyItemInfo.Add(oc.pop_int(), oc.pop_int());
			for (int i = 0, j = oc.pop_int(); i < j; ++i) this.totalBuyItemInfo.Add(oc.pop_int(), oc.pop_int());
			return oc;
		}

		public delegate void Handler (SBuyItemInfo msg);

	}
}
