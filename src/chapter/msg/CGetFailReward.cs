/*
 * Message carrying one failTime int. handle forwards the instance to the static handler, which all
 * instances share, and silently drops it when no handler is assigned; getType returns 0x100000d.
 */
using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    // 章节失败计数奖励
    public class CGetFailReward : Message
    {
        public static Handler handler;
        public int failTime;

        public CGetFailReward()
        {
        }

        public override void handle()
        {
            if (handler != null)
                handler(this);
        }

        public override int getType()
        {
            return 0x100000d;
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

        public delegate void Handler(CGetFailReward msg);
    }
}
