/*
 * One drop entry of three ints popped from an Octets stream: the type, the value and then the
 * probability.
 */
namespace cfg
{
public class DropInfo
{
 	public int dropType; // 掉落类型
 	public int value; // 值
 	public int probability; // 掉落概率
 	
 	public DropInfo(Share.Octets oc)
 	{
		dropType = oc.pop_int();
		value = oc.pop_int();
		probability = oc.pop_int();
	}
}

}
