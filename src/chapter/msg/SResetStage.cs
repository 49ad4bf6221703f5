/*
 * Message carrying stageId and resetedNum ints, in that order on both sides. handle calls the
 * static handler when one is assigned. getType returns 0x1000011, right after 0x1000010 used by
 * CResetStage, which sends only the stageId. StageInfo holds a resetedNum field as well.
 */
using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    // 重置关卡返回
    public class SResetStage : Message
    {
        public static Handler handler;
        public int stageId;
        public int resetedNum;

        public SResetStage()
        {
        }

        public override void handle()
        {
            if (handler != null)
                handler(this);
        }

        public override int getType()
        {
            return 0x1000011;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(this.stageId);
            oc.push(this.resetedNum);
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            this.stageId = oc.pop_int();
            this.resetedNum = oc.pop_int();
            return oc;
        }

        public delegate void Handler(SResetStage msg);
    }
}
