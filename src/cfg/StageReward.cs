/*
 * Reads a reward block from Share.Octets: a count of key-value int pairs into dropIds, then a
 * count of StageRewardDesc entries.
 */
namespace cfg
{
public class StageReward
{
	public System.Collections.Generic.Dictionary<int, int> dropIds = new System.Collections.Generic.Dictionary<int, int>();
	public System.Collections.Generic.List<StageRewardDesc> rewards = new System.Collections.Generic.List<StageRewardDesc>();
	public StageReward(Share.Octets oc)
	{
		int l_dropIds = oc.pop_int();
		while(0 < l_dropIds--)
		{
			int k_dropIds;
			int v_dropIds;
			k_dropIds = oc.pop_int();
			v_dropIds = oc.pop_int();
			// Dictionary.Add throws if the same key appears twice within one block.
			dropIds.Add(k_dropIds, v_dropIds);
		}
		int l_rewards = oc.pop_int();
		while(0 < l_rewards--)
		{
			StageRewardDesc ele;
			ele = new StageRewardDesc(oc);
			rewards.Add(ele);
		}
	}
}
}
