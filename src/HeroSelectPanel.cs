/*
 * Shows a grid of heroes to pick from and hands the picks back through a static list. onShow
 * builds the candidates from HeroSelectArg: its hero list or all heroes, minus filtered ids and,
 * unless allowed, locked heroes. It marks preselected ones, sorts by the arg's comparer and fills
 * rows of five through UIScrollPanel2. Head clicks toggle mSelected within selectMax, and a
 * single-pick mode swaps the choice. OK copies the picks to selectedHeros, calls onSelectFinished,
 * where the caller takes them with GetAndResetSelected, then hides; the static comparers also sort
 * lists for other panels.
 */
using System.Collections.Generic;
using UnityEngine;
using cfg;
using battlelogic;

public class HeroSelectPanel : View
{
    /// <summary>
    /// String id for the mine hint, formatted with the minimum hero level from Consts.
    /// </summary>
    const int TXT_MINE_EXPLOIT_HINT = 428;

    HeroSelectArg mSelectArg;   // 构造选人界面的必要参数
    readonly BetterList<HeroInfo> mHeros = new BetterList<HeroInfo>();
    /// <summary>
    /// Current picks; its count against selectMax drives the counter label and the limit check.
    /// </summary>
    readonly HashSet<HeroInfo> mSelected = new HashSet<HeroInfo>();
    /// <summary>
    /// Head object whose mark single-pick mode clears when another head is chosen; FillCell sets it
    /// to the last selected head it draws.
    /// </summary>
    GameObject mLastSelected;
    /// <summary>
    /// Static so the onSelectFinished callback can still read the picks through
    /// GetAndResetSelected.
    /// </summary>
    static List<HeroInfo> selectedHeros = new List<HeroInfo>();

    GameObject btn_back;
    GameObject btn_ok;
    GameObject txt_num;
    GameObject m_headlist;
    GHeroSelectHeadLine m_cell;
    GameObject txt_hint;

    public HeroSelectPanel() { }

    protected override void Awake()
    {
        base.Awake();
        btn_back = transform.Find("btn_back").gameObject;
        btn_ok = transform.Find("btn_ok").gameObject;
        txt_num = transform.Find("wujianglist/biaoti/txt_num").gameObject;
        m_headlist = transform.Find("wujianglist/m_headlist").gameObject;
        m_cell = View.AddComponentIfNotExist<GHeroSelectHeadLine>(transform.Find("wujianglist/m_headlist/panel/m_cell").gameObject);
        txt_hint = transform.Find("txt_hint").gameObject;
        ViewManager.GetInstance().addView(this);
    }

    protected override void onInit()
    {
        layer = LAYER_UP_DIALOG;
        UIEventListener.Get(btn_back).onClick = OnClickBack;
        UIEventListener.Get(btn_ok).onClick = OnClickOk;
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        // All per-show state is reset before the param check, so a wrong param hides the panel
        // without leftovers from an earlier showing.
        mSelectArg = null;
        mHeros.Clear();
        mSelected.Clear();
        mLastSelected = null;
        selectedHeros.Clear();
        if (param == null || !(param is HeroSelectArg))
        {
            Debug.LogError("[HeroSelectPanel]wrong param");
            Hide();
            return;
        }
        
        mSelectArg = param as HeroSelectArg;
        if (mSelectArg.mode == HeroSelectArg.Mode.Normal)
        {
            txt_hint.SetActive(false);
        }
        else if (mSelectArg.mode == HeroSelectArg.Mode.Mine)
        {
            View.SetLabelText(txt_hint, Utils.GetString(TXT_MINE_EXPLOIT_HINT, cfg.Consts.MINE_EXPLOIT_MIN_HERO_LEVEL));
            txt_hint.SetActive(true);
        }
        else if (mSelectArg.mode == HeroSelectArg.Mode.Rob)
        {
            txt_hint.SetActive(false);
        }

        // A HashSet keeps each id once, so duplicates in heroList give a single head; filterHeros
        // then removes ids whichever source filled the set.
        HashSet<long> heroIds = new HashSet<long>();
        if (mSelectArg.heroList != null)
        {
            foreach (var id in mSelectArg.heroList)
            {
                heroIds.Add(id);
            }
        }
        else
        {
            Singleton<HeroMgr>.Instance.GetAll(heroIds);
        }
        
        if(mSelectArg.filterHeros != null)
        {
            foreach(var id in mSelectArg.filterHeros)
            {
                heroIds.Remove(id);
            }
        }

        foreach (var id in heroIds)
        {
            HeroInfo heroInfo = Singleton<HeroMgr>.Instance.GetHero(id);
            // Unknown ids are logged and skipped rather than stopping the list.
            if(heroInfo == null)
            {
                Debug.LogError("[HeroSelectPanel]wrong heroId " + id);
                continue;
            }
            
            // Locked heroes are dropped unless includeLocked is set; preselection is checked only
            // for heroes that stay.
            if(!mSelectArg.includeLocked && heroInfo.Locked)
            {
                continue;
            }
            mHeros.Add(heroInfo);
            if(mSelectArg.selectedHeros != null && mSelectArg.selectedHeros.Contains(id))
            {
                mSelected.Add(heroInfo);
            }
        }
        // The default comparer is written back into the arg object the caller passed.
        if(mSelectArg.cmp == null)
        {
            mSelectArg.cmp = (BetterList<HeroInfo>.CompareFunc)HeroColorZhanliDecreaseCmp;
        }
        mHeros.Sort(mSelectArg.cmp);

        FillHeros();
        // Example: 2 preselected heroes with a max of 3 show 2/3.
        View.SetLabelText(txt_num, mSelected.Count + "/" + mSelectArg.selectMax);
    }

