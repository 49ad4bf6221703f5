/*
 * Reads hour, minute and lastTime as ints from Share.Octets, in that order.
 */
namespace cfg
{
public class TimeInfo
{
	public int hour;
	public int minute;
	public int lastTime;
	public TimeInfo(Share.Octets oc)
	{
		hour = oc.pop_int();
		minute = oc.pop_int();
		lastTime = oc.pop_int();
	}
}
}
