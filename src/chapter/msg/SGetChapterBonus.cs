/*
 * Message carrying chapterId and level ints, the same two fields in the same order as
 * CGetChapterBonus. handle invokes the static handler when it is set; getType returns 0x1000003.
 */
using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    // 领取章节通关奖励
    public class SGetChapterBonus : Message
    {
        public static Handler handler;
        public int chapterId;
        public int level;

        public SGetChapterBonus()
        {
        }

        public override void handle()
        {
            if (handler != null)
                handler(this);
        }

        public override int getType()
        {
            return 0x1000003;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(this.chapterId);
            oc.push(this.level);
            return oc;
        }

        /// <summary>
        /// Pops chapterId before level. Both are ints, so swapping the order on one side alone
        /// would swap the values silently.
        /// </summary>
        public override Octets unmarshal(Octets oc)
        {
            this.chapterId = oc.pop_int();
            this.level = oc.pop_int();
            return oc;
        }

        public delegate void Handler(SGetChapterBonus msg);
    }
}
