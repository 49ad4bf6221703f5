/*
 * Holds one role's displayed profile: level, name, id, power, VIP, last login and formation
 * troops.
 */
using System.Collections.Generic;

using friend.msg;

public class FriendInfoParam
{
	public int level;
	public string name;
	public long roleId;
	public int zhanli;
	public int vipLevel;
    public int secondsFromLastLogin;

    public List<Troop> troops = new List<Troop>();
}
