/*
 * Two-int entry, starCount then dropId, read from a ChapterCfg record's stream.
 */
namespace cfg
{
	public class ChapterReward {
		public ChapterReward(Share.Octets oc)
		{
			starCount = oc.pop_int();
			dropId = oc.pop_int();
		}
		public int starCount;
		public int dropId;
	}

}
