/*
 * Runs a dialog where the player trades the currency read from RoleMgr.Yuanbao for gold through
 * DianJinMgr. It shows the exchanges left, the price of the next exchange and its base gain.
 * Showing the panel binds DianJinEvent's two callbacks to this instance and hiding unbinds them,
 * so results reach it only while it is visible. A click is checked here against the exchange limit
 * and the balance before DianJinMgr.BuyMoney is called. The result comes back through OnBuyMoney,
 * which logs a row, shows a gold tip and flashes the effect, while OnBuyTimeChanged redraws the
 * labels.
 */
using UnityEngine;
using cfg;
using packages.msg;
using System.Collections.Generic;
using System;

public class DianJinPanel : View
{
    const int TXT_NO_BUY_CHANCE = 426;
    const int TXT_NO_ENOUGH_BAOSHI = 308;
    GameObject txt_cur_times;
    GameObject btn_close;
    GameObject btn_exchange;
    GameObject m_effect_dianjin;
    GameObject txt_cost;
    GameObject txt_can_get;
    GameObject scp_log;
    GDianjinLogCell m_cell;

    public DianJinPanel()
    {
    }

    protected override void onInit()
    {
        layer = LAYER_DIALOG;
        UIEventListener.Get(btn_exchange).onClick = OnClickExchange;
        UIEventListener.Get(btn_close).onClick = OnClickClose;
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, Type childView = null)
    {
        // Plain assignment replaces whatever handler was stored, so one listener is bound at a
        // time; onHide sets both back to null.
        DianJinEvent.OnBuyMoney = OnBuyMoney;
        DianJinEvent.OnBuyTimeChanged = OnBuyTimeChanged;

        var cp = scp_log.GetComponent<UIScrollPanel>();
        // The log is emptied on every show, so it lists only exchanges made since the panel was
        // last opened.
        cp.Clear();

        m_effect_dianjin.SetActive(false);
        fillInfo();
    }

    protected override void onHide(Type childView = null)
    {
        DianJinEvent.OnBuyMoney = null;
        DianJinEvent.OnBuyTimeChanged = null;
    }

    void OnClickExchange(GameObject go)
    {
        // BuyTime + 1 is the number the next exchange would have; with a maximum of 10 and BuyTime
        // 10, 11 > 10 blocks the click.
        if (Singleton<DianJinMgr>.Instance.BuyTime + 1 > 
            Singleton<DianJinMgr>.Instance.GetMaxBuyTime())
        {
            //今日没有可兑换次数了
            AlertBox.Show(TXT_NO_BUY_CHANCE);
            return;
        }
        System.Int32 cost;

        // Price of that next exchange; BuyMoney is reached only when the balance is at least this
        // cost.
        cost = Singleton<DianJinMgr>.Instance.GetCost(Singleton<DianJinMgr>.Instance.BuyTime + 1);
        if (cost > Singleton<RoleMgr>.Instance.Yuanbao)
        {
            //宝石不足
            AlertBox.Show(TXT_NO_ENOUGH_BAOSHI);
            return;
        }

        Singleton<DianJinMgr>.Instance.BuyMoney();
    }

    void OnClickClose(GameObject go)
    {
        Hide();
    }

    /// <summary>
    /// Remaining exchanges show as maximum minus used over maximum, e.g. maximum 10 and BuyTime 3
    /// give "7/10"; the cost and the config lookup both use BuyTime + 1, the upcoming exchange.
    /// </summary>
    void fillInfo()
    {
        //可兑换次数
        SetLabelText(txt_cur_times, Singleton<DianJinMgr>.Instance.GetMaxBuyTime() - Singleton<DianJinMgr>.Instance.BuyTime + "/" + Singleton<DianJinMgr>.Instance.GetMaxBuyTime());

        //当前兑换花费
        SetLabelText(txt_cost, Singleton<DianJinMgr>.Instance.GetCost(Singleton<DianJinMgr>.Instance.BuyTime + 1).ToString());

        // The displayed gain is moneyMin of the next exchange's BuyMoneyCfg plus buyMoneyBase for
        // the player's level in EmperorCfg, e.g. 500 + 1000 shows "1500".
        var buyMoneyCfg = BuyMoneyCfg.Get(Singleton<DianJinMgr>.Instance.GetBuyMoneyCfgId(Singleton<DianJinMgr>.Instance.BuyTime + 1));
        //当前兑换可获得，随机值+基础值
        SetLabelText(txt_can_get, (buyMoneyCfg.moneyMin + EmperorCfg.Get(Singleton<RoleMgr>.Instance.Level).buyMoneyBase).ToString());
    }

