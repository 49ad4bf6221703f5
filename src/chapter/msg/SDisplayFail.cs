/*
 * Message carrying one failTime int. handle forwards to the static handler, which all instances
 * share, and does nothing when it is null; getType returns 0x100000c. CGetFailReward and
 * SGetFailReward carry the same single field under other codes.
 */
using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    // 显示章节失败次数
    public class SDisplayFail : Message
    {
        public static Handler handler;
        public int failTime;

        public SDisplayFail()
        {
        }

        public override void handle()
        {
            if (handler != null)
                handler(this);
        }

        public override int getType()
        {
            return 0x100000c;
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

        public delegate void Handler(SDisplayFail msg);
    }
}
