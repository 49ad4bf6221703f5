/*
 * Holds no fields, so marshal and unmarshal return the Octets unchanged and add nothing to the
 * stream; ID is 16.
 */
using Net;
using Share;

namespace battle.msg
{
    public class StartTiming : Marshal
    {
        public const int ID = 16;

        public StartTiming()
        {
        }

        public Octets marshal(Octets oc)
        {
            return oc;
        }

        public Octets unmarshal(Octets oc)
        {
            return oc;
        }
    }
}
