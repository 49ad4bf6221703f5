/*
 * Lets the player feed material heroes into one main hero to level it, previewing the result
 * before a server request is sent. onShow takes the main hero id, clears the materials and
 * registers OnPracticeSuccess as the SPractice reply handler; materials come from the auto button
 * or from a HeroSelectPanel child view. Every change to mMaterialHeros is followed by refreshing
 * the main card preview, the material heads and the money labels. Upgrading checks level caps,
 * materials and money, snapshots the main hero into mHeroResult, then sends CPractice. The reply
 * clears materials and, if the level rose above the snapshot, shows the result panel and may queue
 * a tutorial.
 */
using System;
using System.Collections.Generic;
using practice.msg;
using UnityEngine;
using cfg;
using battlelogic;

public class HeroPracticePanel : View
{
    /// <summary>
    /// Current material heroes. FillMaterialCards puts the entry at index i in m_heads[i], so the
    /// count must not exceed the number of head cells.
    /// </summary>
    private List<HeroInfo> mMaterialHeros = new List<HeroInfo>();
    /// <summary>
    /// Pre-upgrade snapshot filled just before sending; OnPracticeSuccess compares the new level
    /// against its level to decide whether to show the result panel.
    /// </summary>
    private readonly HeroResult mHeroResult = new HeroResult();

    //选中的武将id
    private long mMainHeroId;

    private GameObject btn_auto;
    private GameObject btn_shengji;
    private GameObject txt_money;
    private GameObject txt_total;
    private GameObject txt_level;
    private GameObject pgsb_exp;
    private GameObject txt_exp;

    //主卡
    private GHeroCard m_mainCard;
    private GameObject txt_cardLevel;
    private GameObject txt_bingli;
    private GameObject txt_wuli;
    private GameObject txt_zhili;

    private GameObject btn_back;

    //副卡
    private GameObject[] m_heads;
    private GameObject m_headsObj;

    /// <summary>
    /// Awake adds GSimpleHead to each m_heads/m_headN child if it is missing; the fill code reads
    /// heads through GetComponent on m_heads entries.
    /// </summary>
    private GSimpleHead m_head1;
    private GSimpleHead m_head2;
    private GSimpleHead m_head3;
    private GSimpleHead m_head4;
    private GSimpleHead m_head5;
    private GSimpleHead m_head6;
    private GSimpleHead m_head7;
    private GSimpleHead m_head8;
    private GSimpleHead m_head9;
    private GSimpleHead m_head10;
    private GameObject txt_heroNum;

    /// <summary>
    /// Wires click handlers onto objects that Awake looked up, so those fields must already be
    /// assigned.
    /// </summary>
    protected override void onInit()
    {
        mMainHeroId = 0L;

        UIEventListener.Get(btn_back).onClick = OnClickBack;
        UIEventListener.Get(btn_shengji).onClick = OnClickShengji;
        UIEventListener.Get(btn_auto).onClick = OnClickAuto;

        for (int i = 0, count = m_heads.Length; i < count; ++i)
        {
            UIEventListener.Get(m_heads[i]).onClick = onClickHeadCell;
        }
    }

    protected override void onDestroy()
    {
        // OnPracticeSuccess may have queued either handler on HeroResultPanel's hide; removing
        // both keeps a later hide from calling into this destroyed panel.
        ViewManager.Ins.RemoveOnHideEvent(typeof(HeroResultPanel), OnXiuLianHide);
        ViewManager.Ins.RemoveOnHideEvent(typeof(HeroResultPanel), OnEvolveHide);
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        Singleton<AudioMgr>.Instance.PlayUIAppear();

        // Only a show of this panel itself resets state; returning from a child view such as
        // HeroSelectPanel keeps the current main hero and materials.
        if (childView == null)
        {
            // param must be a boxed long hero id; a null or differently typed param makes this
            // unboxing cast throw.
            mMainHeroId = (long)param;
            mMaterialHeros.Clear();

            SPractice.handler = OnPracticeSuccess;

            FillMainHero(mMainHeroId);
            FillMaterialCards();
            UpdateMoney();
        }
    }

