/*
 * Serializes a single armyId int; marshal and unmarshal return the same Octets they receive, so
 * calls can be chained, and ID is 25.
 */
using Net;
using Share;

namespace battle.msg
{
    public class SkillCoolEnd : Marshal
    {
        public const int ID = 25;
        public int armyId;

        public SkillCoolEnd()
        {
        }

        public Octets marshal(Octets oc)
        {
            oc.push(armyId);
            return oc;
        }

        public Octets unmarshal(Octets oc)
        {
            armyId = oc.pop_int();
            return oc;
        }
    }
}
