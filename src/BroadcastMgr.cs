/*
 * Queues each broadcast message from the network handler with its repeat count in ListInfo and
 * opens BroadcastPanel if it is not showing; the panel then plays and removes entries. Init must
 * run first to subscribe.
 */
using System.Collections.Generic;
using notification.msg;
public class BroadcastMgr : Singleton<BroadcastMgr>
{
    public readonly List<Info> ListInfo = new List<Info>();

    public void Init()
    {
        notification.msg.SBroadCastMessage.handler += OnSBroadCastMessage;
    }

    void OnSBroadCastMessage(SBroadCastMessage msg)
    {
        Info info;
        info.message = msg.message;
        info.num = msg.num;
        ListInfo.Add(info);
        if (!ViewManager.GetInstance().IsShow<BroadcastPanel>())
        {
            ViewManager.GetInstance().ShowView<BroadcastPanel>();
        }
    }

    public struct Info
    {
        public string message;
        public int num;
    }
}
