/*
 * Net message mapping int keys to YuekaInfo records. marshal writes the count and then each key
 * with its record's own marshal output; unmarshal reads the count, then for each entry a key and a
 * fresh record.
 */
using System;
using System.Collections.Generic;

namespace shop.msg {
	public class SYuekaInfo : Net.Message {

		public static SYuekaInfo.Handler handler;
		public System.Collections.Generic.Dictionary<int, YuekaInfo> info = new System.Collections.Generic.Dictionary<int, YuekaInfo>();
		public SYuekaInfo(){
		}
		public override void handle() {
			if(handler != null)
				handler(this);
		}
		public override int getType(){
			return 12582917;
		}
		public override Share.Octets marshal(Share.Octets oc){
			oc.push (this.info.Count);
			foreach (KeyValuePair<int, YuekaInfo> pair in this.info) {oc.push(pair.Key);oc.push(pair.Value);}
			return oc;
		}
		public override Share.Octets unmarshal(Share.Octets oc){
			// A duplicate key makes Dictionary.Add throw; entries are added to what info already
			// holds.
			for (int i = 0, j = oc.pop_int(); i < j; ++i) {int _k = oc.pop_int(); YuekaInfo _v = new YuekaInfo(); oc.pop(_v); this.info.Add(_k, _v);}
			return oc;
		}

		public delegate void Handler (SYuekaInfo msg);

	}
}
