using Share;

namespace formation.msg
{
	/// <summary>
	/// Marshal record for one troop slot. It is written as a long heroId, an int position, a bool
	/// isMain, then ints heroTypeId, level and evolveLevel, and unmarshal reads each value back
	/// with the pop call of the matching type.
	/// </summary>
	public class Troop : Marshal
	{
		public System.Int64 heroId;
		public System.Int32 position;
		public System.Boolean isMain;
		public System.Int32 heroTypeId;
		public System.Int32 level;
		public System.Int32 evolveLevel;
	
		public Troop()
		{
		}
	
		public Octets marshal(Octets oc)
		{
			oc.push(heroId);
			oc.push(position);
			oc.push(isMain);
			oc.push(heroTypeId);
			oc.push(level);
			oc.push(evolveLevel);
			return oc;
		}
	
		public Octets unmarshal(Octets oc)
		{
			heroId = oc.pop_long();
			position = oc.pop_int();
			isMain = oc.pop_bool();
			heroTypeId = oc.pop_int();
			level = oc.pop_int();
			evolveLevel = oc.pop_int();
			return oc;
		}
	}
}
