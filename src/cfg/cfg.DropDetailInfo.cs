/*
 * One record of two ints popped from an Octets stream: the link id, then the probability.
 */
namespace cfg
{
public class DropDetailInfo
{
 	public int dropDetailId; // 连接ID
 	public int probability; // 掉落概率
 	
 	public DropDetailInfo(Share.Octets oc)
 	{
		dropDetailId = oc.pop_int();
		probability = oc.pop_int();
	}
}

}