    protected override void onHide(System.Type childView = null)
    {
        // selectedHeros is not cleared here, so picks copied on OK stay readable after the hide.
        mSelectArg = null;
        mHeros.Clear();
        mSelected.Clear();
        mLastSelected = null;
    }

    void FillCell(UnityEngine.GameObject cell, int i)
    {
        if (i < 0)
        {
            return;
        }

        UnityEngine.GameObject item = cell;
        GHeroSelectHeadLine gUICell = item.GetComponent<GHeroSelectHeadLine>();
        // Each row holds five heads and hero index = row * 5 + column. Example: row 2, column 3
        // shows mHeros[13]; slots past the list end are hidden, so the last row may be partly
        // empty.
        for (int j = 0; j < 5; ++j)
        {
            UnityEngine.GameObject head = gUICell.m_heads[j];
            int index = i * 5 + j;
            if (index >= mHeros.size)
            {
                head.SetActive(false);
            }
            else
            {
                head.SetActive(true);
                HeroInfo heroInfo = mHeros[index];
                GHeroSelectHead gHead = head.GetComponent<GHeroSelectHead>();

                View.SetLabelText(gHead.txt_name, heroInfo.Name);
                var heroCfg = HeroCfg.Get(heroInfo.TypeId);
                View.SetUISpriteName(gHead.m_frame, HeroMgr.GetHeadFrameName(heroCfg.quality), false);
                View.SetLabelText(gHead.txt_level, heroInfo.Level.ToString());
                
                var modelCfg = cfg.HeroModelCfg.Get(heroInfo.Cfg.modelId);
                // The HeroInfo is attached to the head so OnClickHeroHead can read it back.
                UIEventListener.Get(head).onClick = OnClickHeroHead;
                bool selected = mSelected.Contains(heroInfo);
                gHead.m_select.SetActive(selected);
                if(selected)
                {
                    mLastSelected = head;
                }
                UIContext.Attach(head, heroInfo);

                // 采矿判断
                bool gray = false;
                // Normal shows no overlay, Mine marks dead and exploiting heroes, and Rob marks
                // only dead ones; either mark grays the head sprite.
                if (mSelectArg.mode == HeroSelectArg.Mode.Normal)
                {
                    gHead.m_dead.SetActive(false);
                    gHead.m_exploiting.SetActive(false);
                }
                else if (mSelectArg.mode == HeroSelectArg.Mode.Mine)
                {
                    gHead.m_dead.SetActive(false);
                    gHead.m_exploiting.SetActive(false);
                    if (mSelectArg.deadHeros != null && mSelectArg.deadHeros.Contains(heroInfo.Id))
                    {
                        gray = true;
                        gHead.m_dead.SetActive(true);
                    }
                    if (mSelectArg.exploitingHeros != null && mSelectArg.exploitingHeros.Contains(heroInfo.Id))
                    {
                        gray = true;
                        gHead.m_exploiting.SetActive(true);
                    }
                }
                else if (mSelectArg.mode == HeroSelectArg.Mode.Rob)
                {
                    gHead.m_dead.SetActive(false);
                    gHead.m_exploiting.SetActive(false);
                    if (mSelectArg.deadHeros != null && mSelectArg.deadHeros.Contains(heroInfo.Id))
                    {
                        gray = true;
                        gHead.m_dead.SetActive(true);
                    }
                }
                View.SetUISpriteName(gHead.m_head, modelCfg.headAtlas, modelCfg.headSprite, gray);
            }
        }
    }

