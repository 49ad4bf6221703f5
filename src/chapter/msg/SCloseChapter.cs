/*
 * Message carrying a map from int chapter ids to int left times, written as the entry count
 * followed by alternating keys and values. handle calls the static handler when it is set. getType
 * returns 0x1000007, while SOpenChapter uses the same layout under 0x1000006.
 */
using System;
using System.Collections.Generic;

using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    // 章节关闭
    public class SCloseChapter : Message
    {
        public static Handler handler;
        public Dictionary<int, int> chapterId2LeftTime = new Dictionary<int, int>();

        public SCloseChapter()
        {
        }

        public override void handle()
        {
            if (handler != null)
                handler(this);
        }

        public override int getType()
        {
            return 0x1000007;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(this.chapterId2LeftTime.Count);
            foreach (KeyValuePair<int, int> _e0 in this.chapterId2LeftTime)
            {
                oc.push(_e0.Key);
                oc.push(_e0.Value);
            }
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            for (int _c0 = 0, _c1 = oc.pop_int(); _c0 < _c1; ++_c0)
            {
                int _e0;
                int _e1;
                // The key is popped before the value, matching marshal; for {4: 30} the stream
                // holds 1, 4, 30. A duplicate key makes Add throw.
                _e0 = oc.pop_int();
                _e1 = oc.pop_int();
                this.chapterId2LeftTime.Add(_e0, _e1);
            }
            return oc;
        }

        public delegate void Handler(SCloseChapter msg);
    }
}
