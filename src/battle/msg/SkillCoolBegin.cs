/*
 * Serializes an armyId int followed by two floats, coolTime and offsetTime, in one fixed order
 * that marshal and unmarshal must share; ID is the constant 24.
 */
using Net;
using Share;

namespace battle.msg
{
    public class SkillCoolBegin : Marshal
    {
        public const int ID = 24;
        public int armyId;
        public float coolTime;
        /// <summary>
        /// Defaults to 0f, so a sender that never sets it writes zero.
        /// </summary>
        public float offsetTime = 0f;

        public SkillCoolBegin()
        {
        }

        public Octets marshal(Octets oc)
        {
            oc.push(armyId);
            oc.push(coolTime);
            oc.push(offsetTime);
            return oc;
        }

        public Octets unmarshal(Octets oc)
        {
            armyId = oc.pop_int();
            coolTime = oc.pop_float();
            offsetTime = oc.pop_float();
            return oc;
        }
    }
}
