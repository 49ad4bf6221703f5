/*
 * Lets the player mark sellable heroes and sell them in one request. onShow subscribes to the
 * SSellHeroes reply and resets the picks and the running price. The list keeps only unlocked
 * heroes that the config marks sellable and that are neither in the formation nor exploiting a
 * mine, sorted by HeroSelectPanel.HeroSellCmp into rows of six. Clicking a head toggles its id in
 * heroIds and adds or subtracts basePrice, then only the check marks are redrawn. Sell asks for
 * confirmation and sends CSellHeroes with the marked ids, and the reply clears the picks and
 * rebuilds the list.
 */
using UnityEngine;
using System.Collections.Generic;
using hero.msg;
using battlelogic;

public class SellHeroPanel : View
{
    const int CELL_NUM = 6;
    const int SELECT_HERO_TIP = 854;
    const int SELL_HERO_TIP_ID = 868;

    /// <summary>
    /// Sum of basePrice over the heroes in heroIds, kept in step by OnClickHeroHead.
    /// </summary>
    int mMoney;
    /// <summary>
    /// Picked hero ids; as a set, each hero counts once, and the request list is built from it.
    /// </summary>
    HashSet<long> heroIds = new HashSet<long>();
    /// <summary>
    /// Rebuilt by FillHeroList and indexed by both cell callbacks; set to null on hide.
    /// </summary>
    List<HeroInfo> mHeros;

    GameObject btn_back;
    GameObject btn_sell;
    GameObject txt_num;
    GameObject txt_money;
    GameObject m_scroll;
    GSellHeroRow m_cell;

    public SellHeroPanel() : base()
    {
    }

    protected override void Awake()
    {
        base.Awake();
        btn_back = transform.Find("btn_back").gameObject;
        btn_sell = transform.Find("btn_sell").gameObject;
        txt_num = transform.Find("info/txt_num").gameObject;
        txt_money = transform.Find("info/txt_money").gameObject;
        m_scroll = transform.Find("m_scroll").gameObject;
        m_cell = View.AddComponentIfNotExist<GSellHeroRow>(transform.Find("m_scroll/panel/m_cell").gameObject);
        ViewManager.GetInstance().addView(this);
    }

    protected override void onInit()
    {
        UIEventListener.Get(btn_back).onClick = OnClickBack;
        UIEventListener.Get(btn_sell).onClick = OnClickSell;
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        // Subscribed on each show and removed in onHide, so replies are handled only while the
        // panel is shown.
        hero.msg.SSellHeroes.handler += OnSSellHeroes;
        mMoney = 0;
        heroIds.Clear();
        FillAll();
    }

    protected override void onHide(System.Type childView = null)    
    {
        hero.msg.SSellHeroes.handler -= OnSSellHeroes;
        mHeros = null;
    }

    #region UIEvent
    void OnClickBack(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        Hide();
    }

    void OnClickSell(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        // An empty selection shows tip 854 instead of the confirmation box.
        if (heroIds.Count == 0)
        {
            AlertBox.Show(SELECT_HERO_TIP);
            return;
        }
        // SellHero is passed as the confirm action of the message box.
        MessageBox.Show(Utils.GetString(SELL_HERO_TIP_ID), SellHero, null);
    }

    void SellHero()
    {
        CSellHeroes message = new CSellHeroes();
        // The ids are copied into a new list, so later toggles do not change this message.
        message.heroIds = new List<long>(heroIds);
        OnlineMgr.Ins.Send(message, typeof(SSellHeroes));
    }
    #endregion

    #region NetEvent
    void OnSSellHeroes(SSellHeroes msg)
    {
        // The reply content is not read; any SSellHeroes reply resets the picks and rebuilds the
        // list from HeroMgr.
        mMoney = 0;
        heroIds.Clear();
        FillAll();
    }
    #endregion

    #region view
    void FillAll()
    {
        FillInfo();
        FillHeroList();
    }

    void FillInfo()
    {
        View.SetLabelText(txt_num, heroIds.Count.ToString());
        View.SetLabelText(txt_money, mMoney.ToString());
    }