    protected override void onHide(System.Type childView = null)
    {
        // Clearing the handler here, but not when a child view hides, keeps server replies flowing
        // while the selection child view is open.
        if (childView == null)
        {
            SPractice.handler = null;
            mMaterialHeros.Clear();
        }
    }

    private void OnClickBack(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        this.Hide();
    }
    //判断是否可以进行升级
    private bool CanShengji()
    {
        if (mMainHeroId <= 0 || mMaterialHeros.Count == 0)
            return false;

        return Singleton<RoleMgr>.Instance.Money >= GetNeedMoney();
    }    
    
    private void OnClickAuto(GameObject go)
    {
        // Tutorial hook; it fires before the level checks, so it runs even when auto-fill is
        // refused.
        if (Singleton<IntroductionMgr>.Instance.DisplayUpgrade())
            if (IntroductionEvent.onClickAutoPut != null)
                IntroductionEvent.onClickAutoPut();

        HeroInfo mainhero = Singleton<HeroMgr>.Instance.GetHero(mMainHeroId);
        if (mainhero.Level >= mainhero.LevelMax)
        {
            AlertBox.Show(83);
            return;
        }
        if (mainhero.Level >= mainhero.LevelLimit)
        {
            AlertBox.Show(91, cfg.Consts.LEVEL_DIFF_BETWEEN_HERO_AND_ROLE);
            return;
        }
        // Remaining experience the main hero can take; zero or less means nothing is selected and
        // nothing is refreshed.
        int needExp = mainhero.NeedExpMax;
        if (needExp <= 0)
        {
            //已经满级
        }
        else
        {
            mMaterialHeros.Clear();
            List<HeroInfo> heroInfos = Singleton<HeroMgr>.Instance.getAllList();
            // Sorting by HeroShengjiCmp places type 2 heroes first, cheapest updateExp first, then
            // the rest by quality, power and id ascending.
            heroInfos.Sort(HeroShengjiCmp);

            int alreadySelectExp = 0;
            var inFormation = Singleton<FormationMgr>.Instance.GetHerosInFormation();
            foreach (HeroInfo hero in heroInfos)
            {
                // Because of the sort, the first non-type-2 hero above quality 2 means every later
                // hero is too, so the scan stops rather than skipping.
                if (hero.Cfg.type != 2 && hero.Cfg.quality > 2)
                {
                    break;
                }
                if (hero.Locked)
                    continue;
                if (!hero.Cfg.canBeEat)
                    continue;
                if (hero.Id == mainhero.Id)
                    continue;
                if (inFormation.Contains(hero.Id))
                    continue;
                //还没有选中的
                mMaterialHeros.Add(hero);
                // Stops once the gathered exp reaches the need or ten materials are taken.
                // Example: need 500 and heroes giving 200, 200 and 150 stop after the third at
                // 550.
                alreadySelectExp += HeroMgr.HeroProvideExp(hero.TypeId, hero.Level);
                if (alreadySelectExp >= needExp)
                {
                    break;
                }
                if (mMaterialHeros.Count >= 10)
                {
                    break;
                }

            }

            FillMainHero(mMainHeroId);
            FillMaterialCards();
            UpdateMoney();
        }
    }    
    
