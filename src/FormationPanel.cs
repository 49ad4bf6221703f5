/*
 * Shows the current formation as numbered hero slots (1 to m_Cards.Length) and lets the player
 * fill a slot through HeroSelectPanel, move heroes by drag and drop, auto-fill by Zhanli, pick the
 * main hero and view a Jiban list. onShow copies FormationMgr's troops into mSetTroop and indexes
 * the copies by slot (mDicCardInfoPos) and by hero id (mDicCardInfoId). fillCard, removeCard and
 * the auto-formation code keep these three collections in step, and each change is also sent to
 * FormationMgr through SetHero, SwapPosition or SetMainHero. mOperation decides whether a card
 * click opens hero selection or marks the main hero. SetZhanliLabel recomputes the lineup's total
 * Zhanli after each change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using formation.msg;
using UnityEngine;
using battlelogic;

public class FormationPanel : View
{
    #region var

    /// <summary>
    /// Text ids. HINT_MAIN and TXT_NO_MAJOR_SKILL are resolved through Utils.GetString, and the
    /// others are passed to AlertBox.Show.
    /// </summary>
    private const int HINT_MAIN = 303;

    private const int HAVE_SAME_HERO = 305;

    private const int AT_LEAST_ONE_HERO = 307;

    private const int TXT_NO_JIBAN_ACTIVATED = 101;

    private const int TXT_NO_MAJOR_SKILL = 136;

    private const int TXT_ALREADY_MAX_ZHANLI = 818;

    /// <summary>
    /// mOperation is reset to SelectHero in onShow and OnClickHeroMask. The drag, press and drop
    /// handlers ignore input in any other mode.
    /// </summary>
    enum Operation
    {
        /// <summary>
        /// 普通状态下，长按拖动头像框为交换位置
        /// </summary>
        SelectHero,

        /// <summary>
        /// 点击设置主将时，长按无效果，点击头像框为主将设置
        /// </summary>
        SetMain,
    }

    /// <summary>
    /// Keyed by 1-based slot index. An empty slot has no entry, because fillCard removes the key
    /// when it is given a hero id of 0 or less.
    /// </summary>
    private readonly Dictionary<int, Troop> mDicCardInfoPos = new Dictionary<int, Troop>();

    /// <summary>
    /// Keyed by hero id. removeCard can leave a hero's entry here on purpose, so a later fillCard
    /// for that hero reuses the same Troop and keeps its isMain flag.
    /// </summary>
    private readonly Dictionary<long, Troop> mDicCardInfoId = new Dictionary<long, Troop>();

    /// <summary>
    /// Set by OnClickCard. setMain and OnSelectedHeroFinished read it to find which slot the player
    /// clicked.
    /// </summary>
    private GFormationCard mSelectCard;

    /// <summary>
    /// The panel's own copies of the lineup. onShow builds them as new Troop objects, so edits to
    /// position or isMain here do not touch FormationMgr's troop objects.
    /// </summary>
    private readonly HashSet<Troop> mSetTroop = new HashSet<Troop>();

    /// <summary>
    /// Written only by OnMainHeroChanged. fillCard reads it when it creates a Troop for a hero that
    /// has no existing entry, to decide whether that hero is the main one.
    /// </summary>
    private int mCurMainPosIndex;

    /// <summary>
    /// Set after a main-hero pick in SetMain mode. OnClickHeroMask sends the choice to FormationMgr
    /// only when this is true, so leaving SetMain without a pick sends nothing.
    /// </summary>
    private bool mMainChanged;

    private bool mIsFromYuanjun;

    private Operation mOperation;
    #endregion

    #region Cache

    //btn_auto_formation
    private GameObject btn_auto_formation;

    //txt_zhanli
    private GameObject txt_zhanli;

    //txt_cur_form_name
    private GameObject txt_cur_form_name;

    //m_Cards
    private GameObject[] m_Cards;
    private GameObject m_CardsObj;

    //grp_wujiangwei_2
    private GFormationCard grp_wujiangwei_2;

    //grp_wujiangwei_3
    private GFormationCard grp_wujiangwei_3;

    //grp_wujiangwei_4
    private GFormationCard grp_wujiangwei_4;

    //m_locks
    private GameObject[] m_locks;
    private GameObject m_locksObj;

    //m_lock_mask
    private GameObject m_lock_mask;

    //grp_lock2
    private GHeroPosUnlock grp_lock2;

    //grp_lock1
    private GHeroPosUnlock grp_lock1;

    //grp_wujiangwei_1
    private GFormationCard grp_wujiangwei_1;

    //btn_back_main_hero
    private GameObject btn_back_main_hero;

    //btn_main
    private GameObject btn_main;

    //btn_formation
    private GameObject btn_formation;

    //btn_relationship
    private GameObject btn_relationship;

    //m_heromask
    private GameObject m_heromask;

    //m_relationship
    private GameObject m_relationship;

    //btn_close_jiban
    private GameObject btn_close_jiban;

    //scp_relationship
    private GameObject scp_relationship;

    //m_cell
    private GActivatedJibanCell m_cell;

    //btn_back
    private GameObject btn_back;

    //txt_herohint
    private GameObject txt_herohint;

    //m_major_skill
    private GameObject m_major_skill;

    //txt_major_skill_desc
    private GameObject txt_major_skill_desc;

    #endregion

    /// <summary>
    /// Registers the click handlers for the buttons and cards cached in Awake. Both m_heromask and
    /// btn_back_main_hero lead to OnClickHeroMask, which is how SetMain mode is left.
    /// </summary>
    protected override void onInit()
    {
        layer = LAYER_DEFAULT;
        UIEventListener.Get(btn_back).onClick = OnClickBack;
        UIEventListener.Get(btn_main).onClick = OnMain;
        UIEventListener.Get(m_heromask).onClick = OnClickHeroMask;
        UIEventListener.Get(btn_auto_formation).onClick = OnClickAutoFormation;
        UIEventListener.Get(btn_formation).onClick = OnClickFormation;
        UIEventListener.Get(btn_relationship).onClick = OnClickJiban;
        UIEventListener.Get(btn_close_jiban).onClick = OnClickCloseJiban;
        UIEventListener.Get(btn_back_main_hero).onClick = OnClickHeroMask;

        //头像框
        for (var i = 0; i < m_Cards.Length; i++)
        {
            UIEventListener.Get(m_Cards[i]).onClick = OnClickCard;
            UIEventListener.Get(m_Cards[i]).onDrag = OnDragCard;
            UIEventListener.Get(m_Cards[i]).onDrop = OnDropCard;
            UIEventListener.Get(m_Cards[i]).onPress = OnPressCard;
        }
    }

    protected override void onDestroy()
    {
    }

    /// <summary>
    /// A non-null childView means the panel is being shown again after a child view, such as
    /// ZhenfaPanel, closed. In that case mIsFromYuanjun keeps its earlier value.
    /// </summary>
    protected override void onShow(object param = null, Type childView = null)
    {
        if (childView == null)
        {
            mIsFromYuanjun = param != null;
        }

        // Paired with the unsubscribe in onHide so only one handler is attached per showing.
        FormationEvent.OnMainHeroChanged += OnMainHeroChanged;

        //羁绊是否开启的数据
        mDicJiban.Clear();
        mDicJibanActivated.Clear();

        m_lock_mask.SetActive(false);        
        if(FunctionActivateEvent.OnOpenFormation != null)
        {
            FunctionActivateEvent.OnOpenFormation();
        }

        Singleton<AudioMgr>.Instance.PlayUIAppear();
        mMainChanged = false;
        m_heromask.SetActive(false);
        txt_herohint.SetActive(false);
        m_relationship.SetActive(false);
        m_major_skill.SetActive(false);
        // title          

        View.SetLabelText(txt_cur_form_name,
            cfg.FormationCfg.Get(Singleton<FormationMgr>.Instance.CurFormId).name);

        mDicCardInfoPos.Clear();
        mDicCardInfoId.Clear();

        mSetTroop.Clear();

        //数据模拟
        foreach (var troop in Singleton<FormationMgr>.Instance.GetFormation().troops)
        {
            var tmp = new Troop();
            tmp.heroId = troop.heroId;
            tmp.heroTypeId = troop.heroTypeId;
            tmp.isMain = troop.isMain;
            tmp.level = troop.level;
            tmp.position = troop.position;
            mSetTroop.Add(tmp);
        }

        // Builds both indexes from the copies. If two troops share a position or hero id, the
        // later one overwrites the earlier one.
        foreach (var troop in mSetTroop)
        {
            mDicCardInfoPos[troop.position] = troop;
            mDicCardInfoId[troop.heroId] = troop;
        }

        // Slot i+1 gets its troop's hero, or -1 when TryGetValue finds nothing, which makes
        // fillCard draw the slot as empty.
        for (var i = 0; i < m_Cards.Length; i++)
        {
            var heroId = -1L;
            Troop troop;
            mDicCardInfoPos.TryGetValue(i + 1, out troop);
            if (troop != null)
            {
                heroId = troop.heroId;
            }

            fillCard(i + 1, heroId);
        }

        mOperation = Operation.SelectHero;

        SetZhanliLabel();

        // fillCard checked IsHeroNumIncreased in the loop above and kept the newly unlocked slot's
        // lock visible. The flag is cleared only now, and the coroutine then plays the unlock
        // animation for that slot.
        if (Singleton<FormationMgr>.Instance.IsHeroNumIncreased)
        {
            Singleton<FormationMgr>.Instance.IsHeroNumIncreased = false;
            StartCoroutine(heroNumIncreased());
        }
    }

    /// <summary>
    /// Undoes what onShow set up. StopAllCoroutines also halts an unlock animation or Zhanli
    /// count-up that is still running.
    /// </summary>
    protected override void onHide(Type childView = null)
    {
        FormationEvent.OnMainHeroChanged -= OnMainHeroChanged;

        mMainChanged = false;
        mDicCardInfoId.Clear();
        mDicCardInfoPos.Clear();

        mDicJibanActivated.Clear();

        mSetTroop.Clear();
        StopAllCoroutines();
    }

    //点击返回按钮
    private void OnClickBack(GameObject go)
    {
        PlayClick();
        Hide();
    }

    //点击回到主页面
    private void OnClickMainPanel(GameObject go)
    {
        PlayClick();
        ViewManager.GetInstance().HideAll();
        ViewManager.GetInstance().ShowView<MainPanel>();
    }

    //设置主将
    private void OnMain(GameObject go)
    {
        PlayClick();
        m_heromask.SetActive(true);
        txt_herohint.SetActive(true);
        View.SetLabelText(txt_herohint, Utils.GetString(HINT_MAIN));
        mOperation = Operation.SetMain;
        updateMainSkillInfo();

        if (IntroductionEvent.clickMainHero != null)
        {
            IntroductionEvent.clickMainHero();
        }
    }

    //编辑阵法
    private void OnClickFormation(GameObject go)
    {
        PlayClick();
        ShowModalChildView<ZhenfaPanel>();
    }

    /// <summary>
    /// Leaves SetMain mode. If a pick was made, it finds the slot whose troop has isMain set and
    /// passes that slot index to FormationMgr.SetMainHero. OnClickCard also calls this with null to
    /// close the mode at once when the introduction hook is registered.
    /// </summary>
    private void OnClickHeroMask(GameObject go)
    {
        PlayClick();
        switch (mOperation)
        {
            case Operation.SetMain:
                if (mMainChanged)
                {
                    foreach (var pair in mDicCardInfoPos)
                    {
                        if (pair.Value.isMain)
                        {
                            Singleton<FormationMgr>.Instance.SetMainHero(pair.Key);
                            break;
                        }
                    }

                    mMainChanged = false;
                }

                break;
        }

        mOperation = Operation.SelectHero;
        m_heromask.SetActive(false);
        txt_herohint.SetActive(false);

        // Hides the skill name labels that updateMainSkillInfo turned on.
        foreach (var card in m_Cards)
        {
            var comp = card.GetComponent<GFormationCard>();
            comp.txt_major_skill_name.SetActive(false);
        }

        m_major_skill.SetActive(false);
    }

    private void OnClickCard(GameObject go)
    {
        if (!go)
        {
            return;
        }

        PlayClick();
        var comp = go.GetComponent<GFormationCard>();
        if (!comp)
        {
            return;
        }

        mSelectCard = comp;

        // usedHeroSet collects every hero in the working lineup, so the selection panel can hide
        // heroes that are already placed.
        var iPosIndex = getPosition(mSelectCard);
        var usedHeroSet = new HashSet<long>();
        foreach (var troop in mSetTroop)
        {
            usedHeroSet.Add(troop.heroId);
        }

        switch (mOperation)
        {
            case Operation.SelectHero:
                Troop troopExist;
                mDicCardInfoPos.TryGetValue(iPosIndex, out troopExist);

                // Slots 3 and 4 are gated by FunctionActivateMgr. When the check fails, the click
                // does nothing further.
                if (iPosIndex == 3 && !Singleton<FunctionActivateMgr>.Instance.CheckThreeHeroLimit(true))
                {
                    return;
                }

                if (iPosIndex == 4 && !Singleton<FunctionActivateMgr>.Instance.CheckFourHeroLimit(true))
                {
                    return;
                }

                // 选择武将界面
                var arg = new HeroSelectArg();
                arg.selectMax = 1;
                arg.includeLocked = true;
                if (troopExist != null)
                {
                    // The slot's own hero is taken out of the filter and marked as selected, so
                    // the player sees it checked and can deselect it. OnSelectedHeroFinished
                    // treats an empty selection as clearing the slot.
                    usedHeroSet.Remove(troopExist.heroId);
                    arg.selectedHeros = new HashSet<long>();
                    arg.selectedHeros.Add(troopExist.heroId);
                }

                // Heroes whose TypeId is at most EXP_CARD_MAX_ID are also filtered out. Example:
                // slot 1 holds hero 7 and slot 2 holds hero 11. Clicking slot 2 filters {7} plus
                // those heroes and preselects 11.
                arg.filterHeros = new HashSet<long>(usedHeroSet);
                foreach (var hero in Singleton<HeroMgr>.Instance.getAllList())
                {
                    if (hero.TypeId <= cfg.Consts.EXP_CARD_MAX_ID)
                    {
                        arg.filterHeros.Add(hero.Id);
                    }
                }

                arg.onSelectFinished = OnSelectedHeroFinished;
                ViewManager.GetInstance().ShowModalView<HeroSelectPanel>(-1, arg);
                break;

            // 设置主将
            case Operation.SetMain:
                // Only the working copy and the badges change here. FormationMgr is updated later
                // by OnClickHeroMask, which checks mMainChanged.
                setMain(iPosIndex);
                mMainChanged = true;
                if (IntroductionEvent.setMainHeroEnd != null)
                {
                    OnClickHeroMask(null);
                    IntroductionEvent.setMainHeroEnd();
                }

                break;
        }
    }

    /// <summary>
    /// Moves the main flag to the troop in iPosIndex. An empty slot is ignored. The loop clears
    /// isMain on every other troop and remembers the slot that held it, so only that card's badge
    /// has to be hidden. Example: main in slot 1, click slot 3: slot 3 becomes main,
    /// iPrevMainPosIndex is 1 and m_Cards[0] loses its badge. Clicking the slot that is already
    /// main leaves iPrevMainPosIndex at -1 and returns after the skill refresh.
    /// </summary>
    private void setMain(int iPosIndex)
    {
        Troop troop;
        mDicCardInfoPos.TryGetValue(iPosIndex, out troop);
        if (troop == null)
        {
            return;
        }

        var iPrevMainPosIndex = -1;
        foreach (var pair in mDicCardInfoPos)
        {
            if (pair.Key == iPosIndex)
            {
                if (!pair.Value.isMain)
                {
                    pair.Value.isMain = true;
                    // mSelectCard is the card OnClickCard just stored, which is the card for
                    // iPosIndex.
                    mSelectCard.m_Main.SetActive(true);
                }
            }
            else
            {
                if (pair.Value.isMain)
                {
                    iPrevMainPosIndex = pair.Key;
                    pair.Value.isMain = false;
                }
            }
        }

        updateMainSkillInfo();

        if (iPrevMainPosIndex == -1)
        {
            return;
        }

        var card = m_Cards[iPrevMainPosIndex - 1].GetComponent<GFormationCard>();
        card.m_Main.SetActive(false);
    }

    /// <summary>
    /// Reads each card's hero id, which fillCard attached through UIContext, and skips empty slots
    /// (stored as -1). Every hero shown on a card must have an entry in mDicCardInfoId, because the
    /// indexer is used without a check. The description area takes the main hero's skill text, or
    /// TXT_NO_MAJOR_SKILL with the hero's name when that hero has no main skill.
    /// </summary>
    private void updateMainSkillInfo()
    {
        m_major_skill.SetActive(true);
        foreach (var card in m_Cards)
        {
            var comp = card.GetComponent<GFormationCard>();
            comp.txt_major_skill_name.SetActive(false);

            var heroId = UIContext.Get<long>(card);
            
            
            if (heroId <= 0)
            {
                continue;
            }

            var hero = Singleton<HeroMgr>.Instance.GetHero(heroId);
            var skillCfg = hero.GetMainSkill();
            if (skillCfg == null)
            {
                if (mDicCardInfoId[heroId].isMain)
                {
                    View.SetLabelText(txt_major_skill_desc, Utils.GetString(TXT_NO_MAJOR_SKILL, hero.Name));
                } 
            }
            else
            {
                comp.txt_major_skill_name.SetActive(true);
                View.SetLabelText(comp.txt_major_skill_name, skillCfg.name);
                if (mDicCardInfoId[heroId].isMain)
                {
                    View.SetLabelText(txt_major_skill_desc, skillCfg.desc);
                }
            }
        }
    }

    /// <summary>
    /// Callback from HeroSelectPanel. The slot comes from mSelectCard, so it must still point to
    /// the card that opened the selection.
    /// </summary>
    private void OnSelectedHeroFinished()
    {
        var iPosIndex = getPosition(mSelectCard);
        var arrSelectedHero = HeroSelectPanel.GetAndResetSelected();
        // 如果没有选中武将，则把该格子设置为空
        if (arrSelectedHero.Count == 0)
        {
            // Clearing the only occupied slot is refused, so the lineup never drops to zero heroes
            // through this path.
            if (mDicCardInfoPos.ContainsKey(iPosIndex) && mDicCardInfoPos.Count == 1)
            {
                AlertBox.Show(AT_LEAST_ONE_HERO);
                return;
            }

            // FormationMgr is told to clear the slot only if the working lineup actually had a
            // troop there.
            foreach (var troop in mSetTroop)
            {
                if (troop.position == iPosIndex)
                {
                    Singleton<FormationMgr>.Instance.SetHero(iPosIndex, 0);
                    break;
                }
            }

            removeCard(iPosIndex, true);
            fillCard(iPosIndex, -1);
            SetZhanliLabel();
            return;
        }

        var heroId = arrSelectedHero[0].Id;

        // 检查武将选取是否合法
        if (!isValid(heroId, iPosIndex))
        {
            return;
        }

        HeroEvent.selectedHeroIds = null;
        Troop troopExist;
        mDicCardInfoPos.TryGetValue(iPosIndex, out troopExist);

        int iExistPosIndex;
        // The chosen hero already sits in another slot. Its old slot is emptied, both locally and
        // in FormationMgr, and the hero is drawn here. removeCard with false keeps its
        // mDicCardInfoId entry, so fillCard reuses its Troop with isMain intact.
        if (isExist(heroId, out iExistPosIndex) && iExistPosIndex != iPosIndex)
        {
            // 交换
            removeCard(iExistPosIndex, false);
            fillCard(iExistPosIndex, -1);
            removeCard(iPosIndex, true);
            fillCard(iPosIndex, heroId);
            Singleton<FormationMgr>.Instance.SetHero(iExistPosIndex, 0);
        }

        // troopExist was read before the move above. If the slot held a different hero, that hero
        // is dropped and a fresh Troop is built for the chosen one; its isMain stays at the
        // default. Picking the hero already in the slot leaves everything unchanged.
        if (troopExist != null)
        {
            if (troopExist.heroId != heroId)
            {
                removeCard(iPosIndex, true);
                var hero = Singleton<HeroMgr>.Instance.GetHero(heroId);
                var troop = new Troop();
                troop.position = iPosIndex;
                troop.heroId = heroId;
                troop.heroTypeId = hero.TypeId;
                troop.position = iPosIndex;
                mDicCardInfoId[troop.heroId] = troop;
                mDicCardInfoPos[troop.position] = troop;
                mSetTroop.Add(troop);
                fillCard(iPosIndex, heroId);
                Singleton<FormationMgr>.Instance.SetHero(iPosIndex, heroId);
            }
        }
        else
        {
            // Empty slot: fillCard creates the Troop and indexes it, and FormationMgr is updated
            // to match.
            fillCard(iPosIndex, heroId);
            Singleton<FormationMgr>.Instance.SetHero(iPosIndex, heroId);
        }

        SetZhanliLabel();
    }

    /// <summary>
    /// Linear scan of occupied slots. position stays 0 when the hero is not placed.
    /// </summary>
    private bool isExist(long heroId, out int position)
    {
        position = 0;
        foreach (var pair in mDicCardInfoPos)
        {
            var troop = pair.Value;
            if (troop.heroId == heroId)
            {
                position = pair.Key;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the card's 1-based slot index, or 0 when the component is not one of m_Cards.
    /// </summary>
    private int getPosition(GFormationCard card)
    {
        for (var i = 0; i < m_Cards.Length; i++)
        {
            if (card == m_Cards[i].GetComponent<GFormationCard>())
            {
                return i + 1;
            }
        }

        return 0;
    }

    //填充无将点位
    private void fillCard(int position, long heroId)
    {
        // The hero id is attached to the card's GameObject. updateMainSkillInfo, OnMainHeroChanged
        // and the drag handlers read it back with UIContext.Get.
        var go = m_Cards[position - 1];
        var card = go.GetComponent<GFormationCard>();
        UIContext.Attach(go, heroId);
        card.m_Main.SetActive(false);

        // An id of 0 or less marks the slot as empty. The slot shows its hint, drops its stars and
        // skill label, and loses its mDicCardInfoPos entry.
        if (heroId <= 0)
        {
            card.m_Hint.SetActive(true);
            // Calls Reset on the alpha animation of every hint that is currently active, including
            // the one just turned on.
            syncHint();
            card.m_Data.SetActive(false);
            card.txt_major_skill_name.SetActive(false);
            for (var i = 0; i < card.m_stars.Length; i++)
            {
                card.m_stars[i].SetActive(false);
            }

            mDicCardInfoPos.Remove(position);
        }
        else
        {
            //设置武将信息
            var hero = Singleton<HeroMgr>.Instance.GetHero(heroId);
            var heroCfg = cfg.HeroCfg.Get(hero.TypeId);
            var heroModelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);
            for (var i = 0; i < card.m_stars.Length; i++)
            {
                // Stars with index up to quality are lit. For example, quality 2 lights stars 0, 1
                // and 2.
                card.m_stars[i].SetActive(i <= heroCfg.quality);
            }

            View.SetLabelText(card.txt_name, hero.Name);

            View.SetImagePath(card.m_Card, heroModelCfg.card);
            View.SetImagePath(card.m_Card_base, heroModelCfg.background);
            var bingzhongCfg = cfg.BingZhongCfg.Get(heroCfg.bingZhongCfgId);
            View.SetUISpriteName(card.m_Bingzhong, bingzhongCfg.iconAtlas, bingzhongCfg.iconSprite);
            View.SetUISpriteName(card.m_frame, HeroMgr.GetCardFrameName(heroCfg.quality));

            card.m_Data.SetActive(true);
            card.m_Hint.SetActive(false);

            View.SetLabelText(card.txt_level, hero.Level.ToString());
            card.txt_major_skill_name.SetActive(false);
            //主将               

            Troop troop;
            mDicCardInfoId.TryGetValue(heroId, out troop);
            // A hero already known by id keeps its Troop. Its position is rewritten to this slot
            // and it is re-indexed, which is how moves and swaps carry isMain along.
            if (troop != null)
            {
                //这里存在一种可能, 就是未知原因引起的troop数据混乱, 这种情况目前看来只有应用重开才可以解决, 因此尝试获取当前位置并设置position
                troop.position = position;
                card.m_Main.SetActive(troop.isMain);
                mDicCardInfoPos[troop.position] = troop;
                mSetTroop.Add(troop);
            }
            else
            {
                // New Troop: main only when this slot matches mCurMainPosIndex, which
                // OnMainHeroChanged last set.
                troop = new Troop();
                troop.position = position;
                troop.heroId = heroId;
                troop.heroTypeId = hero.TypeId;
                troop.isMain = mCurMainPosIndex == getPosition(card);
                card.m_Main.SetActive(troop.isMain);
                troop.position = getPosition(card);
                mDicCardInfoId[troop.heroId] = troop;
                mDicCardInfoPos[troop.position] = troop;
                mSetTroop.Add(troop);
            }
        }

        // m_locks[0] belongs to slot 3, so a lock is found with position - 3. Example with heroNum
        // 3: slot 4 shows its lock; slot 3 hides its lock unless IsHeroNumIncreased is set, in
        // which case the lock stays for heroNumIncreased to animate; slots 1 and 2 have no lock. A
        // slot above heroNum must be 3 or higher, or the index goes negative.
        var formationHeroNum = Singleton<FormationMgr>.Instance.GetFormation().heroNum;
        if (position > formationHeroNum)
        {
            //position = 3, formationHeroNum = 2;
            card.m_Hint.SetActive(false);
            var gheropos = m_locks[position - 3].GetComponent<GHeroPosUnlock>();
            gheropos.m_lock.SetActive(true);
            gheropos.m_unlocke_effect.SetActive(false);
        }
        else if (position == formationHeroNum)
        {
            //position = 3, formationHeroNum = 3;
            if (Singleton<FormationMgr>.Instance.IsHeroNumIncreased)
            {
                card.m_Hint.SetActive(false);
                var gheropos = m_locks[position - 3].GetComponent<GHeroPosUnlock>();
                gheropos.m_lock.SetActive(true);
                gheropos.m_unlocke_effect.SetActive(false);
            }
            else
            {
                if (position - 3 >= 0)
                    m_locks[position - 3].SetActive(false);
            }
        }
        else
        {
            //position = 2, formationHeroNum = 3;
            if (position - 3 >= 0)
                m_locks[position - 3].SetActive(false);
        }
    }

    /// <summary>
    /// Called whenever a slot turns empty.
    /// </summary>
    private void syncHint()
    {
        foreach (var card in m_Cards)
        {
            var comp = card.GetComponent<GFormationCard>();
            if (!comp)
            {
                continue;
            }

            if (comp.m_Hint.activeSelf)
            {
                comp.m_Hint.GetComponent<UIAlphaAnimation>().Reset();
            }
        }
    }

    //往已上阵阵容中移除武将
    private void removeCard(int iPosIndex, bool bRemoveDicCardInfoId)
    {
        Troop troop;
        mDicCardInfoPos.TryGetValue(iPosIndex, out troop);
        if (troop == null)
        {
            return;
        }

        if (bRemoveDicCardInfoId)
        {
            mDicCardInfoId.Remove(troop.heroId);
        }

        mDicCardInfoPos.Remove(iPosIndex);
        foreach (var troopLoop in mSetTroop)
        {
            if (troopLoop.heroId == troop.heroId)
            {
                // The break matters. Removing from mSetTroop while enumerating it would throw on
                // the next step of the foreach.
                mSetTroop.Remove(troopLoop);
                break;
            }
        }
    }

    //检查武将选取是否合法
    private bool isValid(long heroId, int iPosIndex)
    {
        var hero = Singleton<HeroMgr>.Instance.GetHero(heroId);
        foreach (var pair in mDicCardInfoPos)
        {
            var troop = pair.Value;
            if (iPosIndex == pair.Key)
            {
                //点击拖动头像框时，进行排序操作的情况
                if (heroId == troop.heroId && mDicCardInfoPos.Count == 1)
                {
                    AlertBox.Show(AT_LEAST_ONE_HERO);
                    return false;
                }

                continue;
            }

            if (troop.heroId == heroId)
            {
                return true;
            }

            if (troop.heroTypeId == hero.TypeId)
            {
                AlertBox.Show(HAVE_SAME_HERO);
                return false;
            }
        }

        return true;
    }

    //设置武将战斗力
    private void SetZhanliLabel()
    {
        // Each hero's Zhanli is read while its extra effects are computed against the whole
        // lineup's type and hero ids. The effects are then reset with nulls so the shared HeroInfo
        // object does not keep this lineup's bonus.
        var heroIds = new HashSet<long>();
        var typeIds = new HashSet<int>();
        foreach (var troop in mSetTroop)
        {
            typeIds.Add(troop.heroTypeId);
            heroIds.Add(troop.heroId);
        }

        var iTotalZhanli = 0;

        //在计算时，都需要加上羁绊战力
        foreach (var troop in mSetTroop)
        {
            var hero = Singleton<HeroMgr>.Instance.GetHero(troop.heroId);
            hero.UpdateAllExtraEffects(typeIds, heroIds);
            iTotalZhanli += hero.Zhanli;
            hero.UpdateAllExtraEffects(null, null);
        }

        // The figure is compared with the last value shown. Example: last 1000, new 1250: the
        // label counts up from 1000 to 1250 and a tip shows +250. The new total is stored either
        // way, so the next call compares against it.
        var iCurZhanli = Singleton<FormationMgr>.Instance.LastShowedZhanli;
        if (iTotalZhanli != iCurZhanli)
        {
            StartCoroutine(Utils.NumberChange(iCurZhanli, iTotalZhanli, 12, txt_zhanli, 0.05f));
            Utils.ShowPropChangeTip(new PropChangeContext() { zhanli = iTotalZhanli - iCurZhanli});
            iCurZhanli = iTotalZhanli;
        }
        else
        {
            iCurZhanli = iTotalZhanli;
            View.SetLabelText(txt_zhanli, iCurZhanli.ToString());
        }
        
        Singleton<FormationMgr>.Instance.UpdateLastShowedZhanli(iCurZhanli);
    }

    /// <summary>
    /// Sorts by descending Zhanli. Example: x = 500 and y = 800 gives 300, so x is placed after y.
    /// </summary>
    private sealed class HeroZhanliDecreaseCmp : IComparer<HeroInfo>
    {
        public int Compare(HeroInfo x, HeroInfo y)
        {
            return y.Zhanli - x.Zhanli;
        }
    }

    //点击一键布阵
    private void OnClickAutoFormation(GameObject go)
    {
        if (FunctionActivateEvent.OnAutoFormation != null)
        {
            FunctionActivateEvent.OnAutoFormation();
        }
        PlayClick();
        // Sorts all heroes by Zhanli, then keeps the first hero of each TypeId that can be
        // improved and is not below EXP_CARD_MAX_ID. Because the list is sorted, the kept hero of
        // each type is the strongest one the sort placed first.
        var allHeroList = Singleton<HeroMgr>.Instance.getAllList();
        //按战力排序
        allHeroList.Sort(new HeroZhanliDecreaseCmp());
        //去重
        var resultHeroList = new List<HeroInfo>();
        //武将类型过滤
        var heroTypeIdFilter = new HashSet<int>();   
        foreach (var hero in allHeroList)
        {
            var heroCfg = cfg.HeroCfg.Get(hero.TypeId);

            //是否可以养成
            if (!heroCfg.canImprove)
            {
                continue;
            }

            //过滤掉经验卡
            if (hero.TypeId < cfg.Consts.EXP_CARD_MAX_ID)
            {
                continue;
            }

            //过滤掉重复武将
            if (heroTypeIdFilter.Contains(hero.TypeId))
            {
                continue;
            }

            heroTypeIdFilter.Add(hero.TypeId);
            resultHeroList.Add(hero);
        }
        //在阵位战力最大
        var formationList = new List<HeroInfo>();
        //有用的，除去已经在阵位上的武将
        var validFormationList = new List<HeroInfo>(); 
        var heroCountInFormation = 0; 
        // formationList takes the top heroNum heroes. validFormationList keeps those of them that
        // are not in the working lineup yet. When that list is empty, the lineup already holds the
        // best picks and only an alert is shown.
        foreach (var hero in resultHeroList)
        {
            if (heroCountInFormation < Singleton<FormationMgr>.Instance.GetFormation().heroNum)
            {
                formationList.Add(hero);
                if(!isInFormation(hero.Id))
                {
                    validFormationList.Add(hero);
                }
            }
            else
            {
                break;
            }

            ++heroCountInFormation;
        }

        if (validFormationList.Count == 0)
        {
            AlertBox.Show(TXT_ALREADY_MAX_ZHANLI);
            if (IntroductionEvent.changeFormEnd != null)
            {
                IntroductionEvent.changeFormEnd();
            }
            return;
        }
        

        //阵位外的已用武将
        var resultSetTroop = new HashSet<Troop>();
        // resultSetTroop collects the current troops that are not among the top heroes, which are
        // the ones to replace.
        foreach (var troop in mSetTroop)
        {
            var bIsInFormationMaxZhanli = false;
            foreach (var hero in formationList)
            {
                if (troop.heroId == hero.Id)
                {
                    bIsInFormationMaxZhanli = true;
                    break;
                }
            }
            if (!bIsInFormationMaxZhanli)
            {
                resultSetTroop.Add(troop);
            }
        }
        var iLoopSize = 0;

        //没有修改过阵容的做特殊处理
        if (resultSetTroop.Count == mSetTroop.Count)
        {
            iLoopSize = 0;
            for (var i = 0; i < m_Cards.Length; i++)
            {
                var iIndex = i + 1;
                if (mDicCardInfoPos.ContainsKey(iIndex))
                {
                    var troopExist = mDicCardInfoPos[iIndex];
                    mDicCardInfoId.Remove(troopExist.heroId);
                    //修改原有阵容的武将

                    var heroInFormation = formationList[iLoopSize];
                    troopExist.heroId = heroInFormation.Id;
                    troopExist.heroTypeId = heroInFormation.TypeId;
                    troopExist.level = heroInFormation.Level;
                    mDicCardInfoId[troopExist.heroId] = troopExist;
                    Singleton<FormationMgr>.Instance.SetHero(iIndex, heroInFormation.Id);
                    ++iLoopSize;
                }
            }

            //可能存在原阵容默认武将*N的情况, 因此需额外处理
            if (iLoopSize < formationList.Count)
            {
                for (var i = 0; i < m_Cards.Length; i++)
                {
                    if (!mDicCardInfoPos.ContainsKey(i + 1) && iLoopSize < formationList.Count)
                    {
                        var hero = formationList[iLoopSize];
                        var troop = new Troop();
                        troop.heroId = hero.Id;
                        troop.heroTypeId = hero.TypeId;
                        troop.position = i + 1;
                        troop.level = hero.Level;
                        mSetTroop.Add(troop);
                        mDicCardInfoId[hero.Id] = troop;
                        mDicCardInfoPos[i + 1] = troop;
                        Singleton<FormationMgr>.Instance.SetHero(i + 1, hero.Id);
                        ++iLoopSize;
                    }
                }
            }
        }
        else
        {
            // Mixed case: the unwanted troops are dropped from mSetTroop, mDicCardInfoId and
            // FormationMgr here, and from mDicCardInfoPos in the next loop, because removing keys
            // from the dictionary being enumerated would throw.
            foreach (var pair in mDicCardInfoPos)
            {
                var troop = pair.Value;
                if (resultSetTroop.Contains(troop))
                {
                    mSetTroop.Remove(troop);
                    mDicCardInfoId.Remove(troop.heroId);
                    Singleton<FormationMgr>.Instance.SetHero(troop.position, 0);
                }
            }

            foreach (var troop in resultSetTroop)
            {
                mDicCardInfoPos.Remove(troop.position);
            }

            iLoopSize = 0;
            // Empty slots are filled in order with the new top heroes. Example: heroNum 3, top
            // [A,B,C], lineup 1:A and 2:D: D is removed, then slot 2 gets B and slot 3 gets C.
            for (var i = 0; i < m_Cards.Length; i++)
            {
                if (!mDicCardInfoPos.ContainsKey(i + 1) && iLoopSize < validFormationList.Count)
                {
                    var hero = validFormationList[iLoopSize];
                    var troop = new Troop();
                    troop.heroId = hero.Id;
                    troop.heroTypeId = hero.TypeId;
                    troop.position = i + 1;
                    troop.level = hero.Level;
                    mSetTroop.Add(troop);
                    mDicCardInfoId[hero.Id] = troop;
                    mDicCardInfoPos[i + 1] = troop;
                    Singleton<FormationMgr>.Instance.SetHero(i + 1, hero.Id);
                    ++iLoopSize;
                }
            }
        }


        //刷新各个阵位的武将显示
        for (var i = 0; i < m_Cards.Length; i++)
        {
            var heroId = -1L;
            Troop troop;
            mDicCardInfoPos.TryGetValue(i + 1, out troop);
            if (troop != null)
            {
                heroId = troop.heroId;
            }

            fillCard(i + 1, heroId);
        }

        // 更新战力
        SetZhanliLabel();

        if (IntroductionEvent.changeFormEnd != null)
        {
            IntroductionEvent.changeFormEnd();
        }
    }

    private IEnumerator ShowMainPanel()
    {
        yield return new WaitForSeconds(0.8f);
        Hide();
        yield return 0;
    }

    /// <summary>
    /// Linear scan of the working lineup by hero id.
    /// </summary>
    private bool isInFormation(long heroId)
    {
        if (mSetTroop.Count == 0)
        {
            return false;
        }
        foreach (var troop in mSetTroop)
        {
            if (troop.heroId == heroId)
            {
                return true;
            }
        }
        return false;
    }

    private void PlayClick()
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
    }

    /// <summary>
    /// m_lock_mask is shown while the animation runs and hidden again at the end. m_locks[num - 3]
    /// is the lock of slot num, which is the newly unlocked one. Tweens run on that lock, the tween
    /// component is destroyed before the lock is hidden, and the slot's hint is then shown.
    /// </summary>
    private IEnumerator heroNumIncreased()
    {
        m_lock_mask.SetActive(true);
        var num = Singleton<FormationMgr>.Instance.GetFormation().heroNum;
        var gheropos = m_locks[num - 3].GetComponent<GHeroPosUnlock>();
        gheropos.m_unlocke_effect.SetActive(true);
        yield return new WaitForSeconds(1f);

        TweenAlphaEx.Begin(gheropos.m_lock, 0.5f, 1f, 0f);
        yield return new WaitForSeconds(1f);
        TweenAlphaEx.Begin(gheropos.m_lock, 0f, 1f, 1f);
        UnityEngine.Object.DestroyImmediate(gheropos.m_lock.GetComponent<TweenAlphaEx>());

        gheropos.m_lock.SetActive(false);
        gheropos.m_unlocke_effect.SetActive(false);
        var card = m_Cards[num - 1].GetComponent<GFormationCard>();
        card.m_Hint.SetActive(true);
        m_lock_mask.SetActive(false);
    }

    private void OnClickCloseJiban(GameObject go)
    {
        PlayClick();
        m_relationship.SetActive(false);
    }

    /// <summary>
    /// Both maps are keyed by hero id and filled by getJiban. mDicJiban holds each hero's sorted
    /// Jiban config ids, and mDicJibanActivated holds the ids HeroMgr reports as activated.
    /// </summary>
    private readonly Dictionary<long, HashSet<int>> mDicJibanActivated = new Dictionary<long, HashSet<int>>();

    private readonly Dictionary<long, List<int>> mDicJiban = new Dictionary<long, List<int>>();

    //显示羁绊界面
    private void OnClickJiban(GameObject go)
    {
        PlayClick();

        // getJiban reads FormationMgr's formation, not the working copy. The panel opens only if
        // at least one hero has any Jiban entry.
        getJiban();
        var iJibanCount = 0;
        foreach (var arrJibanByHeroTypeId in mDicJiban.Values)
        {
            iJibanCount += arrJibanByHeroTypeId.Count;
        }

        if (iJibanCount == 0)
        {
            AlertBox.Show(TXT_NO_JIBAN_ACTIVATED);
            return;
        }
        m_relationship.SetActive(true);

        fillJiban();
    }

    //得到（1）羁绊（2）激活了的羁绊
    private void getJiban()
    {
        mDicJibanActivated.Clear();
        mDicJiban.Clear();
        foreach (var troop in Singleton<FormationMgr>.Instance.GetFormation().troops)
        {
            // A hero only gets a mDicJiban entry when GetLianXie returns a list for its type. The
            // copy is sorted ascending so fillJiban lists the rows in id order.
            var arrJibanByHeroType = Singleton<HeroMgr>.Instance.GetLianXie(troop.heroTypeId);
            if (arrJibanByHeroType != null)
            {
                mDicJiban[troop.heroId] = new List<int>(arrJibanByHeroType);
                mDicJiban[troop.heroId].Sort();
            }

            var activatedJibans = Singleton<HeroMgr>.Instance.GetLianXie(troop.heroId, null, null);
            if (activatedJibans != null)
            {
                mDicJibanActivated[troop.heroId] = activatedJibans;
            }
        }
    }

    /// <summary>
    /// Rebuilds the scroll panel as one cell. A hidden template block is cloned once per formation
    /// hero that has Jiban entries, in formation order, and one row is cloned per Jiban inside each
    /// block.
    /// </summary>
    private void fillJiban()
    {
        /*
         * 注意,通用列表看上去更适合用来做羁绊显示,之前脚本的问题在于自身的排序方式与羁绊需求不符
         */
        
        //clear中可能会自动调用一个RePosition
        var item = scp_relationship.GetComponent<UIScrollPanel>();
        item.Clear();
        item.ClearCache();

        //first
        var firstHeroCell = item.MakeCell();
        var gActivatedJibanCell = firstHeroCell.GetComponent<GActivatedJibanCell>();
        item.AddLast(firstHeroCell);
        item.ReRange();
        gActivatedJibanCell.m_hero_jiban.gameObject.SetActive(false);

        var iNextPosY = 0;

        //按阵法中的顺序排序去添加res
        foreach (var troop in Singleton<FormationMgr>.Instance.GetFormation().troops)
        {
            if (!mDicJiban.ContainsKey(troop.heroId))
            {
                continue;
            }

            var go = Instantiate(gActivatedJibanCell.m_hero_jiban.gameObject) as GameObject;
            go.transform.parent = gActivatedJibanCell.m_hero_jiban.gameObject.transform.parent;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(0, iNextPosY);
            go.name = gActivatedJibanCell.m_hero_jiban.gameObject.name;
            go.SetActive(true);

            var gHeroActivatedJiban = go.GetComponent<GHeroActivatedJiban>();
            var hero = Singleton<HeroMgr>.Instance.GetHero(troop.heroId);
            var heroCfg = cfg.HeroCfg.Get(hero.TypeId);
            var heroModelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);
            View.SetUISpriteName(gHeroActivatedJiban.m_head, heroModelCfg.headAtlas, heroModelCfg.headSprite);
            View.SetUISpriteName(gHeroActivatedJiban.m_head_frame, HeroMgr.GetHeadFrameName(heroCfg.quality));
            View.SetLabelText(gHeroActivatedJiban.txt_hero_name, hero.Name);


            var jibanList = mDicJiban[troop.heroId];
            // Each hero block is jibanList.Count*60 + 30 tall and its background is 10 less.
            // Example: 3 entries give a 210-unit step and a 200-unit background. iNextPosY builds
            // up the total as a negative offset.
            iNextPosY -= jibanList.Count*60 + 30;
            gHeroActivatedJiban.m_jiban_bg.GetComponent<UISprite>().height = jibanList.Count*60 + 30 - 10;
            gHeroActivatedJiban.m_jiban.gameObject.SetActive(false);


            //添加英雄的羁绊
            var jibanPosY = 0;
            foreach (var jibanCfgId in jibanList)
            {
                var gjiban = Instantiate(gHeroActivatedJiban.m_jiban.gameObject) as GameObject;
                gjiban.transform.parent = gHeroActivatedJiban.m_jiban.gameObject.transform.parent;
                gjiban.transform.localScale = Vector3.one;
                gjiban.name = gHeroActivatedJiban.m_jiban.gameObject.name;
                gjiban.SetActive(true);
                gjiban.transform.localPosition = new Vector3(0, jibanPosY);
                jibanPosY -= 60;

                var gJibanInfo = gjiban.GetComponent<GJibanInfo>();
                var jibanCfg = cfg.HeroLianXieCfg.Get(jibanCfgId);
                View.SetLabelText(gJibanInfo.txt_jiban_name, jibanCfg.name);


                // A hero with no activated entry shows all its rows as inactive. Activated rows
                // get the brighter colour and a shadow, plus a marker for whether IsActiveForever
                // holds.
                var bActivated = false;
                if (mDicJibanActivated.ContainsKey(troop.heroId))
                {
                    bActivated = mDicJibanActivated[troop.heroId].Contains(jibanCfgId);
                }

                View.SetLabelText(gJibanInfo.txt_jiban_desc,
                    jibanCfg.desc + "\r\n" + jibanCfg.effect,
                    bActivated
                        ? new Color(0.992f, 0.62f, 0.165f)
                        : new Color(0.714f, 0.62f, 0.467f),
                    bActivated ? UILabel.Effect.Shadow : UILabel.Effect.None);

                if (bActivated)
                {
                    var bFormationForever = Singleton<HeroMgr>.Instance.IsActiveForever(troop.heroId, jibanCfgId);
                    gJibanInfo.m_activated_forever.SetActive(bFormationForever);
                    gJibanInfo.m_activated_formation.SetActive(!bFormationForever);
                }
                else
                {
                    gJibanInfo.m_activated_forever.SetActive(false);
                    gJibanInfo.m_activated_formation.SetActive(false);
                }
            }
        }

        /*
         * [start]调整碰撞盒大小
         */

        var size = gActivatedJibanCell.gameObject.GetComponent<BoxCollider>().size;
        var center = gActivatedJibanCell.gameObject.GetComponent<BoxCollider>().center;

        // Sizes the cell's collider to the stacked content so it can be scrolled. Example: blocks
        // with 3 and 2 entries end at iNextPosY = -360, giving size.y 360 and center.y (160 - 360)
        // * 0.5 = -100.
        center.y = (160 + iNextPosY)*0.5f;
        size.y = -iNextPosY;
        gActivatedJibanCell.gameObject.GetComponent<BoxCollider>().size = size;
        gActivatedJibanCell.gameObject.GetComponent<BoxCollider>().center = center;

        /*
         * [end]
         */
    }

    /// <summary>
    /// Turns on the badge of the card whose attached id equals mainHeroId, syncs isMain on every
    /// known Troop, and records that card's slot in mCurMainPosIndex. If no card matches,
    /// mCurMainPosIndex keeps its previous value.
    /// </summary>
    private void OnMainHeroChanged(long mainHeroId)
    {
        var index = 0;
        foreach (var card in m_Cards)
        {
            var comp = card.GetComponent<GFormationCard>();
            var id = UIContext.Get<long>(card);
            var bIsMainHero = id == mainHeroId;
            comp.m_Main.SetActive(bIsMainHero);
            if (mDicCardInfoId.ContainsKey(id))
            {
                mDicCardInfoId[id].isMain = bIsMainHero;
            }

            if (bIsMainHero)
            {
                mCurMainPosIndex = index + 1;
            }

            index++;
        }
    }

    /// <summary>
    /// Moves only the card's m_Data child. The pointer delta is scaled by the UI root's pixel
    /// adjustment and divided by the card's scale, so the image follows the pointer. Drag is
    /// ignored outside SelectHero mode, for slots above GetFormationMaxHeroNum, and for cards whose
    /// attached id is 0.
    /// </summary>
    private void OnDragCard(GameObject go, Vector2 delta)
    {
        if (mOperation != Operation.SelectHero)
        {
            return;
        }

        var comp = go.GetComponent<GFormationCard>();
        if (getPosition(comp) > Singleton<FormationMgr>.Instance.GetFormationMaxHeroNum())
        {
            return;
        }

        var heroId = UIContext.Get<long>(comp.gameObject);
        if (heroId == 0)
        {
            return;
        }

        Vector3 tmpDelta = delta;
        tmpDelta *= ViewManager.GetInstance().uiRoot.pixelSizeAdjustment;
        comp.m_Data.transform.localPosition += tmpDelta/comp.gameObject.transform.localScale.x;
    }

    private void OnPressCard(GameObject go, bool isPress)
    {
        if (mOperation != Operation.SelectHero)
        {
            return;
        }

        var comp = go.GetComponent<GFormationCard>();
        if (getPosition(comp) > Singleton<FormationMgr>.Instance.GetFormationMaxHeroNum())
        {
            return;
        }

        var heroId = UIContext.Get<long>(comp.gameObject);
        if (heroId == 0)
        {
            return;
        }

        // While pressed, the data layer gets a higher depth so it draws above other cards. On
        // release it snaps back to the card's origin, whether or not a drop happened.
        var depthAdjust = comp.m_Data.GetComponent<UIDepthAdjust>();
        if (isPress)
        {
            depthAdjust.SetDepthAdjust(10);
        }
        else
        {
            depthAdjust.SetDepthAdjust(0);
            comp.m_Data.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// goDrop is the target card and goDrag the dragged one. Both fillCard calls reuse the heroes'
    /// Troops through mDicCardInfoId, rewriting their positions. Example: A in slot 1 dropped on B
    /// in slot 2 gives Pos[2]=A and Pos[1]=B with isMain kept. A target that holds -1 leaves the
    /// source slot empty.
    /// </summary>
    private void OnDropCard(GameObject goDrop, GameObject goDrag)
    {
        if (mOperation != Operation.SelectHero)
        {
            return;
        }

        var comp = goDrag.GetComponent<GFormationCard>();
        if (comp == null)
        {
            return;
        }

        if (getPosition(comp) > Singleton<FormationMgr>.Instance.GetFormationMaxHeroNum())
        {
            return;
        }

        var heroId = UIContext.Get<long>(comp.gameObject);
        if (heroId == 0)
        {
            return;
        }

        var iDragPosIndex = getPosition(comp);
        var compDrop = goDrop.GetComponent<GFormationCard>();
        if (getPosition(compDrop) > Singleton<FormationMgr>.Instance.GetFormationMaxHeroNum())
        {
            return;
        }

        var dropId = UIContext.Get<long>(compDrop.gameObject);

        var iDropPosIndex = getPosition(compDrop);
        fillCard(iDropPosIndex, heroId);
        fillCard(iDragPosIndex, dropId);
        Singleton<FormationMgr>.Instance.SwapPosition(iDragPosIndex, iDropPosIndex);
    }

    /// <summary>
    /// Caches every child reference that the handlers use, found by path under this transform, and
    /// registers the panel with ViewManager. The card and lock arrays come from UIGameObjectList
    /// components, so their order sets the slot numbering.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        this.btn_auto_formation = base.transform.Find("info/btn_auto_formation").gameObject;
        this.txt_zhanli = base.transform.Find("info/total_force/txt_zhanli").gameObject;
        this.txt_cur_form_name = base.transform.Find("info/txt_cur_form_name").gameObject;
        this.m_Cards = base.transform.Find("m_Cards").gameObject.GetComponent<UIGameObjectList>().objects;
        this.m_CardsObj = base.transform.Find("m_Cards").gameObject;
        this.grp_wujiangwei_2 =
            View.AddComponentIfNotExist<GFormationCard>(
                base.transform.Find("m_Cards/grp_wujiangwei_2").gameObject);
        this.grp_wujiangwei_3 =
            View.AddComponentIfNotExist<GFormationCard>(
                base.transform.Find("m_Cards/grp_wujiangwei_3").gameObject);
        this.grp_wujiangwei_4 =
            View.AddComponentIfNotExist<GFormationCard>(
                base.transform.Find("m_Cards/grp_wujiangwei_4").gameObject);
        this.m_locks = base.transform.Find("m_Cards/m_locks").gameObject.GetComponent<UIGameObjectList>().objects;
        this.m_locksObj = base.transform.Find("m_Cards/m_locks").gameObject;
        this.m_lock_mask = base.transform.Find("m_Cards/m_locks/m_lock_mask").gameObject;
        this.grp_lock2 =
            View.AddComponentIfNotExist<GHeroPosUnlock>(
                base.transform.Find("m_Cards/m_locks/grp_lock2").gameObject);
        this.grp_lock1 =
            View.AddComponentIfNotExist<GHeroPosUnlock>(
                base.transform.Find("m_Cards/m_locks/grp_lock1").gameObject);
        this.grp_wujiangwei_1 =
            View.AddComponentIfNotExist<GFormationCard>(
                base.transform.Find("m_Cards/grp_wujiangwei_1").gameObject);
        this.btn_back_main_hero = base.transform.Find("m_Cards/pre/btn_back_main_hero").gameObject;
        this.btn_main = base.transform.Find("anniuqu/btn_main").gameObject;
        this.btn_formation = base.transform.Find("anniuqu/btn_formation").gameObject;
        this.btn_relationship = base.transform.Find("anniuqu/btn_relationship").gameObject;
        this.m_heromask = base.transform.Find("m_heromask").gameObject;
        this.m_relationship = base.transform.Find("m_relationship").gameObject;
        this.btn_close_jiban = base.transform.Find("m_relationship/btn_close_jiban").gameObject;
        this.scp_relationship = base.transform.Find("m_relationship/scp_relationship").gameObject;
        this.m_cell =
            View.AddComponentIfNotExist<GActivatedJibanCell>(
                base.transform.Find("m_relationship/scp_relationship/panel/m_cell").gameObject);
        this.btn_back = base.transform.Find("pre/btn_back").gameObject;
        this.txt_herohint = base.transform.Find("txt_herohint").gameObject;
        this.m_major_skill = base.transform.Find("m_major_skill").gameObject;
        this.txt_major_skill_desc = base.transform.Find("m_major_skill/txt_major_skill_desc").gameObject;
        ViewManager.GetInstance().addView(this);
    }
}
