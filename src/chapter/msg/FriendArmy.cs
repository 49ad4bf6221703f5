/*
 * Serializable record made of roleId (long), name (string), mainHeroTypeId, level, evolveLevel and
 * zhanli (ints) and isFriend (bool), written and read in exactly this order. name starts as
 * string.Empty, so an instance whose name is never assigned pushes an empty string rather than
 * null. SGetFriendArmy sends a list of these records.
 */
using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    public class FriendArmy : Marshal
    {
        public long roleId;
        public string name = string.Empty;
        public int mainHeroTypeId;
        public int level;
        public int evolveLevel;
        public int zhanli;
        public bool isFriend;

        public FriendArmy()
        {
        }

        public Octets marshal(Octets oc)
        {
            oc.push(this.roleId);
            oc.push(this.name);
            oc.push(this.mainHeroTypeId);
            oc.push(this.level);
            oc.push(this.evolveLevel);
            oc.push(this.zhanli);
            oc.push(this.isFriend);
            return oc;
        }

        public Octets unmarshal(Octets oc)
        {
            this.roleId = oc.pop_long();
            this.name = oc.pop_string();
            this.mainHeroTypeId = oc.pop_int();
            this.level = oc.pop_int();
            this.evolveLevel = oc.pop_int();
            this.zhanli = oc.pop_int();
            this.isFriend = oc.pop_bool();
            return oc;
        }
    }
}
