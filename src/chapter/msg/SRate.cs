/*
 * Message carrying a stageId and a rate, both ints, pushed and popped in that order. handle
 * forwards to the static handler when it is set; getType returns 0x1000009. StageInfo also has a
 * field named rate.
 */
using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    // 改变关卡星级
    public class SRate : Message
    {
        public static Handler handler;
        public int stageId;
        public int rate;

        public SRate()
        {
        }

        public override void handle()
        {
            if (handler != null)
                handler(this);
        }

        public override int getType()
        {
            return 0x1000009;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(this.stageId);
            oc.push(this.rate);
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            this.stageId = oc.pop_int();
            this.rate = oc.pop_int();
            return oc;
        }

        public delegate void Handler(SRate msg);
    }
}
