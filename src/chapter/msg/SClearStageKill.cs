/*
 * Message carrying a set of stage ids, written as the count followed by each id. handle forwards
 * to the static handler when it is set; getType returns 0x1000008.
 */
using System;
using System.Collections.Generic;

using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    // 清除关卡杀敌数
    public class SClearStageKill : Message
    {
        public static Handler handler;
        public HashSet<int> stageIdSet = new HashSet<int>();

        public SClearStageKill()
        {
        }

        public override void handle()
        {
            if (handler != null)
                handler(this);
        }

        public override int getType()
        {
            return 0x1000008;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(this.stageIdSet.Count);
            // HashSet enumeration order is not defined, so two equal sets may produce different
            // byte orders.
            foreach (int _e0 in this.stageIdSet)
            {
                oc.push(_e0);
            }
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            for (int _c0 = 0, _c1 = oc.pop_int(); _c0 < _c1; ++_c0)
            {
                int _e0;
                _e0 = oc.pop_int();
                // HashSet.Add ignores repeats, so a stream that lists an id twice yields a set
                // smaller than its count.
                this.stageIdSet.Add(_e0);
            }
            return oc;
        }

        public delegate void Handler(SClearStageKill msg);
    }
}