    void FillHeros()
    {
        UIScrollPanel2 scrollPanel2 = m_headlist.GetComponent<UIScrollPanel2>();
        scrollPanel2.Clear();
        if (mHeros.size == 0)
        {
            return;
        }

        // Rows needed, rounded up: 11 heroes give (11-1)/5+1 = 3. The empty case returns first
        // because (0-1)/5+1 would give 1.
        int num = (mHeros.size - 1) / 5 + 1;
        scrollPanel2.Reset(num, FillCell, null);
    }

    void OnClickHeroHead(GameObject go)
    {
        HeroInfo heroInfo = UIContext.Get<HeroInfo>(go);
        // Heroes in deadHeros or exploitingHeros ignore clicks whatever the mode.
        if (mSelectArg.deadHeros != null && mSelectArg.deadHeros.Contains(heroInfo.Id))
        { // 死亡， 无法选中
            return;
        }
        if (mSelectArg.exploitingHeros != null && mSelectArg.exploitingHeros.Contains(heroInfo.Id))
        {// 采矿， 无法选中
            return;
        }

        GHeroSelectHead gHead = go.GetComponent<GHeroSelectHead>();
        // Single-pick mode: clicking the marked head unmarks it, and any other head replaces it.
        // mSelected is emptied first, so it holds at most that one hero.
        if(mSelectArg.selectMax == 1)
        {
            mSelected.Clear();
            if (mLastSelected == go)
            { // 取消选择
                gHead.m_select.SetActive(false);
                mLastSelected = null;
            }
            else
            {// 另外选择
                gHead.m_select.SetActive(true);
                mSelected.Add(heroInfo);
                if(mLastSelected != null)
                {
                    mLastSelected.GetComponent<GHeroSelectHead>().m_select.SetActive(false);
                }
                mLastSelected = go;
            }
            View.SetLabelText(txt_num, mSelected.Count + "/" + mSelectArg.selectMax);
            return;
        }

        if(mSelected.Contains(heroInfo))
        {
            mSelected.Remove(heroInfo);
            gHead.m_select.SetActive(false);
        }
        else
        {
            // Deselecting is always allowed, but adding is refused with alert 84 once the count
            // reaches selectMax. Example: with max 3 and 3 picked, a fourth head only shows the
            // alert.
            if(mSelectArg.selectMax <= mSelected.Count)
            {
                AlertBox.Show(84, mSelectArg.selectMax);
                return;
            }
            mSelected.Add(heroInfo);
            gHead.m_select.SetActive(true);
        }
        View.SetLabelText(txt_num, mSelected.Count + "/" + mSelectArg.selectMax);
    }

    void OnClickOk(GameObject go)
    {
        // Picks are copied out before mSelected is cleared, so the callback reads them from
        // selectedHeros.
        selectedHeros.Clear();
        foreach(var hero in mSelected)
        {
            selectedHeros.Add(hero);
        }
        mSelected.Clear();

        // The callback is taken and nulled before it runs, so one arg fires it at most once; an
        // exception it throws is logged and the panel still hides.
        Utils.VoidDelegate callback = mSelectArg.onSelectFinished;
        mSelectArg.onSelectFinished = null;
        if(callback != null)
        {
            try
            {
                callback();
            }
            catch(System.Exception e)
            {
                Debug.LogException(e);
            }
        }
        Hide();
    }

    void OnClickBack(GameObject go)
    {
        Hide();
    }

    // 战力升序
    public static int HeroZhanliIncreaseCmp(HeroInfo x, HeroInfo y)
    {
        // Negating the whole result also reverses the formation-first rule and the TypeId
        // tie-break.
        return -HeroColorZhanliDecreaseCmp(x, y);
    }

