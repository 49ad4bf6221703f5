using Share;

namespace formation.msg
{
	/// <summary>
	/// Marshal record pairing an int exp with a list of long hero ids. It is written as exp, then
	/// the list count, then each id; unmarshal appends the ids to the existing list.
	/// </summary>
	public class ActiveForm : Marshal
	{
		public System.Int32 exp;
		public System.Collections.Generic.List<System.Int64> heroes = new System.Collections.Generic.List<System.Int64>();
	
		public ActiveForm()
		{
		}
	
		public Octets marshal(Octets oc)
		{
			oc.push(exp);
			oc.push(heroes.Count);
			foreach (System.Int64 v in heroes)
			{
				oc.push(v);
			}
			return oc;
		}
	
		public Octets unmarshal(Octets oc)
		{
			exp = oc.pop_int();
			for (int n = oc.pop_int(); n-- > 0;)
			{
				heroes.Add((System.Int64)oc.pop_long());
			}
			return oc;
		}
	}
}
