/*
 * Message carrying a map from int keys to ChapterInfo. It is written as the entry count, then each
 * key followed by its ChapterInfo, which nests its own counted set and StageInfo map. handle
 * forwards to the static handler when it is set; getType returns 0x1000000.
 */
using System;
using System.Collections.Generic;

using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    // 章节信息汇报
    public class SChapterInfo : Message
    {
        public static Handler handler;
        public Dictionary<int/*chapterNum*/, ChapterInfo> info = new Dictionary<int, ChapterInfo>();

        public SChapterInfo()
        {
        }

        public override void handle()
        {
            if (handler != null)
                handler(this);
        }

        public override int getType()
        {
            return 0x1000000;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(this.info.Count);
            foreach (KeyValuePair<int, ChapterInfo> _e0 in this.info)
            {
                oc.push(_e0.Key);
                oc.push(_e0.Value);
            }
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            // An empty map arrives as count 0 and leaves info unchanged. Entries are added to
            // whatever info already holds, and a repeated key makes Dictionary.Add throw.
            for (int _c0 = 0, _c1 = oc.pop_int(); _c0 < _c1; ++_c0)
            {
                int _e0;
                ChapterInfo _v0;
                _e0 = oc.pop_int();
                _v0 = new ChapterInfo();
                oc.pop(_v0);
                this.info.Add(_e0, _v0);
            }
            return oc;
        }

        public delegate void Handler(SChapterInfo msg);
    }
}