    private void OnClickShengji(GameObject go)
    {             
        PlayClick();
        HeroInfo mainhero = Singleton<HeroMgr>.Instance.GetHero(mMainHeroId);

        if (mainhero.Level >= mainhero.LevelMax)
        {
            AlertBox.Show(83);
            return;
        }
        if (mainhero.Level >= mainhero.LevelLimit)
        {
            AlertBox.Show(91, cfg.Consts.LEVEL_DIFF_BETWEEN_HERO_AND_ROLE);
            return;
        }
        if (mMaterialHeros.Count == 0)
        {
            AlertBox.Show(89);
            return;
        }
        if (Singleton<RoleMgr>.Instance.Money < GetNeedMoney())
        {
            AlertBox.Show(605);
            return;
        }
        // Any material with quality 3 or more and type 0 opens a confirm box that calls DoShengji
        // on accept; the return keeps the request from also being sent directly.
        foreach (HeroInfo hero in mMaterialHeros)
        {
            //紫色以上的卡牌强化时，要弹出提示
            if (hero.Cfg.quality >= 3 && hero.Cfg.type == 0)
            {
                MessageBox.Show(Utils.GetString(94), DoShengji);
                return;
            }
        }
        DoShengji();
    }

    private void DoShengji()
    {
        //服务器发包
        CPractice arg = new CPractice();
        foreach (HeroInfo material in mMaterialHeros)
        {
            arg.materialsHeroIds.Add(material.Id);
        }
        // The snapshot must be taken before sending, while the main hero still has its old level
        // and exp.
        fillHeroResult();
        arg.targetHeroId = mMainHeroId;
        // The reply arrives as SPractice through the handler registered in onShow.
        OnlineMgr.Ins.Send(arg, typeof(SPractice));
    }

    private void onClickHeadCell(GameObject go)
    {
        if (mMainHeroId <= 0)
            return;
        Singleton<AudioMgr>.Instance.PlayClickButton();

        HeroInfo hero = Singleton<HeroMgr>.Instance.GetHero(mMainHeroId);
        if (hero == null)
        {
            return;
        }

        if (hero.Level >= hero.LevelMax)
        {
            AlertBox.Show(83);
            return;
        }
        if (hero.Level >= hero.LevelLimit)
        {
            AlertBox.Show(91, cfg.Consts.LEVEL_DIFF_BETWEEN_HERO_AND_ROLE);
            return;
        }

        // Ids of the current materials, so the selection panel opens with them already chosen.
        HashSet<long> selected = new HashSet<long>();
        foreach (HeroInfo material in mMaterialHeros)
        {
            selected.Add(material.Id);
        }

        HeroSelectArg heroSelectArg = new HeroSelectArg();
        heroSelectArg.cmp = HeroShengjiCmp;
        heroSelectArg.selectedHeros = selected;
        heroSelectArg.filterHeros = Singleton<FormationMgr>.Instance.GetHerosInFormation();
        // The main hero is filtered out so it cannot be chosen as its own material.
        heroSelectArg.filterHeros.Add(mMainHeroId);
        heroSelectArg.selectMax = 10;
        heroSelectArg.includeLocked = false;

        // Heroes whose config marks them as not consumable are filtered out of the selection as
        // well.
        foreach (HeroInfo holdHero in Singleton<HeroMgr>.Instance.GetAll().Values)
        {
            if (!holdHero.Cfg.canBeEat)
                heroSelectArg.filterHeros.Add(holdHero.Id);
        }

        heroSelectArg.onSelectFinished = OnSelectMaterialCards;
        ShowChildView<HeroSelectPanel>(-1, heroSelectArg);
    }

    /// <summary>
    /// Sums the exp of every selected id and rejects the selection with alert 93 when it exceeds
    /// what the main hero can still absorb.
    /// </summary>
    private bool OnCheckSelectMaterialCard(HeroInfo hero, HashSet<long> selected)
    {
        int heroExp = 0;
        foreach (long selectHero in selected)
        {
            HeroInfo tmphero = Singleton<HeroMgr>.Instance.GetHero(selectHero);
            heroExp += HeroMgr.HeroProvideExp(tmphero.TypeId, tmphero.Level);
        }
        HeroInfo mainhero = Singleton<HeroMgr>.Instance.GetHero(mMainHeroId);
        if (heroExp > mainhero.NeedExpMax)
        {
            AlertBox.Show(93);
            return false;
        }
        return true;
    }

