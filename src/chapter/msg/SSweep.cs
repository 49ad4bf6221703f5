/*
 * Message carrying a stageId int followed by a nested packages.msg.DropDetail. handle forwards to
 * the static handler when it is set; getType returns 0x1000005.
 */
using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    // 副本扫荡结果
    public class SSweep : Message
    {
        public static Handler handler;
        public int stageId;
        /// <summary>
        /// Initialized here so there is always an instance for unmarshal to fill.
        /// </summary>
        public packages.msg.DropDetail dropDetail = new packages.msg.DropDetail();

        public SSweep()
        {
        }

        public override void handle()
        {
            if (handler != null)
                handler(this);
        }

        public override int getType()
        {
            return 0x1000005;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(this.stageId);
            oc.push(this.dropDetail);
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            this.stageId = oc.pop_int();
            // Reads into the existing dropDetail instance rather than replacing it with a new one.
            oc.pop(this.dropDetail);
            return oc;
        }

        public delegate void Handler(SSweep msg);
    }
}