    void FillHeroList()
    {
        UIScrollPanel2 scrollPanel2 = m_scroll.GetComponent<UIScrollPanel2>();
        scrollPanel2.Clear();
        mHeros = new List<HeroInfo>();

        List<HeroInfo> heros = Singleton<HeroMgr>.Instance.getAllList();
        foreach (var hero in heros)
        {
            if (hero.Locked || !hero.Cfg.canSell)
            {
                continue;
            }
            
            // 在编队中
            if(Singleton<FormationMgr>.Instance.IsHeroInFormation(hero.Id))
            {
                continue;
            }
            // 在挖矿
            if(Singleton<MineMgr>.Instance.IsHeroExploiting(hero.Id))
            {
                continue;
            }
            mHeros.Add(hero);
        }

        // With no sellable hero the scroll panel stays cleared and no rows are made.
        if (mHeros.Count == 0)
        {
            return;
        }

        mHeros.Sort(HeroSelectPanel.HeroSellCmp);
        // Rows of CELL_NUM rounded up: 13 heroes give (13-1)/6+1 = 3 rows.
        int num = (mHeros.Count - 1) / CELL_NUM + 1;
        scrollPanel2.Reset(num, FillCell, null);
    }

    void FillCell(GameObject cell, int i)
    {
        if (i < 0)
        {
            return;
        }

        GameObject item = cell;
        GSellHeroRow gUICell = item.GetComponent<GSellHeroRow>();
        for (int j = 0; j < CELL_NUM; ++j)
        {
            // Row i, column j maps to mHeros[i * 6 + j], as in UpdateCell; slots past the end are
            // hidden.
            int index = i * CELL_NUM + j;
            if (index < mHeros.Count)
            {
                HeroInfo heroInfo = mHeros[index];
                gUICell.m_row[j].SetActive(true);
                GSellHeroCell sellCell = gUICell.m_row[j].GetComponent<GSellHeroCell>();
                
                //刷新头像
                View.SetLabelText(sellCell.txt_name, heroInfo.Name);
                var heroCfg = cfg.HeroCfg.Get(heroInfo.TypeId);
                View.SetUISpriteName(sellCell.m_frame, HeroMgr.GetHeadFrameName(heroCfg.quality), false);
                View.SetLabelText(sellCell.txt_level, heroInfo.Level.ToString());
                var modelCfg = cfg.HeroModelCfg.Get(heroInfo.Cfg.modelId);
                View.SetUISpriteName(sellCell.m_pic, modelCfg.headAtlas, modelCfg.headSprite);

                UIEventListener.Get(sellCell.ckb_select).onClick = OnClickHeroHead;
                bool selected = heroIds.Contains(heroInfo.Id);
                sellCell.m_ck.SetActive(selected);
                if (selected)
                {
                    // The check mark's alpha animation restarts whenever the mark is shown.
                    UIAlphaAnimation uiAni = sellCell.m_ck.GetComponent<UIAlphaAnimation>();
                    uiAni.Reset();
                }
                // The HeroInfo is attached to the checkbox, the object OnClickHeroHead reads it
                // from.
                UIContext.Attach(sellCell.ckb_select, heroInfo);
            }
            else
            {
                gUICell.m_row[j].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Redraws only check marks and hidden slots, leaving the names, frames and pictures set by
    /// FillCell.
    /// </summary>
    void UpdateCell(GameObject cell, int i)
    {
        if (i < 0)
        {
            return;
        }

        GameObject item = cell;
        GSellHeroRow gUICell = item.GetComponent<GSellHeroRow>();
        for (int j = 0; j < CELL_NUM; ++j)
        {
            int index = i * CELL_NUM + j;
            if (index < mHeros.Count)
            {
                HeroInfo heroInfo = mHeros[index];
                bool selected = heroIds.Contains(heroInfo.Id);
                GSellHeroCell gSCell = gUICell.m_row[j].GetComponent<GSellHeroCell>();
                gSCell.m_ck.SetActive(selected);
                if (selected)
                {
                    UIAlphaAnimation uiAni = gSCell.m_ck.GetComponent<UIAlphaAnimation>();
                    uiAni.Reset();
                }
            }
            else
            {
                gUICell.m_row[j].SetActive(false);
            }
        }
    }

    void OnClickHeroHead(GameObject go)
    {
        HeroInfo heroInfo = UIContext.Get<HeroInfo>(go);
        cfg.HeroCfg heroCfg = heroInfo.Cfg;
        // Toggle: adding a hero adds its basePrice, removing subtracts it. Example: picks priced
        // 100 and 250 show 350, and unpicking the first shows 250.
        if(!heroIds.Contains(heroInfo.Id))
        {
            mMoney += heroCfg.basePrice;
            heroIds.Add(heroInfo.Id);
        }
        else
        {
            mMoney -= heroCfg.basePrice;
            heroIds.Remove(heroInfo.Id);
        }
        FillInfo();
        UIScrollPanel2 scrollPanel2 = m_scroll.GetComponent<UIScrollPanel2>();
        // Every cell gets UpdateCell instead of FillHeroList, so the hero list and its order are
        // not rebuilt.
        scrollPanel2.UpdateAllCell(UpdateCell);    
    }
    #endregion


}