    private void OnSelectMaterialCards()
    {
        mMaterialHeros.Clear();
        // The selection panel returns a list, which replaces the current one; the old list is
        // cleared first.
        mMaterialHeros = HeroSelectPanel.GetAndResetSelected();
        UpdateMainCardProps();
        FillMaterialCards();
        UpdateMoney();

        SetLabelText(txt_heroNum, mMaterialHeros.Count.ToString() + "/" + cfg.Consts.MAX_UPGRADE_MATERIAL_CARD_NUM);
    }

    /// <summary>
    /// Server confirmed the upgrade; materials are cleared and all displays are rebuilt from the
    /// updated hero data.
    /// </summary>
    private void OnPracticeSuccess(SPractice msg)
    {
        mMaterialHeros.Clear();
        FillMainHero(mMainHeroId);
        FillMaterialCards();
        UpdateMoney();

        HeroInfo mainhero = Singleton<HeroMgr>.Instance.GetHero(mMainHeroId);
        // The result panel shows only when the level rose above the snapshot level; an exp gain
        // without a level-up shows nothing.
        if (mainhero.Level > mHeroResult.level)
        {
            ShowChildView<HeroResultPanel>(-1, mHeroResult);
            // The evolve tutorial takes precedence; at most one of the two hide handlers is queued
            // per reply.
            if (!Singleton<IntroductionMgr>.Instance.EvolveIntroductionFinish
                && mainhero.Level >= Consts.HERO_EVOLVE1_HERO_LEVEL
                && mainhero.Cfg.canEvolve)
            {
                ViewManager.Ins.AddOnHideEvent<HeroResultPanel>(OnEvolveHide);
            }
            else if (!Singleton<IntroductionMgr>.Instance.XiuLianIntroductionFinish
                && mainhero.Level >= Consts.OPEN_XIU_LIAN_LEVEL
                && mainhero.Cfg.canXiuLian)
            {
                ViewManager.Ins.AddOnHideEvent<HeroResultPanel>(OnXiuLianHide);
            }
        }

    }

    private void OnEvolveHide(Type type)
    {
        // The handler removes itself first, so its tutorial starts only on the first hide of the
        // result panel.
        ViewManager.Ins.RemoveOnHideEvent(type, OnEvolveHide);
        Singleton<IntroductionMgr>.Instance.StartEvolveIntroduction();
    }

    private void OnXiuLianHide(Type type)
    {
        ViewManager.Ins.RemoveOnHideEvent(type, OnXiuLianHide);
        Singleton<IntroductionMgr>.Instance.StartXiuLianIntroduction();
    }

    private void FillMaterialCards()
    {
        // Shown in descending order of the increase comparator (highest quality and power first),
        // with the comparator's arguments swapped.
        mMaterialHeros.Sort(HeroZhanliDecreaseCmp);

        for (int i = 0; i < mMaterialHeros.Count; ++i)
        {
            HeroInfo info = mMaterialHeros[i];
            GameObject go = m_heads[i];
            FillHeroHead(go.GetComponent<GSimpleHead>(), info);
        }

        //清空剩下的
        for (int idx = mMaterialHeros.Count, count = m_heads.Length; idx < count; ++idx)
        {
            GameObject go = m_heads[idx];
            GSimpleHead head = go.GetComponent<GSimpleHead>();
            FillHeroHead(head, null);
        }

        //重置正在播放的特效
        for (int idx = mMaterialHeros.Count; idx < m_heads.Length; ++idx)
        {
            GameObject go = m_heads[idx];
            GSimpleHead head = go.GetComponent<GSimpleHead>();
            UIAlphaAnimation effect = head.m_hint.GetComponent<UIAlphaAnimation>();
            effect.Reset();
        }


        // Displays as count/maximum, e.g. "3/10".
        SetLabelText(txt_heroNum, mMaterialHeros.Count.ToString() + "/" + cfg.Consts.MAX_UPGRADE_MATERIAL_CARD_NUM);
    }

