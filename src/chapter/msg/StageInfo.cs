/*
 * Serializable per-stage record of three ints, rate, kill and resetedNum, pushed and popped in
 * that order. ChapterInfo stores these records as the values of its stages map.
 */
using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    // 关卡信息
    public class StageInfo : Marshal
    {
        public int rate;
        public int kill;
        public int resetedNum;

        public StageInfo()
        {
        }

        public Octets marshal(Octets oc)
        {
            oc.push(this.rate);
            oc.push(this.kill);
            oc.push(this.resetedNum);
            return oc;
        }

        public Octets unmarshal(Octets oc)
        {
            this.rate = oc.pop_int();
            this.kill = oc.pop_int();
            this.resetedNum = oc.pop_int();
            return oc;
        }
    }
}
