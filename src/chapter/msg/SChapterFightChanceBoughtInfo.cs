/*
 * Message carrying two int counts, jingyanBoughtNum then jinqianBoughtNum. Because both fields
 * have the same type, swapping their order in only one of marshal or unmarshal would raise no
 * error but would silently exchange the values. handle calls the static handler if it is set;
 * getType returns 0x1000012.
 */
using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    // 关卡战斗机会购买记录
    public class SChapterFightChanceBoughtInfo : Message
    {
        public static Handler handler;
        public int jingyanBoughtNum; // 购买经验的次数
        public int jinqianBoughtNum;

        public SChapterFightChanceBoughtInfo()
        {
        }

        public override void handle()
        {
            if (handler != null)
                handler(this);
        }

        public override int getType()
        {
            return 0x1000012;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(this.jingyanBoughtNum);
            oc.push(this.jinqianBoughtNum);
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            this.jingyanBoughtNum = oc.pop_int();
            this.jinqianBoughtNum = oc.pop_int();
            return oc;
        }

        public delegate void Handler(SChapterFightChanceBoughtInfo msg);
    }
}
