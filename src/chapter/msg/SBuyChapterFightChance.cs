/*
 * Message carrying chapterId and boughtNum ints, pushed and popped in that order. handle forwards
 * to the static handler when it is set. getType returns 0x1000014, next to 0x1000013 used by
 * CBuyChapterFightChance, which carries only the chapterId.
 */
using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    // 购买关卡战斗机会
    public class SBuyChapterFightChance : Message
    {
        public static Handler handler;
        public int chapterId;
        public int boughtNum;

        public SBuyChapterFightChance()
        {
        }

        public override void handle()
        {
            if (handler != null)
                handler(this);
        }

        public override int getType()
        {
            return 0x1000014;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(this.chapterId);
            oc.push(this.boughtNum);
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            this.chapterId = oc.pop_int();
            this.boughtNum = oc.pop_int();
            return oc;
        }

        public delegate void Handler(SBuyChapterFightChance msg);
    }
}
