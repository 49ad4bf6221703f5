/*
 * Message carrying chapterId and level ints, pushed in that order and popped back in the same
 * order. handle forwards to the static handler when it is set. getType returns 0x1000002, and
 * SGetChapterBonus uses 0x1000003 for the same two fields.
 */
using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    // 领取章节通关奖励
    public class CGetChapterBonus : Message
    {
        public static Handler handler;
        public int chapterId;
        public int level;

        public CGetChapterBonus()
        {
        }

        public override void handle()
        {
            if (handler != null)
                handler(this);
        }

        public override int getType()
        {
            return 0x1000002;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(this.chapterId);
            oc.push(this.level);
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            this.chapterId = oc.pop_int();
            this.level = oc.pop_int();
            return oc;
        }

        public delegate void Handler(CGetChapterBonus msg);
    }
}
