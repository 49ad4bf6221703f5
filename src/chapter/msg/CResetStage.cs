/*
 * Message carrying one stageId int, written by marshal and read back by unmarshal. handle invokes
 * the static handler only if it is non-null. getType returns 0x1000010, while SResetStage, which
 * adds resetedNum, uses 0x1000011.
 */
using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    // 重置关卡请求
    public class CResetStage : Message
    {
        public static Handler handler;
        public int stageId;

        public CResetStage()
        {
        }

        public override void handle()
        {
            if (handler != null)
                handler(this);
        }

        public override int getType()
        {
            return 0x1000010;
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

        public delegate void Handler(CResetStage msg);
    }
}