    private void FillMainHero(long heroId)
    {

        HeroInfo hero = Singleton<HeroMgr>.Instance.GetHero(heroId);
        Utils.FillHeroCard(m_mainCard, hero);
        UpdateMainCardProps();
    }

    public static void FillHeroHead(GSimpleHead cell, HeroInfo hero)
    {
        // An empty slot shows the default frame and the hint, hides head and name, and gets the
        // frame sprite for quality 0.
        if (hero == null)
        {

            cell.m_defaultFrame.SetActive(true);
            cell.m_headFrame.SetActive(false);
            cell.m_hint.SetActive(true);
            cell.m_hint.GetComponent<UIAlphaAnimation>().Reset();
            cell.m_head.SetActive(false);
            cell.m_namebg.SetActive(false);
            SetUISpriteName(cell.m_headFrame, HeroMgr.GetHeadFrameName(0));
            SetLabelText(cell.txt_heroName, string.Empty);
        }
        else
        {

            cell.m_defaultFrame.SetActive(false);
            cell.m_headFrame.SetActive(true);
            cell.m_hint.SetActive(false);
            cell.m_head.SetActive(true);
            cell.m_namebg.SetActive(true);
	        cfg.HeroCfg heroCfg = hero.Cfg;
            cfg.HeroModelCfg cfgModel = cfg.HeroModelCfg.Get(heroCfg.modelId);
			// Head sprite comes from the hero's model config and the frame from its quality.
			SetUISpriteName(cell.m_head, cfgModel.headAtlas ,cfgModel.headSprite);
            SetUISpriteName(cell.m_headFrame, HeroMgr.GetHeadFrameName(heroCfg.quality));
            SetLabelText(cell.txt_heroName, hero.Name);
        }
    }

    private void UpdateMoney()
    {
        long total = Singleton<RoleMgr>.Instance.Money;
        SetLabelText(txt_total, total.ToString());

        int need = GetNeedMoney();
        string moneyStr = need.ToString();
        // Cost is drawn red when it exceeds current money. Example: need 1200 with 1000 held gives
        // "[FF0000]1200".
        if (need > total)
        {
            moneyStr = "[FF0000]" + need;
        }
        SetLabelText(txt_money, moneyStr);
    }

