/*
 * Message carrying one failTime int, the same field that CGetFailReward carries. handle forwards
 * to the static handler if one is assigned and otherwise drops the message; getType returns
 * 0x100000e.
 */
using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    // 章节失败计数奖励
    public class SGetFailReward : Message
    {
        /// <summary>
        /// Static: one delegate serves every instance, and assigning it replaces the previous one.
        /// </summary>
        public static Handler handler;
        public int failTime;

        public SGetFailReward()
        {
        }

        public override void handle()
        {
            if (handler != null)
                handler(this);
        }

        public override int getType()
        {
            return 0x100000e;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(this.failTime);
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            this.failTime = oc.pop_int();
            return oc;
        }

        public delegate void Handler(SGetFailReward msg);
    }
}
