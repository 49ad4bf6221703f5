/*
 * Message carrying one stageId int. handle passes it to the static handler if one is assigned and
 * otherwise drops it. getType returns 0x1000004, and SSweep, which returns a stageId with a
 * dropDetail, uses 0x1000005.
 */
using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    // 副本扫荡
    public class CSweep : Message
    {
        public static Handler handler;
        public int stageId;

        public CSweep()
        {
        }

        public override void handle()
        {
            if (handler != null)
                handler(this);
        }

        public override int getType()
        {
            return 0x1000004;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(this.stageId);
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            this.stageId = oc.pop_int();
            return oc;
        }

        public delegate void Handler(CSweep msg);
    }
}
