/*
 * Message with no fields: marshal and unmarshal return the Octets untouched, so only the type code
 * 0x100000a sets it apart. handle calls the static handler when one is set.
 */
using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    public class CGetFriendArmy : Message
    {
        public static Handler handler;

        public CGetFriendArmy()
        {
        }

        public override void handle()
        {
            if (handler != null)
                handler(this);
        }

        public override int getType()
        {
            return 0x100000a;
        }

        public override Octets marshal(Octets oc)
        {
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            return oc;
        }

        public delegate void Handler(CGetFriendArmy msg);
    }
}
