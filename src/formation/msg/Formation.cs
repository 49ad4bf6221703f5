using Share;

namespace formation.msg
{
	/// <summary>
	/// Marshal record for a whole formation. The layout is a count-prefixed list of Troop records,
	/// then the ints heroNum and formId, then a count-prefixed map of int keys to ActiveForm
	/// records. unmarshal reads these sections in the same order and builds a new Troop or
	/// ActiveForm for each entry.
	/// </summary>
	public class Formation : Marshal
	{
		public System.Collections.Generic.List<Troop> troops = new System.Collections.Generic.List<Troop>();
		public System.Int32 heroNum;
		public System.Int32 formId;
		public System.Collections.Generic.Dictionary<int, ActiveForm> activeForms = new System.Collections.Generic.Dictionary<int, ActiveForm>();

		public Formation()
		{
		}
	
		public Octets marshal(Octets oc)
		{
			oc.push(troops.Count);
			foreach (Troop v in troops)
			{
				oc.push(v);
			}
			oc.push(heroNum);
			oc.push(formId);
			oc.push(activeForms.Count);
			foreach (System.Collections.Generic.KeyValuePair<System.Int32, ActiveForm> it in activeForms)
			{
				oc.push(it.Key);
				oc.push(it.Value);
			}
			return oc;
		}
	
		public Octets unmarshal(Octets oc)
		{
			for (int n = oc.pop_int(); n-- > 0;)
			{
				Troop tmp = new Troop();
				oc.pop(tmp);
				troops.Add(tmp);
			}
			heroNum = oc.pop_int();
			formId = oc.pop_int();
			// Each entry is an int key followed by its ActiveForm payload; a repeated key makes
			// Dictionary.Add throw.
			for (int n = oc.pop_int(); n-- > 0;)
			{
				System.Int32 k = oc.pop_int();
				ActiveForm v = new ActiveForm();
				oc.pop(v);
				activeForms.Add(k, v);
			}
			return oc;
		}
	}
}
