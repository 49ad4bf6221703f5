/*
 * Drives a prize-wheel dialog whose slots show ZhuanPanMgr.Instance.ListDropDetails, along with
 * free draws left, lucky-coin count and yuanbao balance. Start picks the cost path (free, coin, or
 * yuanbao after confirming) and calls ZhuanPanMgr's Draw. The result arrives through
 * ZhuanPanEvent.OnGetDrop, which spins the selector onto the won slot and then opens
 * GeneralRewardPanel. Awake must run first, since it finds every child the other methods use.
 * mLastYuanbao carries the shown balance between fillInfo calls so that changes animate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using packages.msg;

public class ZhuanPanPanel : View
{
    /// <summary>
    /// String id passed to Utils.GetString together with the yuanbao cost to build the confirmation
    /// text.
    /// </summary>
    const int TXT_ASK_FOR_RMB_DRAW = 420;

    /// <summary>
    /// mLastYuanbao is the balance the label last showed; mYuanbao is the balance expected after a
    /// paid draw, shown while the wheel spins.
    /// </summary>
    int mLastYuanbao;
    int mYuanbao;

    GameObject btn_start;
    GameObject m_effect_zhuanpan;
    GameObject m_select;
    GameObject m_cost_free;
    GameObject txt_free_times;
    GameObject m_cost_coin;
    GameObject m_cost_rmb;
    /// <summary>
    /// Slot objects in UIGameObjectList order; a slot's position here is the drop index used by
    /// fillDrops and the spin.
    /// </summary>
    GameObject[] m_items;
    GameObject m_itemsObj;
    GRewardGrid m_item_8, m_item_1, m_item_4, m_item_12, m_item_13, m_item_3, m_item_11;
    GRewardGrid m_item_5, m_item_6, m_item_10, m_item_7, m_item_9, m_item_14, m_item_2;
    GameObject txt_lucky_coin_num;
    GameObject btn_close;
    GameObject txt_rmb_own;

    protected override void onInit()
    {
        layer = LAYER_DIALOG;

        UIEventListener.Get(btn_close).onClick = OnClickClose;
        UIEventListener.Get(btn_start).onClick = OnClickStart;
    }

    protected override void onDestroy()
    {
        ;
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        // Handlers are attached only while shown and removed in onHide, so a reopened panel holds
        // one of each.
        ZhuanPanEvent.OnRefreshDrops += OnRefreshDrops;
        ZhuanPanEvent.OnGetDrop += OnGetDrop;
        ZhuanPanEvent.OnFreeTimeChanged += OnFreeTimeChanged;

        // Both start at the current balance, so the first fillInfo writes the label without
        // animating.
        mLastYuanbao = RoleMgr.Instance.Yuanbao;
        mYuanbao = RoleMgr.Instance.Yuanbao;
        m_effect_zhuanpan.SetActive(false);
        fillDrops();
        fillInfo(RoleMgr.Instance.Yuanbao);

        if(FunctionActivateEvent.OnOpenLuckyDrop != null)
        {
            FunctionActivateEvent.OnOpenLuckyDrop();
        }
    }

    protected override void onHide(System.Type childView = null)
    {
        ZhuanPanEvent.OnRefreshDrops -= OnRefreshDrops;
        ZhuanPanEvent.OnGetDrop -= OnGetDrop;
        ZhuanPanEvent.OnFreeTimeChanged -= OnFreeTimeChanged;
    }

    void OnClickClose(GameObject go)
    {
        Hide();
    }

    void OnClickStart(GameObject go)
    {
		if(FunctionActivateEvent.OnDrawLuckyDrop != null)
		{
			FunctionActivateEvent.OnDrawLuckyDrop();
		}

        // Cost order is free draw, then lucky coin, then yuanbao: with FreeTime 0 and 2 coins the
        // click goes straight to Draw below.
        if(ZhuanPanMgr.Instance.FreeTime <= 0)
        {
            cfg.LuckyDropCfg cfgLucky = cfg.LuckyDropCfg.Get(1); // 转盘表静态数据
            int numLuckyCoin = ItemMgr.Instance.GetItemNum(cfgLucky.itemId);
            if(numLuckyCoin <= 0)
            {
				// Asks before spending yuanbao; if the balance is below the cost, the confirm
				// starts Utils.Recharge instead of drawing.
				MessageBox.Show(Utils.GetString(TXT_ASK_FOR_RMB_DRAW, cfgLucky.yuanbao), delegate(){
					if(RoleMgr.Instance.Yuanbao < cfgLucky.yuanbao)
					{
						// 先充值
						StartCoroutine(Utils.Recharge(typeof(ZhuanPanPanel)));
					}
					else
					{
						ZhuanPanMgr.Instance.Draw();
						mYuanbao = RoleMgr.Instance.Yuanbao - cfgLucky.yuanbao;
					}
				});
				return;
            }
        }
        ZhuanPanMgr.Instance.Draw();
    }

    void OnRefreshDrops()
    {
        fillInfo(RoleMgr.Instance.Yuanbao);
        fillDrops();
    }

    void OnGetDrop(int index)
    {
        fillInfo(mYuanbao);
        // Stops every coroutine of this panel, including an earlier spin, so two spins never move
        // the selector at once.
        StopAllCoroutines();
        StartCoroutine(anim(index));
    }

    IEnumerator anim(int index)
    {
        m_select.SetActive(true);
        int count = m_items.Length;
        // Three full turns plus the target: with 14 slots and index 5, totalCount is 47 and the
        // last step, 47 % 14 = 5, rests on slot 5.
        int totalCount = 3 * count + index;
        m_effect_zhuanpan.SetActive(true);
        for (int i = 0; i <= totalCount; i++)
        {
            m_select.transform.localRotation = Quaternion.Euler( 0, 0, - (i % count) * 360.0f / count );
            // The sine argument runs from 0 to just over pi, so the delay falls from 0.1s to about
            // 0.05s mid-spin and rises to about 0.1s again.
            float time = Mathf.Sin(i * 2 * 3.1415927f / (totalCount * 2 - 3.1415927f));
            time = (2 - time) * 0.05f;
            if (time < 0.01f)
                time = 0.01f;

            // The last six steps get an extra 0.05s up to 0.3s, so the selector slows onto the
            // prize: for totalCount 47, step 47 waits about 0.41s.
            if (i > totalCount - 6)
                time += (i + 6 - totalCount) * 0.05f;

            yield return new WaitForSeconds(time);
        }

        m_effect_zhuanpan.SetActive(false);

        yield return new WaitForSeconds(0.2f);
        m_select.SetActive(false);

        var rewardContext = new GeneralRewardPanel.RewardContext();
        // The reward shown is the drop at the same index the spin landed on.
        rewardContext.dropDetail = ZhuanPanMgr.Instance.ListDropDetails[index];
        ViewManager.GetInstance().ShowModalView<GeneralRewardPanel>(-1, rewardContext);

        fillInfo(RoleMgr.Instance.Yuanbao);
    }

    void OnFreeTimeChanged()
    {
        fillInfo(RoleMgr.Instance.Yuanbao);
    }

    void fillInfo(int yuanbao)
    {
        View.SetLabelText(txt_free_times, ZhuanPanMgr.Instance.FreeTime.ToString());

        cfg.LuckyDropCfg cfgLucky = cfg.LuckyDropCfg.Get(1); // 转盘表静态数据
        int numLuckyCoin = ItemMgr.Instance.GetItemNum(cfgLucky.itemId);
        View.SetLabelText(txt_lucky_coin_num, numLuckyCoin.ToString());

        // For non-negative counts only one cost indicator shows: free while FreeTime is above 0,
        // otherwise coin if any are held, else yuanbao.
        m_cost_free.SetActive( ZhuanPanMgr.Instance.FreeTime > 0 );
        m_cost_coin.SetActive( numLuckyCoin > 0 && ZhuanPanMgr.Instance.FreeTime == 0);
        m_cost_rmb.SetActive( numLuckyCoin == 0 && ZhuanPanMgr.Instance.FreeTime == 0);
        
        // A changed balance counts from the last shown value to the new one; an unchanged one
        // writes RoleMgr's current balance directly.
        if(mLastYuanbao != yuanbao)
        {
            StartCoroutine(Utils.NumberChange(mLastYuanbao, yuanbao, 12, txt_rmb_own, 0.05f));
        }
        else
        {
            View.SetLabelText(txt_rmb_own, RoleMgr.Instance.Yuanbao.ToString());
        }
        mLastYuanbao = yuanbao;
    }

    void fillDrops()
    {
        m_select.SetActive(false);
        for (int i = 0; i < m_items.Length; i++)
        {
            // Slots beyond the drop list are hidden: 10 drops with 14 slots hide slots 10 to 13.
            if (i >= ZhuanPanMgr.Instance.ListDropDetails.Count)
            {
                m_items[i].SetActive(false);
            }
            else
            {
                m_items[i].SetActive(true);
                DropDetail detail = ZhuanPanMgr.Instance.ListDropDetails[i];
                // Only the first entry GetDropDetailInfo returns is shown in the slot.
                Utils.FillReward(m_items[i].GetComponent<GRewardGrid>(), ItemMgr.Instance.GetDropDetailInfo(detail)[0]);
                m_items[i].GetComponent<GRewardGrid>().txt_reward_desc.SetActive(false);
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();
        btn_start = this.transform.Find("btn_start").gameObject;
        m_effect_zhuanpan = this.transform.Find("btn_start/m_effect_zhuanpan").gameObject;
        m_select = this.transform.Find("center/base_rotate/m_select").gameObject;
        m_cost_free = this.transform.Find("center/m_cost_free").gameObject;
        txt_free_times = this.transform.Find("center/m_cost_free/txt_free_times").gameObject;
        m_cost_coin = this.transform.Find("center/m_cost_coin").gameObject;
        m_cost_rmb = this.transform.Find("center/m_cost_rmb").gameObject;
        m_items = this.transform.Find("center/m_items").gameObject.GetComponent<UIGameObjectList>().objects;
        m_itemsObj = this.transform.Find("center/m_items").gameObject;
        // Each named slot gets a GRewardGrid here, which fillDrops later reads through
        // GetComponent.
        m_item_8 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("center/m_items/m_item_8").gameObject);
        m_item_1 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("center/m_items/m_item_1").gameObject);
        m_item_4 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("center/m_items/m_item_4").gameObject);
        m_item_12 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("center/m_items/m_item_12").gameObject);
        m_item_13 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("center/m_items/m_item_13").gameObject);
        m_item_3 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("center/m_items/m_item_3").gameObject);
        m_item_11 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("center/m_items/m_item_11").gameObject);
        m_item_5 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("center/m_items/m_item_5").gameObject);
        m_item_6 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("center/m_items/m_item_6").gameObject);
        m_item_10 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("center/m_items/m_item_10").gameObject);
        m_item_7 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("center/m_items/m_item_7").gameObject);
        m_item_9 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("center/m_items/m_item_9").gameObject);
        m_item_14 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("center/m_items/m_item_14").gameObject);
        m_item_2 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("center/m_items/m_item_2").gameObject);
        txt_lucky_coin_num = this.transform.Find("luckcoin/txt_lucky_coin_num").gameObject;
        btn_close = this.transform.Find("btn_close").gameObject;
        txt_rmb_own = this.transform.Find("zuan/txt_rmb_own").gameObject;
        
        ViewManager.GetInstance().addView(this);
    }
}
