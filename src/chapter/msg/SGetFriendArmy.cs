/*
 * Message carrying a list of FriendArmy records, written as the count followed by each record in
 * list order. handle calls the static handler when it is set; getType returns 0x100000b.
 */
using System;
using System.Collections.Generic;

using Net;
using Share;

namespace chapter.msg
{
    // auto generated, don't modify it
    public class SGetFriendArmy : Message
    {
        public static Handler handler;
        public List<FriendArmy> friendArmies = new List<FriendArmy>();

        public SGetFriendArmy()
        {
        }

        public override void handle()
        {
            if (handler != null)
                handler(this);
        }

        public override int getType()
        {
            return 0x100000b;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(this.friendArmies.Count);
            foreach (FriendArmy _e0 in this.friendArmies)
            {
                oc.push(_e0);
            }
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            // Each record gets a fresh FriendArmy filled by oc.pop, so list entries never share an
            // instance. Entries are appended to any already present, and a count of 0 leaves the
            // list as it was.
            for (int _c0 = 0, _c1 = oc.pop_int(); _c0 < _c1; ++_c0)
            {
                FriendArmy _e0;
                _e0 = new FriendArmy();
                oc.pop(_e0);
                this.friendArmies.Add(_e0);
            }
            return oc;
        }

        public delegate void Handler(SGetFriendArmy msg);
    }
}
