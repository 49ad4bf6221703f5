/*
 * Message carrying a failTime int followed by a set of ints, rewardedFailTime, which is written as
 * its count and then each element. handle calls the static handler when it is set; getType returns
 * 0x100000f.
 */
using System;
using System.Collections.Generic;

using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    // 章节失败计数信息
    public class SFailInfo : Message
    {
        public static Handler handler;
        public int failTime;
        public HashSet<int> rewardedFailTime = new HashSet<int>();

        public SFailInfo()
        {
        }

        public override void handle()
        {
            if (handler != null)
                handler(this);
        }

        public override int getType()
        {
            return 0x100000f;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(this.failTime);
            oc.push(this.rewardedFailTime.Count);
            foreach (int _e0 in this.rewardedFailTime)
            {
                oc.push(_e0);
            }
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            this.failTime = oc.pop_int();
            // The count is read after failTime, matching marshal: for failTime 7 and the set {2,
            // 5}, the stream is 7, then 2, then 2 and 5 in set order. Elements are added without
            // clearing the set, and repeats collapse.
            for (int _c0 = 0, _c1 = oc.pop_int(); _c0 < _c1; ++_c0)
            {
                int _e0;
                _e0 = oc.pop_int();
                this.rewardedFailTime.Add(_e0);
            }
            return oc;
        }

        public delegate void Handler(SFailInfo msg);
    }
}
