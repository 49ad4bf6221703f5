/*
 * Reads one reward triple from Share.Octets: type, id and count, in that order.
 */
namespace cfg
{
public class StageRewardDesc
{
	public int rewardType;
	public int rewardId;
	public int rewardCount;
	public StageRewardDesc(Share.Octets oc)
	{
		rewardType = oc.pop_int();
		rewardId = oc.pop_int();
		rewardCount = oc.pop_int();
	}
}
}
