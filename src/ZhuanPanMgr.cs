/*
 * Manages a lucky-draw wheel using state pushed by the server. The info message replaces the drop
 * list and the free-draw count. Draw checks locally whether a draw is affordable before sending
 * the request. Free-count changes update the main-panel hint.
 */
using packages.msg;
using activity.msg;
using cfg;
using System.Collections.Generic;

public class ZhuanPanMgr : Singleton<ZhuanPanMgr>
{
    public int FreeTime
    {
        get;
        protected set;
    }

    public List<DropDetail> ListDropDetails
    {
        get;
        protected set;
    }

    public void Init()
    {
        SLuckyInfo.handler += OnSLuckyInfo;
        SLuckyDrop.handler += OnSLuckyDrop;
        SFreeLuckyDrop.handler += OnSFreeLuckyDrop;
    }

    void OnSLuckyInfo(SLuckyInfo msg)
    {
        ListDropDetails = new List<DropDetail>(msg.drops);
        FreeTime = msg.num;
        if (ZhuanPanEvent.OnRefreshDrops != null)
        {
            ZhuanPanEvent.OnRefreshDrops();
        }
    }

    /// <summary>
    /// Only forwards the result index; the free count changes through the separate free-drop
    /// message.
    /// </summary>
    void OnSLuckyDrop(SLuckyDrop msg)
    {
        if (ZhuanPanEvent.OnGetDrop != null)
        {
            ZhuanPanEvent.OnGetDrop(msg.index);
        }
    }

    void OnSFreeLuckyDrop(SFreeLuckyDrop msg)
    {
        FreeTime = msg.num;

        if (ZhuanPanEvent.OnFreeTimeChanged != null)
        {
            ZhuanPanEvent.OnFreeTimeChanged();
        }

        if (RoleEvent.updateHint != null)
        {
            // The hint stays on while any free draw remains.
            RoleEvent.updateHint(MainPanel.HintType.ZhuanPan, FreeTime > 0);
        }
    }

    public void Draw()
    {
        // Without free draws, a draw needs either at least one of the item from config entry 1 or
        // enough yuanbao for its price; otherwise it returns without sending or notifying anyone.
        if (FreeTime <= 0)
        {
            LuckyDropCfg cfg = LuckyDropCfg.Get(1);
            int num = ItemMgr.Instance.GetItemNum(cfg.itemId);
            if (num <= 0 && RoleMgr.Instance.Yuanbao < cfg.yuanbao)
            {
                return;
            }
        }
        CLuckyDrop msg = new CLuckyDrop();
        OnlineMgr.Ins.Send(msg, typeof(SLuckyDrop));
    }
}

public class ZhuanPanEvent
{
    public static Utils.VoidDelegate OnRefreshDrops;
    public static Utils.VoidDelegate OnFreeTimeChanged;
    public static Utils.IntDelegate OnGetDrop;
}
