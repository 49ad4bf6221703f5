/*
 * Serializes an id int followed by a speed float; unmarshal must read them in the same
 * int-then-float order that marshal writes, or both values come out wrong.
 */
using Net;
using Share;

namespace battle.msg
{
    public class SpeedChanged : Marshal
    {
        public const int ID = 7;
        public int id;
        public float speed;

        public SpeedChanged()
        {
        }

        public Octets marshal(Octets oc)
        {
            oc.push(id);
            oc.push(speed);
            return oc;
        }

        public Octets unmarshal(Octets oc)
        {
            id = oc.pop_int();
            speed = oc.pop_float();
            return oc;
        }
    }
}
