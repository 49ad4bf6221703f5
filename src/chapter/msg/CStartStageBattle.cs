/*
 * Message carrying a stageId int and a friendRoleId long. handle forwards to the static handler
 * when it is set, and getType returns 0x1000001.
 */
using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    // 请求进入关卡战斗
    public class CStartStageBattle : Message
    {
        public static Handler handler;
        public int stageId;
        public long friendRoleId;

        public CStartStageBattle()
        {
        }

        public override void handle()
        {
            if (handler != null)
                handler(this);
        }

        public override int getType()
        {
            return 0x1000001;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(this.stageId);
            oc.push(this.friendRoleId);
            return oc;
        }

        /// <summary>
        /// Pops an int and then a long, the exact types and order that marshal pushed; any mismatch
        /// in width or order shifts every later read.
        /// </summary>
        public override Octets unmarshal(Octets oc)
        {
            this.stageId = oc.pop_int();
            this.friendRoleId = oc.pop_long();
            return oc;
        }

        public delegate void Handler(CStartStageBattle msg);
    }
}