    /// <summary>
    /// Type 1 heroes sort first, then type 2, then the rest; each group goes up by quality, then
    /// Zhanli, then TypeId. Example: two other-type heroes of equal quality with Zhanli 500 and 300
    /// put 300 first.
    /// </summary>
    public static int HeroSellCmp(HeroInfo x, HeroInfo y)
    {
        var xCfg = x.Cfg;
        var yCfg = y.Cfg;
        if (xCfg.type == 1 && yCfg.type != 1)//主武将无法卖
        {
            return -1;
        }
        if (xCfg.type != 1 && yCfg.type == 1)
        {
            return 1;
        }

        if (xCfg.type == 2 && yCfg.type != 2)//魂将无法卖
        {
            return -1;
        }
        if (xCfg.type != 2 && yCfg.type == 2)
        {
            return 1;
        }
        if (xCfg.quality == yCfg.quality)
        {
            if (x.Zhanli == y.Zhanli)
            {
                return x.TypeId - y.TypeId;
            }
            return x.Zhanli - y.Zhanli;
        }
        return xCfg.quality - yCfg.quality;
    }

    /// <summary>
    /// Goes up by quality, then config id, then the GetHunLi value.
    /// </summary>
    public static int HeroDecomposeCmp(HeroInfo x, HeroInfo y)
    {
        var xCfg = x.Cfg;
        var yCfg = y.Cfg;
        if (xCfg.quality != yCfg.quality)
        {
            return xCfg.quality - yCfg.quality;
        }
        if (xCfg.id != yCfg.id)
        {
            return xCfg.id - yCfg.id;
        }
        return x.GetHunLi() - y.GetHunLi();
    }
    /// <summary>
    /// Heroes in the formation come first; within each group, higher quality, then higher Zhanli,
    /// then lower TypeId. Example: x quality 4 against y quality 3 returns 3 - 4 = -1, so x goes
    /// first.
    /// </summary>
    public static int HeroColorZhanliDecreaseCmp(HeroInfo x, HeroInfo y)
    {
        bool xInFormation = Singleton<FormationMgr>.Instance.IsHeroInFormation(x.Id);
        bool yInFormation = Singleton<FormationMgr>.Instance.IsHeroInFormation(y.Id);
        if(xInFormation == yInFormation)
        {
            var xCfg = HeroCfg.Get(x.TypeId);
            var yCfg = HeroCfg.Get(y.TypeId);
            
            if(xCfg.quality == yCfg.quality)
            {
                if(x.Zhanli == y.Zhanli)
                {
                    return x.TypeId - y.TypeId;
                }
                return y.Zhanli - x.Zhanli;
            }
            return yCfg.quality - xCfg.quality;
        }
        return xInFormation ? -1 : 1;
    }

    /// <summary>
    /// Same formation-first rule, then Zhanli descending and TypeId ascending, with quality not
    /// used.
    /// </summary>
    public static int HeroPureZhanliDecreaseCmp(HeroInfo x, HeroInfo y)
    {
        bool xInFormation = Singleton<FormationMgr>.Instance.IsHeroInFormation(x.Id);
        bool yInFormation = Singleton<FormationMgr>.Instance.IsHeroInFormation(y.Id);
        if(xInFormation == yInFormation)
        {
            var xCfg = HeroCfg.Get(x.TypeId);
            var yCfg = HeroCfg.Get(y.TypeId);
            
            if(x.Zhanli == y.Zhanli)
            {
                return x.TypeId - y.TypeId;
            }
            return y.Zhanli - x.Zhanli;
        }
        return xInFormation ? -1 : 1;
    }

    /// <summary>
    /// Formation first, then higher bingZhongCfgId, higher quality and higher Zhanli; a tie on all
    /// of these compares as 0.
    /// </summary>
    public static int HeroBingzhongDecreaseCmp(HeroInfo x, HeroInfo y)
    {
        bool xInFormation = Singleton<FormationMgr>.Instance.IsHeroInFormation(x.Id);
        bool yInFormation = Singleton<FormationMgr>.Instance.IsHeroInFormation(y.Id);
        if(xInFormation == yInFormation)
        {
            var xCfg = HeroCfg.Get(x.TypeId);
            var yCfg = HeroCfg.Get(y.TypeId);
            
            if(xCfg.bingZhongCfgId != yCfg.bingZhongCfgId)
            {
                return yCfg.bingZhongCfgId - xCfg.bingZhongCfgId;
            }

            if(xCfg.quality != yCfg.quality)
            {
                return yCfg.quality - xCfg.quality;
            }
            
            return y.Zhanli - x.Zhanli;
        }
        return xInFormation ? -1 : 1;
    }

    // onSelectFinished回调中调用，取回选择的武将
    public static List<HeroInfo> GetAndResetSelected()
    {
        // Swaps in a fresh list, so clearing selectedHeros on a later OK or onShow cannot empty
        // the list returned here.
        List<HeroInfo> result = selectedHeros;
        selectedHeros = new List<HeroInfo>();
        return result;
    }

}
