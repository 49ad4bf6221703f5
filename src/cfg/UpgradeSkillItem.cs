/*
 * Reads an item id and a count from Share.Octets, in that order.
 */
namespace cfg
{
public class UpgradeSkillItem
{
	public int itemId;
	public int num;
	public UpgradeSkillItem(Share.Octets oc)
	{
		itemId = oc.pop_int();
		num = oc.pop_int();
	}
}
}