    private void UpdateMainCardProps()
    {
        long heroId = mMainHeroId;
        // With no materials, the plain current stats and exp are shown and any level animation is
        // stopped.
        if (mMaterialHeros.Count == 0)
        {
            HeroInfo mainhero = Singleton<HeroMgr>.Instance.GetHero(heroId);
            SetLabelText(txt_bingli, mainhero.Bingli.ToString());
            SetLabelText(txt_wuli, mainhero.Wuli.ToString());
            SetLabelText(txt_zhili, mainhero.Zhili.ToString());
            SetLabelText(txt_cardLevel, mainhero.Level + "/" + mainhero.LevelLimit);
            SetLabelText(txt_level, mainhero.Level.ToString());
            StopLabelSwitch(txt_level);
            SetLabelText(txt_exp, mainhero.Exp + "/" + mainhero.ExpMax);
            SetProgressBar(pgsb_exp, mainhero.Exp, mainhero.ExpMax);
        }
        else
        {
            HeroInfo mainhero = Singleton<HeroMgr>.Instance.GetHero(heroId);
            int heroExp = CaculateProvideExp(mMaterialHeros);
            int preLevel = 0;
            int preExp = 0;
            // Predicts level and leftover exp after adding the materials' total exp to the hero's
            // current level and exp.
            HeroMgr.CalNewLevel(mainhero.TypeId, 100, mainhero.Level, mainhero.Exp, heroExp, out preLevel, out preExp);
            int maxLevel = mainhero.LevelLimit;
            // The preview never goes past the current level limit, even if the exp would allow it.
            if (preLevel > maxLevel)
            {
                preLevel = maxLevel;
            }
            // Each stat is shown as current plus the gain at the predicted level in green.
            // Example: bingli 120 that becomes 135 shows "120[00FF00] +15[-]".
            if (preLevel > mainhero.Level)
            {
                int srcProp = 0, addProp = 0;
                srcProp = mainhero.Bingli;
                addProp = HeroInfo.GetBingLi(
                    mainhero.TypeId,
                    preLevel,
                    mainhero.EvolveLevel,
                    mainhero.AddOn);
                SetLabelText(txt_bingli, srcProp.ToString() + "[00FF00] +" + (addProp - srcProp) + "[-]");

                srcProp = mainhero.Wuli;
                addProp = HeroInfo.GetWuli(
                    mainhero.TypeId,
                    preLevel,
                    mainhero.EvolveLevel,
                    mainhero.AddOn);
                SetLabelText(txt_wuli, srcProp.ToString() + "[00FF00] +" + (addProp - srcProp) + "[-]");

                srcProp = mainhero.Zhili;
                addProp = HeroInfo.GetZhili(
                    mainhero.TypeId,
                    preLevel,
                    mainhero.EvolveLevel,
                    mainhero.AddOn);
                SetLabelText(txt_zhili, srcProp.ToString() + "[00FF00] +" + (addProp - srcProp) + "[-]");
                SetLabelText(txt_level, mainhero.Level.ToString());
                // The level label animates from the current level to the predicted one.
                StartLabelSwitch(txt_level, preLevel.ToString());
            }
            else
            {
                SetLabelText(txt_bingli, mainhero.Bingli.ToString());
                SetLabelText(txt_wuli, mainhero.Wuli.ToString());
                SetLabelText(txt_zhili, mainhero.Zhili.ToString());
                SetLabelText(txt_cardLevel, mainhero.Level + "/" + mainhero.LevelLimit);
                SetLabelText(txt_level, mainhero.Level.ToString());
                StopLabelSwitch(txt_level);

            }
            // Exp reads as "current +gain/max"; the progress bar is given current plus gain, which
            // can exceed max.
            SetLabelText(txt_exp, mainhero.Exp + " [00FF00]+" + heroExp + "[FFFFFF]/" + mainhero.ExpMax);
            SetProgressBar(pgsb_exp, mainhero.Exp + heroExp, mainhero.ExpMax);

        }
    }
    //腾卡能够提供的经验
    public static int CaculateProvideExp(List<long> heroIds)
    {
        int heroExp = 0;
        foreach (long hero in heroIds)
        {
            HeroInfo hinfo = Singleton<HeroMgr>.Instance.GetHero(hero);
            if (hinfo == null)
                continue;
            heroExp += HeroMgr.HeroProvideExp(hinfo.TypeId, hinfo.Level);
        }
        return heroExp;
    }
    /// <summary>
    /// Same sum for hero objects; entries are not null-checked here.
    /// </summary>
    public static int CaculateProvideExp(List<HeroInfo> heros)
    {
        int heroExp = 0;
        foreach (HeroInfo hero in heros)
        {
            heroExp += HeroMgr.HeroProvideExp(hero.TypeId, hero.Level);
        }
        return heroExp;
    }
    private static void StartLabelSwitch(GameObject go, string content)
    {
        // The switch component is added on first use with a half-second duration and reused
        // afterwards.
        UITextSwitchAni switchani = go.GetComponent<UITextSwitchAni>();
        if (switchani == null)
        {
            switchani = go.AddComponent<UITextSwitchAni>();
            switchani.duration = 0.5f;
        }
        // Keeps the current text as the starting text so the animation moves from the old value to
        // content.
        switchani.SaveOldText();
        switchani.newText = content;
        switchani.enabled = true;

    }
    private static void StopLabelSwitch(GameObject go)
    {
        // Disables the animation and resets alpha so the plain label text is fully visible.
        UITextSwitchAni switchani = go.GetComponent<UITextSwitchAni>();
        if (switchani != null)
        {
            switchani.enabled = false;
            switchani.ResetAlpha();
        }
    }
    private int GetNeedMoney()
    {
        return CaculateNeedMoney(mMaterialHeros);
    }
    /// <summary>
    /// Each material costs the main hero's current-level levelUpMoneyCost times the material's
    /// practiceMoneyFactor, summed and truncated. Example: cost 100 and factors 1.5 and 2 give 350.
    /// Returns 0 when no main hero is set or found.
    /// </summary>
    public int CaculateNeedMoney(List<HeroInfo> heros)
    {
        if (mMainHeroId <= 0)
            return 0;
        HeroInfo mainhero = Singleton<HeroMgr>.Instance.GetHero(mMainHeroId);
        if (mainhero == null)
            return 0;
        double total = 0;
        cfg.HeroExpCfg expCfg = cfg.HeroExpCfg.Get(mainhero.Level);
        foreach (HeroInfo hero in heros)
        {
            total += expCfg.levelUpMoneyCost * hero.Cfg.practiceMoneyFactor;
        }
        return (int)total;
    }
    //这个是武将可选的比较
    //优先级是: 战力升序
    public int HeroZhanliIncreaseCmp(HeroInfo x, HeroInfo y)
    {
        // If either type id is below 100, the heroes are ordered by type id alone; otherwise by
        // quality, then power.
        if (x.TypeId < 100 || y.TypeId < 100)
            return x.TypeId - y.TypeId;

        cfg.HeroCfg cx = x.Cfg;
        cfg.HeroCfg cy = y.Cfg;
        if (cx.quality != cy.quality)
        {
            return cx.quality - cy.quality;
        }
        return x.Zhanli - y.Zhanli;
    }
    //这个是升级比较
    public int HeroShengjiCmp(HeroInfo x, HeroInfo y)
    {
        cfg.HeroCfg cx = x.Cfg;
        cfg.HeroCfg cy = y.Cfg;
        // Type 2 heroes always sort before all others; among type 2 the lower updateExp comes
        // first.
        if (cx.type == 2 && cy.type != 2)
        {
            return -1;
        }
        if (cx.type != 2 && cy.type == 2)
        {
            return 1;
        }

        if (cx.type == 2 && cy.type == 2)
        {
            return cx.updateExp - cy.updateExp;
        }
        else
        {
            if (cx.quality != cy.quality)
            {
                return cx.quality - cy.quality;
            }
            int zhanli = x.Zhanli - y.Zhanli;
            if (zhanli != 0)
                return zhanli;
            // Config id breaks remaining ties so the order is deterministic.
            return cx.id - cy.id;
        }


    }
    public int HeroZhanliDecreaseCmp(HeroInfo herox, HeroInfo heroy)
    {
        // Swapping the arguments reverses the increase comparator.
        return HeroZhanliIncreaseCmp(heroy, herox);
    }

