/*
 * Message carrying one chapterId int. handle passes the instance to the static handler if one has
 * been assigned and does nothing otherwise; getType returns the fixed code 0x1000013.
 */
using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    // 购买关卡战斗机会
    public class CBuyChapterFightChance : Message
    {
        /// <summary>
        /// Static, so all instances share one delegate, and assigning a new one replaces the
        /// previous one.
        /// </summary>
        public static Handler handler;
        public int chapterId;

        public CBuyChapterFightChance()
        {
        }

        public override void handle()
        {
            if (handler != null)
                handler(this);
        }

        public override int getType()
        {
            return 0x1000013;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(this.chapterId);
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            this.chapterId = oc.pop_int();
            return oc;
        }

        public delegate void Handler(CBuyChapterFightChance msg);
    }
}
