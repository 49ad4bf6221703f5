/*
 * Serializable chapter record: stage, a set of ints in bonusRewarded, a map from int keys to
 * StageInfo in stages, then open, timeLeft and killTime. Each collection is written as its count
 * followed by its elements, and unmarshal reads the same layout back in the same order. For
 * example, bonusRewarded {3, 5} plus one stages entry with key 1 writes stage, 2, 3, 5, then the
 * entry count 1, the key 1, that StageInfo's three ints, and finally open, timeLeft and killTime.
 */
using System;
using System.Collections.Generic;

using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    // 章节信息
    public class ChapterInfo : Marshal
    {
        public int stage;
        // 已领取章节通关奖励的节点
        public HashSet<int> bonusRewarded = new HashSet<int>();
        public Dictionary<int/*stageNum*/, StageInfo> stages = new Dictionary<int, StageInfo>();
        // whether this chapter is opened
        public bool open;
        // 关闭倒计时
        public int timeLeft;
        public int killTime;

        public ChapterInfo()
        {
        }

        public Octets marshal(Octets oc)
        {
            oc.push(this.stage);
            oc.push(this.bonusRewarded.Count);
            foreach (int _e0 in this.bonusRewarded)
            {
                oc.push(_e0);
            }
            oc.push(this.stages.Count);
            foreach (KeyValuePair<int, StageInfo> _e1 in this.stages)
            {
                oc.push(_e1.Key);
                oc.push(_e1.Value);
            }
            oc.push(this.open);
            oc.push(this.timeLeft);
            oc.push(this.killTime);
            return oc;
        }

        public Octets unmarshal(Octets oc)
        {
            this.stage = oc.pop_int();
            // Reads the count once into _c1. Elements are added to the existing set without
            // clearing it, so reusing an instance keeps its old entries.
            for (int _c0 = 0, _c1 = oc.pop_int(); _c0 < _c1; ++_c0)
            {
                int _e0;
                _e0 = oc.pop_int();
                this.bonusRewarded.Add(_e0);
            }
            for (int _c0 = 0, _c1 = oc.pop_int(); _c0 < _c1; ++_c0)
            {
                int _e1;
                StageInfo _v1;
                _e1 = oc.pop_int();
                _v1 = new StageInfo();
                oc.pop(_v1);
                // Dictionary.Add throws if the stream repeats a key.
                this.stages.Add(_e1, _v1);
            }
            this.open = oc.pop_bool();
            this.timeLeft = oc.pop_int();
            this.killTime = oc.pop_int();
            return oc;
        }
    }
}