    /// <summary>
    /// 武将提供得经验计算
    /// </summary>
    private static int HeroExp(int heroTypeId, int level)
    {
        cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(heroTypeId);
        int updateExp = heroCfg.updateExp;
        cfg.HeroExpCfg expCfg = cfg.HeroExpCfg.Get(level);
        // Exp is the hero's base updateExp plus the level table's provideExp entry indexed by the
        // hero's quality.
        return updateExp + expCfg.provideExp[heroCfg.quality];
    }

    private void fillHeroResult()
    {
        HeroInfo mainhero = Singleton<HeroMgr>.Instance.GetHero(mMainHeroId);
        // A new list keeps the snapshot's materials intact when mMaterialHeros is cleared on the
        // reply, before the result panel reads them.
        mHeroResult.materials = new List<HeroInfo>();
        mHeroResult.heroId = mMainHeroId;
        mHeroResult.level = mainhero.Level;
        mHeroResult.evolve = mainhero.EvolveLevel;
        mHeroResult.exp = mainhero.Exp;
        mHeroResult.heroTypeId = mainhero.TypeId;
        mHeroResult.zhanli = mainhero.Zhanli;
        mHeroResult.addOn = mainhero.AddOn;

        // Marks the result as an upgrade for HeroResultPanel.
        mHeroResult.type = HeroResult.Type.Upgrade;
        foreach (HeroInfo hero in mMaterialHeros)
        {
            mHeroResult.materials.Add(hero);
        }
    }