    void OnBuyMoney(int money, int times)
    {
        var cp = scp_log.GetComponent<UIScrollPanel>();
        GameObject cell = cp.MakeCell();
        addCell(cell.GetComponent<GDianjinLogCell>(), money, times);
        cp.AddCell(cell);
        cp.ReRange();
        // ReRange lays out the row just added before the panel scrolls to the last index, which is
        // that row.
        cp.MoveTo(cp.ListCell.Count - 1);

        DropDetail data = new DropDetail();
        data.dropProps = new Dictionary<int, int>();
        // Only the gold amount is put in, so the tip lists a single gold entry.
        data.dropProps[(int)PropType.GOLD] = money;
        var list = Singleton<ItemMgr>.Instance.GetDropDetailInfo(data);
        Utils.ShowRewardTip(list);

        // Stops any earlier flicker so back-to-back exchanges restart the two-second effect
        // instead of running several at once.
        StopAllCoroutines();
        Utils.ResetEffect(m_effect_dianjin);
        StartCoroutine(Utils.FlickEffect(new GameObject[] { m_effect_dianjin }, 2.0f));
    }
    
    void addCell(GDianjinLogCell gDianjinLogCell, int money, int times)
    {
        // times above 1 selects the multiplied layout with an "x" label, e.g. 3 shows "x3"; 1 or
        // less uses the plain layout.
        if (times > 1)
        {
            gDianjinLogCell.m_baoji.SetActive(true);
            gDianjinLogCell.m_putong.SetActive(false);

            // The cost is read at BuyTime, one step behind the BuyTime + 1 that fillInfo prices.
            SetLabelText(gDianjinLogCell.txt_last_cost_baoji, Singleton<DianJinMgr>.Instance.GetCost(Singleton<DianJinMgr>.Instance.BuyTime).ToString());
            SetLabelText(gDianjinLogCell.txt_times_baoji, "x" + times);
            SetLabelText(gDianjinLogCell.txt_last_get_baoji, money.ToString());
        }
        else
        {
            gDianjinLogCell.m_baoji.SetActive(false);
            gDianjinLogCell.m_putong.SetActive(true);

            SetLabelText(gDianjinLogCell.txt_last_cost_putong, Singleton<DianJinMgr>.Instance.GetCost(Singleton<DianJinMgr>.Instance.BuyTime).ToString());
            SetLabelText(gDianjinLogCell.txt_last_get_putong, money.ToString());
        }
    }
    
    void OnBuyTimeChanged()
    {
        fillInfo();
    }

    protected override void Awake()
    {
        base.Awake();
        // The segment " keyongcishu" starts with a space and has to match the hierarchy exactly as
        // written.
        txt_cur_times = transform.Find("GameObject/ keyongcishu/txt_cur_times").gameObject;;
        btn_close = transform.Find("GameObject/btn_close").gameObject;;
        btn_exchange = transform.Find("GameObject/btn_exchange").gameObject;;
        m_effect_dianjin = transform.Find("GameObject/Sprite/m_effect_dianjin").gameObject;;
        txt_cost = transform.Find("GameObject/zhuanhuan/txt_cost").gameObject;;
        txt_can_get = transform.Find("GameObject/zhuanhuan/txt_can_get").gameObject;;
        scp_log = transform.Find("scp_log").gameObject;;
        m_cell = View.AddComponentIfNotExist<GDianjinLogCell>(transform.Find("scp_log/panel/m_cell").gameObject);
        // Registers the panel with ViewManager once all child references are resolved.
        ViewManager.GetInstance().addView(this);
    }
}