    private void PlayClick()
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
    }

    protected override void Awake()
    {
        base.Awake();
        // Objects are found by fixed child paths; a missing path makes the gameObject access
        // throw.
        btn_auto = transform.Find("btn_auto").gameObject;
        btn_shengji = transform.Find("btn_shengji").gameObject;
        txt_money = transform.Find("Sprite_Bg_Xia/Object_G/txt_money").gameObject;
        txt_total = transform.Find("Sprite_Bg_Xia/Object_G/txt_total").gameObject;
        txt_level = transform.Find("Sprite_Bg_Xia/Object_Lv/txt_level").gameObject;
        pgsb_exp = transform.Find("Sprite_Bg_Xia/pgsb_exp").gameObject;
        txt_exp = transform.Find("Sprite_Bg_Xia/txt_exp").gameObject;

        //主卡
        m_mainCard = AddComponentIfNotExist<GHeroCard>(transform.Find("Sprite_Bg/Sprite_Wujiang/m_mainCard").gameObject);
        txt_cardLevel = transform.Find("Sprite_Bg/Sprite_Wujiang/Object_Lv/txt_cardLevel").gameObject;
        txt_bingli = transform.Find("Sprite_Bg/Sprite_Wujiang/Object_Bingli/txt_bingli").gameObject;
        txt_wuli = transform.Find("Sprite_Bg/Sprite_Wujiang/Object_Wuli/txt_wuli").gameObject;
        txt_zhili = transform.Find("Sprite_Bg/Sprite_Wujiang/Object_Zhili/txt_zhili").gameObject;

        btn_back = transform.Find("Sprite_Bg/Object_Tiao/Object_Jangling/btn_back").gameObject;

        //副卡
        m_heads = transform.Find("m_heads").gameObject.GetComponent<UIGameObjectList>().objects;
        m_headsObj = transform.Find("m_heads").gameObject;

        m_head1 = AddComponentIfNotExist<GSimpleHead>(transform.Find("m_heads/m_head1").gameObject);
        m_head2 = AddComponentIfNotExist<GSimpleHead>(transform.Find("m_heads/m_head2").gameObject);
        m_head3 = AddComponentIfNotExist<GSimpleHead>(transform.Find("m_heads/m_head3").gameObject);
        m_head4 = AddComponentIfNotExist<GSimpleHead>(transform.Find("m_heads/m_head4").gameObject);
        m_head5 = AddComponentIfNotExist<GSimpleHead>(transform.Find("m_heads/m_head5").gameObject);
        m_head6 = AddComponentIfNotExist<GSimpleHead>(transform.Find("m_heads/m_head6").gameObject);
        m_head7 = AddComponentIfNotExist<GSimpleHead>(transform.Find("m_heads/m_head7").gameObject);
        m_head8 = AddComponentIfNotExist<GSimpleHead>(transform.Find("m_heads/m_head8").gameObject);
        m_head9 = AddComponentIfNotExist<GSimpleHead>(transform.Find("m_heads/m_head9").gameObject);
        m_head10 = AddComponentIfNotExist<GSimpleHead>(transform.Find("m_heads/m_head10").gameObject);

        txt_heroNum = transform.Find("m_heads/Object_Cailiaoshu/txt_heroNum").gameObject;

        // Registers the panel with the view manager once its objects are bound.
        ViewManager go = ViewManager.GetInstance();
        go.addView(this);

    }
}
