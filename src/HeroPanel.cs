/*
 * Runs a Unity/NGUI hero management screen with three parts: a scrolling strip of the player's
 * heroes, a card for the selected hero held in mHero, and six function tabs (property, skill,
 * equip, jiban, evolve, xiulian), each of which fills its own content area. onShow sorts the
 * heroes, keeps or picks mHero, subscribes to hero, equipment, role and server reply events, and
 * builds the tab strip; onHide removes those subscriptions. Click handlers check conditions
 * locally, then open child or modal views or send a request through OnlineMgr. The matching server
 * replies run short coroutines that block input, redraw the affected area and restore input, and
 * UpdateFunctionHint recomputes the tab hints.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using cfg;
using Net;
using hero.msg;
using battlelogic;

/// <summary>
/// Every widget field below is looked up by a fixed child path in Awake. If a child in the prefab
/// is renamed or moved, transform.Find returns null and the .gameObject access in Awake fails, so
/// the paths and the prefab hierarchy must change together.
/// </summary>
public class HeroPanel : View {
    /// <summary>
    /// These tab indices are stored in funcIndex. The same index is attached through UIContext to
    /// both buttons of each tab's On/Off pair, which is how FlipFunc recognises a pair. They are
    /// also the case labels FillFuctionArea switches on to open a tab.
    /// </summary>
    private const int PROPERTY_INDEX = 0;
    private const int SKILL_INDEX = 1;
    private const int EQUIP_INDEX = 2;
    private const int JIBAN_INDEX = 3;
    private const int EVOLVE_INDEX = 4;
    private const int XIULIAN_INDEX = 5;

    /// <summary>
    /// These slot indices serve three roles at once: they are compared with EquipmentCfg.type, used
    /// as positions in the four-entry array built by FillEquip, and attached to each slot's base in
    /// onInit. So the configured type numbers must match the order of the m_equips children.
    /// </summary>
    private const int WUQI_INDEX = 0;
    private const int SHUJI_INDEX = 1;
    private const int BINGFU_INDEX = 2;
    private const int ZUOJI_INDEX = 3;

    /// <summary>
    /// These ids are keys into the string table, passed to AlertBox.Show or Utils.GetString. Some
    /// of them take an extra argument, such as a required level or a tip text.
    /// </summary>
    private const int TXT_NO_EQUIP_CHANGED = 815;
    private const int TXT_NO_IDLE_EQUIP = 819;

    private const int TXT_BINGLI_LABEL = 97;
    private const int TXT_WULI_LABEL = 98;
    private const int TXT_ZHILI_LABEL = 99;
    private const int NOT_ENOUGH_HUNLI = 845;
    private const int NOT_ENOUGH_HERO_LEVEL = 846;
    private const int NOT_ENOUGH_LEVEL = 847;
    private const int NOT_ENOUGH_MONEY = 848;

    private const int NOT_ENOUGH_EVLOLVE_LEVEL = 850;
    private const int MAX_JIBAN = 851;

    private const int SELECT_MATERIAL_HERO = 856;
    private const int NOT_ENOUGH_MATERIAL_HERO = 853;

    private const int EVOLVE_TIP_ID = 140;

    /// <summary>
    /// Holds the selected hero that every fill method works on. UpdateFunctionHint,
    /// UpdateEquipHint, the server reply handlers and OnClickHeroHead read its Id without a null
    /// check. onShow therefore always assigns it, falling back to the first hero of the sorted
    /// list.
    /// </summary>
    private HeroInfo mHero;
    /// <summary>
    /// Holds the Off button of the tab whose content is currently shown. Each Fill* method sets it,
    /// and ShouldFlipFunc compares against it so a second click on the open tab does not redraw
    /// anything.
    /// </summary>
    private UnityEngine.GameObject currentFunc;
    /// <summary>
    /// Holds the sorted copy of the hero list that backs the scroll panel, and FillCell indexes it
    /// directly. onShow and UpdateList replace it with a freshly sorted list before resetting the
    /// panel, so the cell count and the contents always come from the same list.
    /// </summary>
    private List<HeroInfo> heroes = new List<HeroInfo>();
    /// <summary>
    /// Records the tab to restore. FillFuctionArea reopens it only if the selected hero supports
    /// that tab; otherwise it falls back to PROPERTY_INDEX and writes that back here.
    /// </summary>
    private int funcIndex;
    /// <summary>
    /// Lists the On/Off buttons of the tabs the current hero can use, in pairs. Each On button sits
    /// at an even position and its Off button at the next odd one. FlipFunc depends on this parity,
    /// so buttons must always be added two at a time, On first.
    /// </summary>
    private List<UnityEngine.GameObject> activedFuncList = new List<UnityEngine.GameObject>();
    /// <summary>
    /// Snapshot of the current hero's stats, in the order getValue(2), getValue(0), getValue(1),
    /// matching the bingli, wuli, zhili labels elsewhere. FillOldProp takes it, and
    /// OnHeroEquipChanged subtracts it from the new values to build the change tip.
    /// </summary>
    private readonly int[] mOldProps = new int[3];
    /// <summary>
    /// Holds the equipment shown in the detail popup. It is set by FillEquipDetail and reset to
    /// null after an equipment change. The take-off, upgrade and change buttons act on it.
    /// </summary>
    private Equip mEquip;

    /// <summary>
    /// Maps each required hero type of the selected jiban to the id of the material hero the player
    /// picked for it. It is cleared when the jiban or the hero changes, and when the panel is shown
    /// from anywhere other than a HeroSelectPanel return. OnClickActiveJiban sends its values.
    /// </summary>
    private Dictionary<int, long> mDicHeroType2Id = new Dictionary<int, long>();
    /// <summary>
    /// Holds the skill shown in the detail area; FillSkillDetail keeps it in step. The initial -1
    /// fails the mSkillId &gt; 0 check in OnClickUpgradeSkill, so no upgrade request is sent before
    /// a skill has been shown.
    /// </summary>
    private int mSkillId = -1;
    /// <summary>
    /// Remembers which material slot opened the hero selection. OnSelectMaterialCards receives no
    /// arguments, so it reads the hero type from here.
    /// </summary>
    private int mHeroTypeId = -1;
    private int mJibanId = -1;
    /// <summary>
    /// Holds the id of the chosen xiulian material hero, where 0 means none chosen. OnClickXiuLian
    /// refuses to send with a value of 0 or less, and XiulianAnimation resets it once a reply
    /// arrives.
    /// </summary>
    private long mXiuLianMaterilHeroId = 0L;

    private bool mShowExtra = false;

    private UIScrollPanel2 uiScrollPanel;
    /// <summary>
    /// Position of mHero inside heroes. FillAllHeroes uses it to scroll the strip to the selected
    /// hero.
    /// </summary>
    private int mIndex;

    /// <summary>
    /// Experience needed to complete each xiulian level, indexed by XiuLianLevel. With five
    /// entries, levels 0 to 4 get a progress bar and any higher level shows "Max" in
    /// FillXiuLianProgress.
    /// </summary>
    private int[] XIULIAN_EXPS = new int[] { Consts.XIULIAN_EXP1, Consts.XIULIAN_EXP2, Consts.XIULIAN_EXP3, Consts.XIULIAN_EXP4, Consts.XIULIAN_EXP5 };

    private UnityEngine.GameObject btn_back;
    private UnityEngine.GameObject m_mainHero;
    private GHeroCard m_hero;
    private UnityEngine.GameObject m_functionArea;
    private UnityEngine.GameObject btn_operationOn;
    private UnityEngine.GameObject btn_operationOff;
    private UnityEngine.GameObject btn_jibanOn;
    private UnityEngine.GameObject btn_jibanOff;
    private UnityEngine.GameObject btn_skillOn;
    private UnityEngine.GameObject btn_skillOff;
    private UnityEngine.GameObject btn_jinjieOn;
    private UnityEngine.GameObject btn_jinjieOff;
    private UnityEngine.GameObject btn_propertyOn;
    private UnityEngine.GameObject btn_propertyOff;
    private UnityEngine.GameObject btn_equipOn;
    private UnityEngine.GameObject btn_equipOff;
    private UnityEngine.GameObject m_equiplHint;
    private UnityEngine.GameObject m_jibanHint;
    private UnityEngine.GameObject m_jinjieHint;
    private UnityEngine.GameObject m_xiulianHint;
    private UnityEngine.GameObject m_skillHint;
    private UnityEngine.GameObject m_property;
    private UnityEngine.GameObject btn_lock;
    private UnityEngine.GameObject btn_upgradeHero;
    private UnityEngine.GameObject txt_zhanli;
    private UnityEngine.GameObject m_expPrgs;
    private UnityEngine.GameObject m_propertyFrame;
    private UnityEngine.GameObject m_propertyHead;
    private UnityEngine.GameObject txt_expPer;
    private UnityEngine.GameObject txt_exp;
    private UnityEngine.GameObject btn_bbs;
    private UnityEngine.GameObject txt_bingLi;
    private UnityEngine.GameObject txt_bingZhong;
    private UnityEngine.GameObject txt_level;
    private UnityEngine.GameObject txt_type;
    private UnityEngine.GameObject txt_wuLi;
    private UnityEngine.GameObject txt_zhiLi;
    private UnityEngine.GameObject btn_unlock;
    private UnityEngine.GameObject btn_jianghun;
    private UnityEngine.GameObject m_scroll;
    private GHeroHead m_cell;
    private UnityEngine.GameObject txt_heroNum;
    private UnityEngine.GameObject m_skill;
    private UnityEngine.GameObject m_spriteNextLevel;
    private UnityEngine.GameObject txt_skillName;
    private UnityEngine.GameObject txt_nextLevel;
    private UnityEngine.GameObject txt_nextSkillLevel;
    private UnityEngine.GameObject txt_nextSkillTip;
    private UnityEngine.GameObject txt_skillDesc;
    private UnityEngine.GameObject txt_skillType;
    private UnityEngine.GameObject m_upgrade;
    private UnityEngine.GameObject btn_upgradeSkill;
    private UnityEngine.GameObject txt_upgradeSkillMoney;
    private UnityEngine.GameObject txt_currentlMoney;
    private UnityEngine.GameObject[] m_skills;
    private UnityEngine.GameObject m_skillsObj;
    private GHeroSkill grp_skill1;
    private GHeroSkill grp_skill2;
    private GHeroSkill grp_skill3;
    private GHeroSkill grp_skill4;
    private UnityEngine.GameObject m_jinjie;
    private UnityEngine.GameObject btn_jinjie;
    private UnityEngine.GameObject m_arrow1;
    private UnityEngine.GameObject txt_bingLiAfter;
    private UnityEngine.GameObject txt_bingLiBefore;
    private UnityEngine.GameObject m_arrow2;
    private UnityEngine.GameObject txt_wuLiAfter;
    private UnityEngine.GameObject txt_wuLiBefore;
    private UnityEngine.GameObject m_arrow3;
    private UnityEngine.GameObject txt_zhiLiAfter;
    private UnityEngine.GameObject txt_zhiLiBefore;
    private UnityEngine.GameObject m_afterFrame;
    private UnityEngine.GameObject m_afterPic;
    private UnityEngine.GameObject txt_nameAfter;
    private UnityEngine.GameObject m_beforePic;
    private UnityEngine.GameObject m_beforeFrame;
    private UnityEngine.GameObject m_effect_wujiangjinjie;
    private UnityEngine.GameObject txt_nameBefore;
    private UnityEngine.GameObject m_jinjieRequire;
    private UnityEngine.GameObject txt_hunli;
    private UnityEngine.GameObject txt_jinjie_tip;
    private UnityEngine.GameObject txt_maxJinjieTip;
    private UnityEngine.GameObject m_equip;
    private UnityEngine.GameObject m_equipBase;
    private UnityEngine.GameObject btn_takeOffAll;
    private UnityEngine.GameObject btn_autoEquip;
    private UnityEngine.GameObject[] m_equips;
    private UnityEngine.GameObject m_equipsObj;
    private GEquipPic grp_equip1;
    private GEquipPic grp_equip4;
    private GEquipPic grp_equip3;
    private GEquipPic grp_equip2;
    private UnityEngine.GameObject m_equipDetail;
    private UnityEngine.GameObject btn_closeEquipDetail;
    private UnityEngine.GameObject btn_changeEquip;
    private UnityEngine.GameObject btn_upgradeEquip;
    private UnityEngine.GameObject btn_takeOffEquip;
    private UnityEngine.GameObject[] m_properties;
    private UnityEngine.GameObject m_propertiesObj;
    private GEquipIncreaseProp grp_property1;
    private GEquipIncreaseProp grp_property2;
    private UnityEngine.GameObject m_equipQualityPic;
    private UnityEngine.GameObject m_equipDetailPic;
    private UnityEngine.GameObject m_equipDetailFrame;
    private UnityEngine.GameObject txt_equipName;
    private UnityEngine.GameObject txt_equipDesc;
    private UnityEngine.GameObject m_jiban;
    private UnityEngine.GameObject btn_activeJiban;
    private UnityEngine.GameObject m_tip;
    private UnityEngine.GameObject txt_tip;
    private UnityEngine.GameObject[] m_jibans;
    private UnityEngine.GameObject m_jibansObj;
    private GJiBanName grp_jiban1;
    private GJiBanName grp_jiban2;
    private GJiBanName grp_jiban4;
    private GJiBanName grp_jiban3;
    private UnityEngine.GameObject m_foreverJibanPic;
    private UnityEngine.GameObject txt_jibanName;
    private UnityEngine.GameObject m_formJibanPic;
    private UnityEngine.GameObject txt_jiBanDesc;
    private UnityEngine.GameObject[] m_materials;
    private UnityEngine.GameObject m_materialsObj;
    private GJiBan grp_jibanHero1;
    private GJiBan grp_jibanHero2;
    private GJiBan grp_jibanHero3;
    private UnityEngine.GameObject m_xiuLian;
    private UnityEngine.GameObject m_heads;
    private UnityEngine.GameObject m_mainFrame;
    private UnityEngine.GameObject m_mainHead;
    private UnityEngine.GameObject m_effect_xiulian;
    private UnityEngine.GameObject txt_mainName;
    private UnityEngine.GameObject m_materialHead;
    private UnityEngine.GameObject m_materialFrame;
    private UnityEngine.GameObject m_materialPlus;
    private UnityEngine.GameObject m_materialMask;
    private UnityEngine.GameObject txt_materialName;
    private UnityEngine.GameObject txt_maxXiuLianTip;
    private UnityEngine.GameObject m_info;
    private UnityEngine.GameObject m_xiuLianAddon;
    private UnityEngine.GameObject txt_bingLiAddOn;
    private UnityEngine.GameObject txt_bingliOrg;
    private UnityEngine.GameObject txt_wuLiAddOn;
    private UnityEngine.GameObject txt_wuliOrg;
    private UnityEngine.GameObject txt_zhiLiAddOn;
    private UnityEngine.GameObject txt_zhiLiOrg;
    private UnityEngine.GameObject btn_xiuLian;
    private UnityEngine.GameObject m_xiuLianExp;
    private UnityEngine.GameObject m_xiuLianPrg;
    private UnityEngine.GameObject txt_xiuLianLevel;
    private UnityEngine.GameObject m_xiuLianTip;
    private UnityEngine.GameObject btn_break;
    private UnityEngine.GameObject btn_sell;
    private UnityEngine.GameObject btn_hunli;
    private UnityEngine.GameObject m_extraMask;

    /// <summary>
    /// Wires the panel once. It fills the shared evolve level table, assigns click handlers,
    /// attaches tab indices to the tab buttons and slot indices to the equipment bases, and starts
    /// every effect hidden. Handlers are assigned with '=', so a second wiring would replace them
    /// rather than add to them.
    /// </summary>
    protected override void onInit()
    {
        // EVOLVE_HERO_LEVEL[k] is the hero level needed to go from evolve level k to k+1, which is
        // how FillJinJie, OnClickEvolve and UpdateFunctionHint read it. The array is static, so
        // every instance writes the same five values.
        EVOLVE_HERO_LEVEL[0] = Consts.HERO_EVOLVE1_HERO_LEVEL;
        EVOLVE_HERO_LEVEL[1] = Consts.HERO_EVOLVE2_HERO_LEVEL;
        EVOLVE_HERO_LEVEL[2] = Consts.HERO_EVOLVE3_HERO_LEVEL;
        EVOLVE_HERO_LEVEL[3] = Consts.HERO_EVOLVE4_HERO_LEVEL;
        EVOLVE_HERO_LEVEL[4] = Consts.HERO_EVOLVE5_HERO_LEVEL;

        // Off buttons switch tabs and On buttons only notify the introduction system.
        // btn_propertyOn and btn_skillOn get no handler at all.
        UIEventListener.Get(btn_back).onClick = OnClickBack;
        UIEventListener.Get(btn_propertyOff).onClick = OnClickPropertyOff;
        UIEventListener.Get(btn_skillOff).onClick = OnClickSkillOff;
        UIEventListener.Get(btn_equipOff).onClick = OnClickEquipOff;
        UIEventListener.Get(btn_jibanOff).onClick = OnClickJibanOff;
        UIEventListener.Get(btn_jinjieOff).onClick = OnClickJinJieOff;
        UIEventListener.Get(btn_operationOff).onClick = OnClickOperationOff;

        UIEventListener.Get(btn_equipOn).onClick = OnClickEquipOn;
        UIEventListener.Get(btn_jibanOn).onClick = OnClickJibanOn;
        UIEventListener.Get(btn_jinjieOn).onClick = OnClickJinJieOn;
        UIEventListener.Get(btn_operationOn).onClick = OnClickOperationOn;
        UIEventListener.Get(btn_lock).onClick = OnClickLockHero;
        UIEventListener.Get(btn_unlock).onClick = OnClickUnlockHero;

        UIEventListener.Get(btn_upgradeEquip).onClick = OnClickUpgradeEquip;
        UIEventListener.Get(btn_jianghun).onClick = OnClickJianghun;
        UIEventListener.Get(btn_closeEquipDetail).onClick = OnClickCloseEquipDetail;
        UIEventListener.Get(btn_autoEquip).onClick = OnClickAutoEquip;
        UIEventListener.Get(btn_takeOffAll).onClick = OnClickAutoPutoff;
        UIEventListener.Get(btn_takeOffEquip).onClick = OnClickTakeOffEquip;
        UIEventListener.Get(btn_upgradeHero).onClick = OnClickUpgradeHero;
        UIEventListener.Get(btn_bbs).onClick = OnClickBBS;
        UIEventListener.Get(btn_jinjie).onClick = OnClickEvolve;
        UIEventListener.Get(btn_upgradeSkill).onClick = OnClickUpgradeSkill;
        UIEventListener.Get(btn_changeEquip).onClick = OnClickChangeEquip;

        UIEventListener.Get(btn_activeJiban).onClick = OnClickActiveJiban;

        UIEventListener.Get(m_materialHead).onClick = OnClickSelectXiuLianMaterial;
        UIEventListener.Get(m_materialMask).onClick = OnClickSelectXiuLianMaterial;
        UIEventListener.Get(btn_xiuLian).onClick = OnClickXiuLian;

        UIEventListener.Get(btn_sell).onClick = OnClickSell;
        UIEventListener.Get(btn_break).onClick = OnClickBreak;
        UIEventListener.Get(btn_hunli).onClick = OnClickHunli;
        UIEventListener.Get(m_extraMask).onClick = OnClickExtraMask;

        // Both buttons of a pair carry the same index, so FlipFunc can show one and hide the other
        // by comparing this value.
        UIContext.Attach(btn_propertyOn, PROPERTY_INDEX);
        UIContext.Attach(btn_propertyOff, PROPERTY_INDEX);
        UIContext.Attach(btn_skillOn, SKILL_INDEX);
        UIContext.Attach(btn_skillOff, SKILL_INDEX);
        UIContext.Attach(btn_equipOn, EQUIP_INDEX);
        UIContext.Attach(btn_equipOff, EQUIP_INDEX);
        UIContext.Attach(btn_jibanOn, JIBAN_INDEX);
        UIContext.Attach(btn_jibanOff, JIBAN_INDEX);
        UIContext.Attach(btn_jinjieOn, EVOLVE_INDEX);
        UIContext.Attach(btn_jinjieOff, EVOLVE_INDEX);
        UIContext.Attach(btn_operationOff, XIULIAN_INDEX);
        UIContext.Attach(btn_operationOn, XIULIAN_INDEX);

        // Slot i's base carries i, which OnClickEquipBase and UpdateEquipHint read as the
        // equipment type of that slot. Each slot's picture gets its equipment id later, in
        // FillEquip.
        for (int i = 0; i < m_equips.Length; ++i)
        {
            GEquipPic equip = m_equips[i].GetComponent<GEquipPic>();
            UIEventListener.Get(equip.m_pic).onClick = OnClickEquipPic;
            UIEventListener.Get(equip.m_base).onClick = OnClickEquipBase;
            UIContext.Attach(equip.m_base, i);
        }
        
        for (int i = 0; i < m_skills.Length; ++i)
        {
            GHeroSkill skill = m_skills[i].GetComponent<GHeroSkill>();
            UIEventListener.Get(skill.ckb_skill).onClick = OnClickSkillIcon;
            skill.m_effect_jinengshengji.SetActive(false);
        }

        for (int i = 0; i < m_jibans.Length; ++i)
        {
            GJiBanName jibanName = m_jibans[i].GetComponent<GJiBanName>();
            UIEventListener.Get(jibanName.ckb_jb).onClick = OnClickJibanName;
            jibanName.m_effect_jipan.SetActive(false);
        }

        // NGUITools.AddWidgetCollider gives each jiban hero head a collider sized to its widget,
        // so the head can receive the click that opens material selection.
        for (int i = 0; i < m_materials.Length; ++i)
        {
            GJiBan jiban = m_materials[i].GetComponent<GJiBan>();
            NGUITools.AddWidgetCollider(jiban.m_head);
            UIEventListener.Get(jiban.m_head).onClick = OnClickJibanHero;
        }

        // Both effect objects stay hidden until Utils.FlickEffect shows them in a server reply
        // handler.
        m_effect_wujiangjinjie.SetActive(false);
        m_effect_xiulian.SetActive(false);
    }

    protected override void onDestroy()
    {
    }


    
    /// <summary>
    /// Each time the panel is shown it rebuilds the sorted hero list and the count label, closes
    /// the extra menu and subscribes to events. It then keeps the previous hero if it still exists,
    /// or falls back to the first hero and the property tab. Tab state is reset unless the panel is
    /// returning from HeroSelectPanel.
    /// </summary>
    protected override void onShow(object param = null, System.Type childView = null)
    {
        // Fetched here rather than in Awake; FillAllHeroes, called further down, depends on it.
        uiScrollPanel = m_scroll.GetComponent<UIScrollPanel2>();

        heroes.Clear();
        heroes = new List<HeroInfo>(Singleton<HeroMgr>.Instance.getAllList());
        heroes.Sort(HeroColorZhanliDecreaseCmp);
        // The count label reads "owned/maximum"; for example 37 heroes with a maximum of 50 gives
        // "37/50".
        int hero_num = Singleton<HeroMgr>.Instance.getAllList().Count;
        int heroNumMax = Singleton<RoleMgr>.Instance.HeroNumMax;    
        View.SetLabelText(txt_heroNum, "" + hero_num + "/" + heroNumMax);        
        // The search loop below advances mIndex until it reaches mHero. When the fallback to
        // firstHero is taken instead, it stays 0, which is firstHero's position.
        mIndex = 0;
        mShowExtra = false;
        ShowExtra(mShowExtra);

        // Each += here has a matching -= in onHide. Showing the panel twice without hiding it in
        // between would run every handler twice.
        HeroEvent.addHero += this.OnAddHero;
        HeroEvent.removeHero += this.OnRemoveHero;
        HeroEvent.OnHeroLockChanged += OnHeroLockChanged;
        EquipmentEvent.OnHeroEquipChanged += this.OnHeroEquipChanged;
        practice.msg.SEvolve.handler += this.OnSEvolve;
        practice.msg.SUpgradeSkill.handler += this.OnSUpgradeSkill;
        practice.msg.SHeroLianXie.handler += this.OnSHeroLianXie;
        practice.msg.SXiuLian.handler += this.OnSXiuLian;

        // heroes[0] is read unconditionally, so the player must own at least one hero when this
        // panel opens.
        HeroInfo firstHero = heroes[0];

        RoleEvent.hunliChanged += OnHunliChange;
        RoleEvent.moneyChanged += OnMoneyChange;

        // onFinishEvolveIntroduction is assigned rather than added to, so this panel replaces any
        // earlier listener. It is cleared once the evolve introduction is done.
        if (!Singleton<IntroductionMgr>.Instance.EvolveIntroductionFinish)
        {
            IntroductionEvent.onFinishEvolveIntroduction = OnFinishEvolveIntroduction;
        }
        else
        {
            IntroductionEvent.onFinishEvolveIntroduction = null;
        }

        // The previous hero is kept only if HeroMgr still has it, for example after returning from
        // a child view. Otherwise selection and tab reset to the first hero and the property tab.
        if (mHero != null)
        {
            if (Singleton<HeroMgr>.Instance.GetHero(mHero.Id) != null)
            {
                foreach (HeroInfo info in heroes)
                {
                    if (info.Id == mHero.Id)
                    {
                        break;
                    }
                    ++mIndex;
                }
            }
            else
            {
                mHero = firstHero;
                funcIndex = PROPERTY_INDEX;
            }
        }
        else
        {
            mHero = firstHero;
            funcIndex = PROPERTY_INDEX;
        }

        FillMainHero();
        FillAllHeroes();
        // When the panel comes back from HeroSelectPanel, the selection callback has already drawn
        // the chosen jiban or xiulian material into the open tab. Clearing the material state and
        // rebuilding the tabs here would erase that choice, so both steps are skipped in that
        // case.
        bool fromHeroSelection = childView != null && childView.Equals(typeof(HeroSelectPanel));
        if (!fromHeroSelection)
        {
            mDicHeroType2Id.Clear();
            mXiuLianMaterilHeroId = 0L;
            HideAll();
            FillFuctionArea();
        }

    }

    /// <summary>
    /// Registered in OnClickUpgradeEquip. It re-reads the equipment by id so the detail popup shows
    /// the new level, then unregisters itself, so it runs once for each time the upgrade panel is
    /// opened.
    /// </summary>
    private void OnEquipUpgradePanelHide(System.Type type)
    {
        if (mEquip != null)
        {
            mEquip = Singleton<EquipmentMgr>.Instance.GetEquip(mEquip.id);
            FillEquipDetail(mEquip);
        }

        ViewManager.GetInstance().RemoveOnHideEvent(type, OnEquipUpgradePanelHide);
    }

    /// <summary>
    /// Removes every subscription onShow added. The xiulian effect is switched off so it is not
    /// left visible the next time the panel opens.
    /// </summary>
    protected override void onHide(System.Type childView = null)
    {
        HeroEvent.OnHeroLockChanged -= OnHeroLockChanged;
        EquipmentEvent.OnHeroEquipChanged -= this.OnHeroEquipChanged;
        practice.msg.SEvolve.handler -= this.OnSEvolve;
        practice.msg.SUpgradeSkill.handler -= this.OnSUpgradeSkill;
        practice.msg.SHeroLianXie.handler -= this.OnSHeroLianXie;
        practice.msg.SXiuLian.handler -= this.OnSXiuLian;

        RoleEvent.hunliChanged -= OnHunliChange;
        RoleEvent.moneyChanged -= OnMoneyChange;

        HeroEvent.addHero -= this.OnAddHero;
        HeroEvent.removeHero -= OnRemoveHero;
        m_effect_xiulian.SetActive(false);
    }
    // --------------------------- Events -------------------------

    private void OnHunliChange(int hunli) {
        UpdateFunctionHint();
    }

    private void OnMoneyChange(long money) {
        UpdateFunctionHint();
    }

    private void OnAddHero(HeroInfo heroInfo) {
        UpdateFunctionHint();
    }

    private void OnRemoveHero(long heroId) {
        UpdateFunctionHint();
    }

    /// <summary>
    /// One-shot listener: it clears itself first. While the evolve requirement label is visible and
    /// the hero is below the maximum evolve level, it redraws that label as "cost/owned", adding
    /// red markup when hunli is short; for example a cost of 50 with 30 owned gives
    /// "[ff0000]50/30".
    /// </summary>
    private void OnFinishEvolveIntroduction() {
        IntroductionEvent.onFinishEvolveIntroduction = null;
        if (txt_hunli.activeSelf && mHero.EvolveLevel < Consts.HERO_EVOLVE_MAX_LEVEL) {
            int hunliCost = mHero.Cfg.evolveCost[mHero.EvolveLevel];
            int hunli = Singleton<RoleMgr>.Instance.Hunli;
            if (hunli >= hunliCost) {
                View.SetLabelText(txt_hunli, hunliCost + "/" + hunli);
            }
            else {
                View.SetLabelText(txt_hunli, "[ff0000]" + hunliCost + "/" + hunli);
            }
        }
    }

    private void OnClickBack(UnityEngine.GameObject go) {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        Hide();
    }

    /// <summary>
    /// funcIndex is updated even when the tab is already open. ShouldFlipFunc then stops a
    /// redundant redraw, and FlipFunc receives the tab index attached to the clicked button.
    /// </summary>
    private void OnClickPropertyOff(UnityEngine.GameObject go) {
        funcIndex = PROPERTY_INDEX;
        if (ShouldFlipFunc(go))
        {
            FlipFunc(UIContext.Get<int>(go));
            FillProperty();
        }
    }

    private void OnClickSkillOff(UnityEngine.GameObject go) {
        funcIndex = SKILL_INDEX;
        if (ShouldFlipFunc(go))
        {
            FlipFunc(UIContext.Get<int>(go));
            FillSkill();
        }
    }

    /// <summary>
    /// The On button is the one shown while this tab is already open, so clicking it only notifies
    /// the introduction system if it is listening.
    /// </summary>
    private void OnClickEquipOn(UnityEngine.GameObject go) {
        if (IntroductionEvent.onClickEquip != null) {
            IntroductionEvent.onClickEquip();
        }
    }

    /// <summary>
    /// The introduction callback fires before the tab switches, and it fires even when the tab is
    /// already open.
    /// </summary>
    private void OnClickEquipOff(UnityEngine.GameObject go) {
        if (IntroductionEvent.onClickEquip != null) {
            IntroductionEvent.onClickEquip();
        }
        funcIndex = EQUIP_INDEX;
        if (ShouldFlipFunc(go))
        {
            FlipFunc(UIContext.Get<int>(go));
            FillEquip();
        }
    }

    private void OnClickJibanOn(UnityEngine.GameObject go) {
        if (IntroductionEvent.onClickJiban != null) {
            IntroductionEvent.onClickJiban();
        }
    }

    private void OnClickJibanOff(UnityEngine.GameObject go) {
        if (IntroductionEvent.onClickJiban != null) {
            IntroductionEvent.onClickJiban();
        }
        funcIndex = JIBAN_INDEX;
        if (ShouldFlipFunc(go))
        {
            FlipFunc(UIContext.Get<int>(go));
            FillJiban();
        }
    }

    private void OnClickJinJieOn(UnityEngine.GameObject go) {
        if (IntroductionEvent.onClickEvolve != null) {
            IntroductionEvent.onClickEvolve();
        }
    }

    private void OnClickJinJieOff(UnityEngine.GameObject go) {
        if (IntroductionEvent.onClickEvolve != null) {
            IntroductionEvent.onClickEvolve();
        }
        funcIndex = EVOLVE_INDEX;
        if (ShouldFlipFunc(go))
        {
            FlipFunc(UIContext.Get<int>(go));
            FillJinJie();
        }
    }

    private void OnClickOperationOn(UnityEngine.GameObject go) {
        if (IntroductionEvent.onClickXiuLian != null) {
            IntroductionEvent.onClickXiuLian();
        }
    }

    private void OnClickOperationOff(UnityEngine.GameObject go) {
        if (IntroductionEvent.onClickXiuLian != null) {
            IntroductionEvent.onClickXiuLian();
        }
        funcIndex = XIULIAN_INDEX;
        if (ShouldFlipFunc(go))
        {
            FlipFunc(UIContext.Get<int>(go));
            FillXiuLian();
        }
    }

    /// <summary>
    /// Opens the hero picker for one xiulian material. A candidate must not be the target hero,
    /// must be unlocked, must share its quality, must have a positive xiuLianAddon and xiuLianExp,
    /// and must be neither in the formation nor exploiting a mine. A hero already chosen is passed
    /// in as preselected. OnSelectXiuLianMaterial receives the result.
    /// </summary>
    private void OnClickSelectXiuLianMaterial(UnityEngine.GameObject go)
    {
        // At the maximum xiulian level the material slot does nothing when clicked.
        if (mHero.XiuLianLevel >= Consts.MAX_XIU_LIAN_LEVEL) {
            return;
        }
        HeroSelectArg arg = new HeroSelectArg();
        HashSet<long> selectedHeros = null;
        if (mXiuLianMaterilHeroId > 0) {
            selectedHeros = new HashSet<long>();
            selectedHeros.Add(mXiuLianMaterilHeroId);
        }
        int quality = mHero.Cfg.quality;
        arg.cmp = HeroXiuLianCmp;
        arg.selectedHeros = selectedHeros;
        arg.heroList = new List<long>();
        arg.selectMax = 1;
        arg.includeLocked = false;
        foreach (HeroInfo info in Singleton<HeroMgr>.Instance.GetAll().Values)
        {
            if (info.Id == mHero.Id || info.Locked || info.Cfg.quality != quality ||info.Cfg.xiuLianAddon <= 0 || info.Cfg.xiuLianExp <= 0  || Singleton<FormationMgr>.Instance.IsHeroInFormation(info.Id) || Singleton<MineMgr>.Instance.IsHeroExploiting(info.Id))
            {
                continue;
            }
            arg.heroList.Add(info.Id);
        }
        arg.onSelectFinished = this.OnSelectXiuLianMaterial;
        ShowChildView<HeroSelectPanel>(-1, arg);
    }


    // -------------------------- XiuLian -------------------------

    private void OnSXiuLian(practice.msg.SXiuLian msg)
    {
        // Replies about other heroes are ignored. UpdateList re-reads and re-sorts every hero from
        // HeroMgr, so the strip shows the current hero set and mHero's new position.
        if (msg.targetHeroId == mHero.Id)
        {
            StartCoroutine(XiulianAnimation());
            StartCoroutine(Utils.FlickEffect(new UnityEngine.GameObject[] { m_effect_xiulian }, 2.0f));
            UpdateList();
        }
    }

    /// <summary>
    /// Plays the xiulian result. It first clears the chosen material so a second click cannot
    /// resend it, then blocks all UI input by setting the camera's event mask to 0. After 0.8 s it
    /// hides the material head, after another 1.0 s it redraws the stats, and finally it restores
    /// the saved mask.
    /// </summary>
    IEnumerator XiulianAnimation() {
        mXiuLianMaterilHeroId = 0L;
        View.EnableButton(btn_xiuLian, false);

        //锁住屏幕
        int eventMask = (int)ViewManager.GetInstance().uiCamera.eventReceiverMask;
        ViewManager.GetInstance().uiCamera.eventReceiverMask = 0;

        yield return new WaitForSeconds(0.8f);
        m_materialHead.SetActive(false);

        yield return new WaitForSeconds(1.0f);
        if (mHero.XiuLianLevel >= Consts.MAX_XIU_LIAN_LEVEL) {
            txt_maxXiuLianTip.SetActive(true);
            btn_xiuLian.SetActive(false);
            // Passing false makes the stat labels count up to the new values over 2 seconds
            // instead of jumping straight to them.
            FillCurrentXiuLianInfo(false);
        }
        else {
            txt_maxXiuLianTip.SetActive(false);
            btn_xiuLian.SetActive(true);
            FillCurrentXiuLianInfo(false);
        }

        View.EnableButton(btn_xiuLian, true);
        //解除屏幕锁定
        ViewManager.GetInstance().uiCamera.eventReceiverMask = eventMask;
    }

    /// <summary>
    /// Shows the hero's current stats with the preview labels cleared. With immediately false they
    /// count up over 2 seconds through UINumberAni.SetTarget; with true they are set at once. Below
    /// the maximum xiulian level, the material slot goes back to the empty plus.
    /// </summary>
    private void FillCurrentXiuLianInfo(bool immediately) {
        int wuli = mHero.Wuli;
        int zhili = mHero.Zhili;
        int bingli = mHero.Bingli;
        if (!immediately) {
            UINumberAni.SetTarget(txt_wuliOrg, wuli, 2.0f);
            UINumberAni.SetTarget(txt_zhiLiOrg, zhili, 2.0f);
            UINumberAni.SetTarget(txt_bingliOrg, bingli, 2.0f);
        } else {
            UINumberAni.Set(txt_wuliOrg, wuli);
            UINumberAni.Set(txt_zhiLiOrg, zhili);
            UINumberAni.Set(txt_bingliOrg, bingli);
        }
        View.SetLabelText(txt_wuLiAddOn, "");
        View.SetLabelText(txt_zhiLiAddOn, "");
        View.SetLabelText(txt_bingLiAddOn, "");
        m_xiuLianAddon.SetActive(true);
        m_xiuLianTip.SetActive(false);
        m_xiuLianExp.SetActive(true);
        FillXiuLianProgress();
        if (mHero.XiuLianLevel >= Consts.MAX_XIU_LIAN_LEVEL) {
            txt_maxXiuLianTip.SetActive(true);
            btn_xiuLian.SetActive(false);
        } else {
            txt_maxXiuLianTip.SetActive(false);
            btn_xiuLian.SetActive(true);
            m_materialPlus.SetActive(true);
            m_materialMask.SetActive(true);
            m_materialHead.SetActive(false);
            txt_materialName.SetActive(false);
        }
    }

    /// <summary>
    /// Draws the xiulian bar as exp against the next level's requirement. For example, exp 30
    /// against a requirement of 120 gives a bar of 30/120 and the label "Lv 2 25%", using integer
    /// division. Levels past the end of XIULIAN_EXPS show a full bar and "Max".
    /// </summary>
    private void FillXiuLianProgress() {
        if (mHero.XiuLianLevel < XIULIAN_EXPS.Length) {
            View.SetProgressBar(m_xiuLianPrg, mHero.XiuLianExp, XIULIAN_EXPS[mHero.XiuLianLevel]);
            View.SetLabelText(txt_xiuLianLevel, "Lv " + mHero.XiuLianLevel + " " + (mHero.XiuLianExp * 100 / XIULIAN_EXPS[mHero.XiuLianLevel]) + "%");
        } else {
            View.SetProgressBar(m_xiuLianPrg, 1, 1);
            View.SetLabelText(txt_xiuLianLevel, "Max");
        }
    }

    /// <summary>
    /// Takes the result of the picker; GetAndResetSelected also clears it, so it is read only once.
    /// With a material chosen, it shows the material's head and previews each stat gain. The
    /// preview recomputes the stat with the material's addon added to mHero.AddOn and subtracts the
    /// current value. A cancelled or empty pick resets the slot.
    /// </summary>
    private void OnSelectXiuLianMaterial() {
        List<HeroInfo> selected = HeroSelectPanel.GetAndResetSelected();
        HeroInfo material = null;
        if (selected != null && selected.Count > 0)
        {
            material = selected[0];
        }

        if (material != null) {
            mXiuLianMaterilHeroId = material.Id;
            m_materialMask.SetActive(false);
            m_materialPlus.SetActive(false);
            m_materialHead.SetActive(true);
            txt_materialName.SetActive(true);
            cfg.HeroCfg materialCfg = material.Cfg;
            View.SetUISpriteName(m_materialFrame, HeroMgr.GetHeadFrameName(materialCfg.quality), false);
            cfg.HeroModelCfg materialModel = cfg.HeroModelCfg.Get(materialCfg.modelId);
            View.SetUISpriteName(m_materialHead, materialModel.headAtlas, materialModel.headSprite, false);
            View.SetLabelText(txt_materialName, material.Name);
            m_xiuLianAddon.SetActive(true);
            m_xiuLianExp.SetActive(true);
            m_xiuLianTip.SetActive(false);
            btn_xiuLian.SetActive(true);

            int addOn = materialCfg.xiuLianAddon;
            // A material with the same config id as the target multiplies its addon by
            // SAME_TYPE_HERO_ADDON_RATE, and the int cast drops the fraction. For example, an
            // addon of 100 with a rate of 1.5 gives 150.
            if (materialCfg.id == mHero.Cfg.id) {
                addOn = (int)(addOn * cfg.Consts.SAME_TYPE_HERO_ADDON_RATE);
            }

            int wuli = mHero.Wuli;
            int wuliAddOn = HeroInfo.GetWuli(mHero.Cfg.id, mHero.Level, mHero.EvolveLevel, mHero.AddOn + addOn) - wuli;
            int zhili = mHero.Zhili;
            int zhiliAddOn = HeroInfo.GetZhili(mHero.Cfg.id, mHero.Level, mHero.EvolveLevel, mHero.AddOn + addOn) - zhili;
            int bingli = mHero.Bingli;
            int bingliAddOn = HeroInfo.GetBingLi(mHero.Cfg.id, mHero.Level, mHero.EvolveLevel, mHero.AddOn + addOn) - bingli;

            View.SetLabelText(txt_wuliOrg, wuli.ToString());
            View.SetLabelText(txt_zhiLiOrg, zhili.ToString());
            View.SetLabelText(txt_bingliOrg, bingli.ToString());
            View.SetLabelText(txt_wuLiAddOn, "+" + wuliAddOn);
            View.SetLabelText(txt_zhiLiAddOn, "+" + zhiliAddOn);
            View.SetLabelText(txt_bingLiAddOn, "+" + bingliAddOn);
            // Unlike FillXiuLianProgress, this indexes XIULIAN_EXPS without a length check. This
            // path is reached only after OnClickSelectXiuLianMaterial, which returns early at
            // MAX_XIU_LIAN_LEVEL.
            View.SetProgressBar(m_xiuLianPrg, mHero.XiuLianExp, XIULIAN_EXPS[mHero.XiuLianLevel]);
            View.SetLabelText(txt_xiuLianLevel, "Lv " + mHero.XiuLianLevel + " " + (mHero.XiuLianExp * 100 / XIULIAN_EXPS[mHero.XiuLianLevel]) + "%");
        } else {
            mXiuLianMaterilHeroId = 0L;
            m_materialMask.SetActive(true);
            m_materialPlus.SetActive(true);
            m_materialHead.SetActive(false);
            txt_materialName.SetActive(false);
            m_xiuLianAddon.SetActive(false);
            m_xiuLianExp.SetActive(true);
            m_xiuLianTip.SetActive(true);
            FillCurrentXiuLianInfo(true);
        }
    }

    /// <summary>
    /// Fills the xiulian tab in one of two layouts. At the maximum level it shows the current stats
    /// with no material slot and no action button. Below it, it shows an empty material slot and
    /// the tip. The material frame uses mHero's quality because only heroes of the same quality can
    /// be chosen.
    /// </summary>
    private void FillXiuLian() {
        currentFunc = btn_operationOff;
        HideAll();
        if (mHero != null) {
            m_xiuLian.SetActive(true);
            if (mHero.XiuLianLevel >= Consts.MAX_XIU_LIAN_LEVEL) {
                txt_maxXiuLianTip.SetActive(true);
                btn_xiuLian.SetActive(false);
                cfg.HeroCfg heroCfg = mHero.Cfg;
                View.SetUISpriteName(m_mainFrame, HeroMgr.GetHeadFrameName(heroCfg.quality), false);
                cfg.HeroModelCfg model = cfg.HeroModelCfg.Get(heroCfg.modelId);
                View.SetUISpriteName(m_mainHead, model.headAtlas, model.headSprite, false);
                View.SetLabelText(txt_mainName, mHero.Name);
                m_materialPlus.SetActive(false);
                m_materialMask.SetActive(true);
                m_materialHead.SetActive(false);
                txt_materialName.SetActive(false);
                m_xiuLianAddon.SetActive(true);
                m_xiuLianExp.SetActive(true);
                m_xiuLianTip.SetActive(false);
                FillXiuLianProgress();
                int wuli = mHero.Wuli;
                int zhili = mHero.Zhili;
                int bingli = mHero.Bingli;

                View.SetLabelText(txt_wuliOrg, wuli.ToString());
                View.SetLabelText(txt_zhiLiOrg, zhili.ToString());
                View.SetLabelText(txt_bingliOrg, bingli.ToString());
                View.SetLabelText(txt_wuLiAddOn, "");
                View.SetLabelText(txt_zhiLiAddOn, "");
                View.SetLabelText(txt_bingLiAddOn, "");

            }
            else {
                txt_maxXiuLianTip.SetActive(false);
                btn_xiuLian.SetActive(true);

                cfg.HeroCfg heroCfg = mHero.Cfg;
                View.SetUISpriteName(m_mainFrame, HeroMgr.GetHeadFrameName(heroCfg.quality), false);
                cfg.HeroModelCfg model = cfg.HeroModelCfg.Get(heroCfg.modelId);
                View.SetUISpriteName(m_mainHead, model.headAtlas, model.headSprite, false);
                View.SetLabelText(txt_mainName, mHero.Name);
                View.SetUISpriteName(m_materialFrame, HeroMgr.GetHeadFrameName(heroCfg.quality), false);
                m_materialPlus.SetActive(true);
                m_materialMask.SetActive(true);
                m_materialHead.SetActive(false);
                txt_materialName.SetActive(false);
                m_xiuLianAddon.SetActive(false);
                m_xiuLianExp.SetActive(true);
                m_xiuLianTip.SetActive(true);
                btn_xiuLian.SetActive(true);

                FillXiuLianProgress();
            }
        }
    }

    // ------------------------- 我要变强 --------------------
    private void OnClickUpgradeHero(UnityEngine.GameObject go)
    {
        if (mHero != null)
        {
            ShowChildView<HeroPracticePanel>(-1, mHero.Id);
        }
    }

    // -------------------------- 名将堂 -------------------------
    private void OnClickBBS(UnityEngine.GameObject go) {
        // The BBS panel is keyed by hero type, not by hero instance id.
        ViewManager.GetInstance().ShowModalView<HeroBBSPanel>(-1, mHero.TypeId);
    }

    // ------------------------ 锁定，解锁 ---------------------
    private void OnClickLockHero(UnityEngine.GameObject go) {
        if (mHero != null) {
            CUnlockHero msg = new CUnlockHero();
            msg.heroId = mHero.Id;
            OnlineMgr.Ins.Send(msg, typeof(SUnLockHero));
        }
    }

    private void OnClickUnlockHero(UnityEngine.GameObject go) {
        if (mHero != null) {
            CLockHero msg = new CLockHero();
            msg.heroId = mHero.Id;
            OnlineMgr.Ins.Send(msg, typeof(SLockHero));
        }
    }

    /// <summary>
    /// Hints are refreshed for any hero, because lock state decides which heroes can serve as
    /// materials. For the selected hero it also swaps the lock buttons. It then updates the lock
    /// mark on the one strip cell whose attached id, set by FillCell, matches.
    /// </summary>
    private void OnHeroLockChanged(long heroId) {
        UpdateFunctionHint();
        if (mHero != null && mHero.Id == heroId) {
            bool isLocked = Singleton<HeroMgr>.Instance.IsLocked(heroId);
            btn_lock.SetActive(isLocked);
            btn_unlock.SetActive(!isLocked);

            UIScrollPanel2 uiScrollPanel2 = m_scroll.GetComponent<UIScrollPanel2>();
            uiScrollPanel2.UpdateAllCell(delegate(UnityEngine.GameObject cell, int index) {
                if (UIContext.Get<long>(cell) == heroId) {
                    GHeroHead gHeroHead = cell.GetComponent<GHeroHead>();
                    gHeroHead.m_lockMark.SetActive(isLocked);
                }
            });
        }
    }

    // ------------------------- 升级技能 ---------------------
    private void OnClickUpgradeSkill(UnityEngine.GameObject go) {
        // Checks locally that the hero level meets the current skill's heroLevel and that money
        // covers upgradeSkillMoney, then sends the request. On failure it shows an alert and sends
        // nothing. The reply is handled in OnSUpgradeSkill.
        if (mHero != null && mSkillId > 0) {
            cfg.SkillCfg skillCfg = Singleton<HeroMgr>.Instance.GetSkillCfg(mSkillId);
            if (skillCfg != null) {
                if (skillCfg.heroLevel > mHero.Level) {
                    AlertBox.Show(NOT_ENOUGH_LEVEL, skillCfg.heroLevel);
                    return;
                }

                long money = Singleton<RoleMgr>.Instance.Money;
                if (money < skillCfg.upgradeSkillMoney) {
                    AlertBox.Show(NOT_ENOUGH_MONEY);
                    return;
                }

                practice.msg.CUpgradeSkill msg = new practice.msg.CUpgradeSkill();
                msg.heroId = mHero.Id;
                msg.skillId = mSkillId;
                OnlineMgr.Ins.Send(msg, typeof(practice.msg.SUpgradeSkill));
            }
        }
    }

    // -------------------------装备---------------------------

    private void FillEquip() {
        // Redraws the four equipment slots. Worn items are sorted into a four-entry array by their
        // configured type; a type outside 0 to 3 is left out, and if two worn items share a type
        // the one met later in the set is used. Slot hints are updated before the content is
        // shown.
        UpdateEquipHint();
        currentFunc = btn_equipOff;
        HideAll();
        if (mHero != null) {
            m_equip.SetActive(true);
            m_equipDetail.SetActive(false);

            HashSet<int> equipIds = Singleton<EquipmentMgr>.Instance.GetHeroEquipIds(mHero.Id);
            Equip[] equips = new Equip[4];
            if (equipIds != null) {
                foreach (int equipId in equipIds) {
                    Equip equip = Singleton<EquipmentMgr>.Instance.GetEquip(equipId);
                    if (equip != null) {
                        EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(equip.typeId);
                        if (equipCfg != null)
                        {
                            switch (equipCfg.type)
                            {
                                case WUQI_INDEX:
                                    equips[WUQI_INDEX] = equip;
                                    break;
                                case ZUOJI_INDEX:
                                    equips[ZUOJI_INDEX] = equip;
                                    break;
                                case BINGFU_INDEX:
                                    equips[BINGFU_INDEX] = equip;
                                    break;
                                case SHUJI_INDEX:
                                    equips[SHUJI_INDEX] = equip;
                                    break;
                            }
                        }
                    }
                }
            }

            // m_equips[i] shows equips[i], so the list can hold at most four slots.
            for (int i = 0; i < m_equips.Length; ++i) {
                GEquipPic gEquipPic = m_equips[i].GetComponent<GEquipPic>();
                Equip equip = equips[i];
                if (equip != null) {
                    gEquipPic.m_pic.SetActive(true);
                    gEquipPic.m_frame.SetActive(true);
                    EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(equip.typeId);
                    View.SetUISpriteName(gEquipPic.m_pic, equipCfg.atlas, equipCfg.picPath, false);
                    View.SetUISpriteName(gEquipPic.m_frame, EquipmentMgr.GetEquipFrameAtlasSprite(equipCfg.quality), false);
                    // The picture carries the equipment id for OnClickEquipPic. An empty slot gets
                    // -1, which that handler's equipId > 0 check rejects.
                    UIContext.Attach(gEquipPic.m_pic, equip.id);

                }
                else {
                    gEquipPic.m_pic.SetActive(false);
                    gEquipPic.m_frame.SetActive(false);
                    UIContext.Attach(gEquipPic.m_pic, -1);
                }
            }
        }
    }

    /// <summary>
    /// For the selected hero, shows a tip with the stat change and then redraws. For example, if
    /// bingli goes from 500 to 560 the tip gets +60. FillOldProp must run after the differences are
    /// computed, because it overwrites the snapshot. The detail popup is closed and mEquip cleared.
    /// </summary>
    private void OnHeroEquipChanged(long heroId) {
        if (mHero != null && mHero.Id == heroId) {
            HeroInfo heroInfo = Singleton<HeroMgr>.Instance.GetHero(heroId);
            PropChangeContext context = new PropChangeContext();
            context.bingli = mHero.getValue(2) - mOldProps[0];
            context.wuli = mHero.getValue(0) - mOldProps[1];
            context.zhili = mHero.getValue(1) - mOldProps[2];
            Utils.ShowPropChangeTip(context);

            FillEquip();
            FillOldProp();
            m_equipDetail.SetActive(false);
            m_mainHero.SetActive(true);
            mEquip = null;
            UpdateEquipHint();
        }
    }

    /// <summary>
    /// Chooses one item per equipment type from the pack plus the items the hero already wears,
    /// going through them in EquipCompare order. An item is taken unless a different worn item of
    /// its type has equal or higher quality; a skipped item leaves its type open for later ones.
    /// The chosen ids are put on only if at least one of them is not already worn.
    /// </summary>
    private void OnClickAutoEquip(UnityEngine.GameObject go) {
        if (mHero == null) {
            return;
        }

        if (IntroductionEvent.onClickAutoEquip != null) {
            IntroductionEvent.onClickAutoEquip();
        }

        long heroId = mHero.Id;
        HashSet<int> heroEquipIds = Singleton<EquipmentMgr>.Instance.GetHeroEquipIds(heroId);
        List<Equip> allEquips = new List<Equip>(Singleton<EquipmentMgr>.Instance.ListEquipInPack);

        // 添加不在包裹里却装备了的装备
        if (heroEquipIds != null) {
            foreach (int equipId in heroEquipIds) {
                allEquips.Add(Singleton<EquipmentMgr>.Instance.GetEquip(equipId));
            }
        }

        // 将装备按 装备类型，品质，等级 排序
        allEquips.Sort(new EquipCompare(EquipCompare.SortMethod.OnlyEquip));

        HashSet<int> handledEquipType = new HashSet<int>();
        HashSet<int> idleTypeSet = new HashSet<int>();
        foreach (Equip equip in allEquips) {
            EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(equip.typeId);
            // Once an item has been chosen for a type, later items of that type are ignored.
            if (handledEquipType.Contains(equipCfg.type)) {
                continue;
            }

            // 是否有同类型穿戴装备
            int sameTypeEquipId = 0;
            if (heroEquipIds != null) {
                foreach (int heroEquipId in heroEquipIds) {
                    // The candidate itself is skipped here, so a worn item is never compared with
                    // itself.
                    if (heroEquipId == equip.id) continue;
                    cfg.EquipmentCfg heroEquipCfg = cfg.EquipmentCfg.Get(Singleton<EquipmentMgr>.Instance.GetEquip(heroEquipId).typeId);
                    if (heroEquipCfg.type == equipCfg.type) {
                        sameTypeEquipId = heroEquipId;
                        break;
                    }
                }
            }

            if (sameTypeEquipId != 0) {
                cfg.EquipmentCfg sameTypeEquipCfg = cfg.EquipmentCfg.Get(Singleton<EquipmentMgr>.Instance.GetEquip(sameTypeEquipId).typeId);
                // Example: worn weapon of quality 3. A pack weapon of quality 3 is skipped, while
                // one of quality 4 is chosen.
                if (equipCfg.quality <= sameTypeEquipCfg.quality) {
                    continue;
                }
            }
            idleTypeSet.Add(equip.id);
            handledEquipType.Add(equipCfg.type);
        }

        if (idleTypeSet.Count == 0) {
            AlertBox.Show(TXT_NO_IDLE_EQUIP);
            return;
        }

        // When the hero wears nothing, any chosen item counts as a change. Otherwise the loop
        // stops at the first chosen id that is not already worn.
        bool hasChange = false;
        if (heroEquipIds != null) {
            foreach (int idleEquipId in idleTypeSet) {
                if (heroEquipIds.Contains(idleEquipId)) {
                    continue;
                }

                hasChange = true;
                break;
            }
        }
        else {
            hasChange = true;
        }

        if (hasChange) {
            Singleton<EquipmentMgr>.Instance.PutOnEquipment(heroId, idleTypeSet);
        }
        else {
            AlertBox.Show(TXT_NO_EQUIP_CHANGED);
        }
    }

    private void OnClickTakeOffEquip(GameObject go)
    {
        if (mHero != null && mEquip != null) {
            Singleton<EquipmentMgr>.Instance.TakeOffEquipment(mHero.Id, mEquip.id);
        }
    }

    /// <summary>
    /// Calls PutOnEquipment with a null set, and only when the hero wears at least one item.
    /// </summary>
    private void OnClickAutoPutoff(UnityEngine.GameObject go) {
        if (mHero != null) {
            HashSet<int> ids = Singleton<EquipmentMgr>.Instance.GetHeroEquipIds(mHero.Id);
            if (ids != null && ids.Count > 0) {
                Singleton<EquipmentMgr>.Instance.PutOnEquipment(mHero.Id, null);
            }
        }
    }

    /// <summary>
    /// The switch maps slots 0 to 3 onto the same type value, so arg.equipType equals the slot
    /// index; any other index leaves equipType at its default.
    /// </summary>
    private void OnClickEquipBase(UnityEngine.GameObject go) {
        if (mHero != null) {
            int index = UIContext.Get<int>(go);
            ChooseEquipPanel.ShowArg arg = new ChooseEquipPanel.ShowArg();
            arg.heroId = mHero.Id;
            switch (index)
            {
                case WUQI_INDEX:
                    arg.equipType = WUQI_INDEX;
                    break;
                case ZUOJI_INDEX:
                    arg.equipType = ZUOJI_INDEX;
                    break;
                case BINGFU_INDEX:
                    arg.equipType = BINGFU_INDEX;
                    break;
                case SHUJI_INDEX:
                    arg.equipType = SHUJI_INDEX;
                    break;
            }
            ViewManager.GetInstance().ShowModalView<ChooseEquipPanel>(-1, arg);
        }
    }

    // 装备查看详情
    private void OnClickEquipPic(UnityEngine.GameObject go) {
        // Empty slots carry -1 and ids that are no longer found give null; both cases simply
        // return to the hero card.
        int equipId = UIContext.Get<int>(go);
        Equip equip = null;
        if (equipId > 0) {
            equip = Singleton<EquipmentMgr>.Instance.GetEquip(equipId);
        }
        if (equip != null) {
            m_equipDetail.SetActive(true);
            m_mainHero.SetActive(false);
            FillEquipDetail(equip);
        } else {
            m_equipDetail.SetActive(false);
            m_mainHero.SetActive(true);
        }
    }

    /// <summary>
    /// Fills the equipment popup. The name is prefixed with the quality colour and suffixed with "
    /// +level" when the level is above 0, so level 3 gives "Name +3". Stat rows are packed upward
    /// in the order bingli, wuli, zhili, showing only positive values, and the remaining rows are
    /// hidden.
    /// </summary>
    private void FillEquipDetail(Equip equip) {
        mEquip = equip;
        EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(equip.typeId);
        int level = equip.level;
        int wuli = EquipmentMgr.GetWuli(equipCfg.id, level);
        int zhili = EquipmentMgr.GetZhili(equipCfg.id, level);
        int bingli = EquipmentMgr.GetBingli(equipCfg.id, level);

        int propIndex = 0;

        View.SetLabelText(txt_equipName, EquipmentMgr.GetEquipQualityColorString(equipCfg.quality) + equipCfg.name + (equip.level > 0 ? " +" + equip.level : ""));
        View.SetLabelText(txt_equipDesc, equipCfg.extraAttributeDesc);
        View.SetUISpriteName(m_equipDetailFrame, EquipmentMgr.GetEquipFrameAtlasSprite(equipCfg.quality), false);
        View.SetUISpriteName(m_equipDetailPic, equipCfg.atlas, equipCfg.picPath, false);
        View.SetUISpriteName(m_equipQualityPic, EquipmentMgr.GetEquipLabelAtlasSprite(equipCfg.quality), false);

        // Example: bingli 0, wuli 12, zhili 5. Row 0 shows the wuli label with "+12", row 1 shows
        // zhili with "+5", and any further rows are hidden. m_properties needs one row for each
        // positive stat.
        if (bingli > 0) {
            GEquipIncreaseProp gEquipIncreaseProp = m_properties[propIndex].GetComponent<GEquipIncreaseProp>();
            gEquipIncreaseProp.txt_property.SetActive(true);
            gEquipIncreaseProp.txt_title.SetActive(true);
            View.SetLabelText(gEquipIncreaseProp.txt_title, Utils.GetString(TXT_BINGLI_LABEL));
            View.SetLabelText(gEquipIncreaseProp.txt_property, "+" + bingli);
            ++propIndex;
        }

        if (wuli > 0) {
            GEquipIncreaseProp gEquipIncreaseProp = m_properties[propIndex].GetComponent<GEquipIncreaseProp>();
            gEquipIncreaseProp.txt_property.SetActive(true);
            gEquipIncreaseProp.txt_title.SetActive(true);
            View.SetLabelText(gEquipIncreaseProp.txt_title, Utils.GetString(TXT_WULI_LABEL));
            View.SetLabelText(gEquipIncreaseProp.txt_property, "+" + wuli);
            ++propIndex;
        }

        if (zhili > 0) {
            GEquipIncreaseProp gEquipIncreaseProp = m_properties[propIndex].GetComponent<GEquipIncreaseProp>();
            gEquipIncreaseProp.txt_property.SetActive(true);
            gEquipIncreaseProp.txt_title.SetActive(true);
            View.SetLabelText(gEquipIncreaseProp.txt_title, Utils.GetString(TXT_ZHILI_LABEL));
            View.SetLabelText(gEquipIncreaseProp.txt_property, "+" + zhili);
            ++propIndex;
        }

        for (int i = propIndex; i < m_properties.Length; ++i) {
            GEquipIncreaseProp gEquipIncreaseProp = m_properties[i].GetComponent<GEquipIncreaseProp>();
            gEquipIncreaseProp.txt_title.SetActive(false);
            gEquipIncreaseProp.txt_property.SetActive(false);
        }
    }

    private void OnClickCloseEquipDetail(UnityEngine.GameObject go) {
        m_equipDetail.SetActive(false);
        m_mainHero.SetActive(true);
    }

    // -------------------------升阶---------------------------
    private readonly static int[] EVOLVE_HERO_LEVEL = new int[5];
    /// <summary>
    /// Shows before and after columns for evolving: the stat change factors at the current evolve
    /// level and at the next, each formatted with one decimal place, so 2 shows as "2.0". Unless
    /// the hero is at the maximum, this reads propertyIncrease[EvolveLevel + 1]. It also shows the
    /// hunli cost and either the evolve button or the required-level tip.
    /// </summary>
    private void FillJinJie() {
        currentFunc = btn_jinjieOff;
        HideAll();
        if (mHero != null) {
            m_jinjie.SetActive(true);
            cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(mHero.TypeId);
            int quality = heroCfg.quality;
            cfg.HeroModelCfg model = cfg.HeroModelCfg.Get(heroCfg.modelId);
            View.SetUISpriteName(m_beforePic, model.headAtlas, model.headSprite, false);
            View.SetUISpriteName(m_beforeFrame, HeroMgr.GetHeadFrameName(heroCfg.quality), false);
            View.SetLabelText(txt_nameBefore, mHero.Name);
            View.SetLabelText(txt_bingLiBefore, string.Format("{0:F1}", heroCfg.propertyIncrease[mHero.EvolveLevel].bingliChange));
            View.SetLabelText(txt_wuLiBefore, string.Format("{0:F1}", heroCfg.propertyIncrease[mHero.EvolveLevel].wuliChange));
            View.SetLabelText(txt_zhiLiBefore, string.Format("{0:F1}", heroCfg.propertyIncrease[mHero.EvolveLevel].zhiliChange));

            // isMax uses equality, while OnClickEvolve and UpdateFunctionHint test for >=
            // HERO_EVOLVE_MAX_LEVEL.
            bool isMax = mHero.EvolveLevel == Consts.HERO_EVOLVE_MAX_LEVEL;
            m_arrow1.SetActive(!isMax);
            m_arrow2.SetActive(!isMax);
            m_arrow3.SetActive(!isMax);
            txt_maxJinjieTip.SetActive(isMax);

            View.SetUISpriteName(m_afterFrame, HeroMgr.GetHeadFrameName(heroCfg.quality), false);
            View.SetUISpriteName(m_afterPic, model.headAtlas, model.headSprite, false);
            if (!isMax) {
                View.SetLabelText(txt_nameAfter, mHero.GetNameByEvolveLevel(mHero.EvolveLevel + 1));
                View.SetLabelText(txt_bingLiAfter, string.Format("{0:F1}", heroCfg.propertyIncrease[mHero.EvolveLevel + 1].bingliChange));
                View.SetLabelText(txt_wuLiAfter, string.Format("{0:F1}", heroCfg.propertyIncrease[mHero.EvolveLevel + 1].wuliChange));
                View.SetLabelText(txt_zhiLiAfter, string.Format("{0:F1}", heroCfg.propertyIncrease[mHero.EvolveLevel + 1].zhiliChange));
                m_jinjieRequire.SetActive(true);
                int hunliCost = heroCfg.evolveCost[mHero.EvolveLevel];
                int hunli = Singleton<RoleMgr>.Instance.Hunli;
                if (hunli >= hunliCost) {
                    View.SetLabelText(txt_hunli, hunliCost + "/" + hunli);
                }
                else {
                    View.SetLabelText(txt_hunli, "[ff0000]" + hunliCost + "/" + hunli);
                }

                // The button appears only once the hero level reaches
                // EVOLVE_HERO_LEVEL[EvolveLevel]. Otherwise the tip shows that required level.
                bool hasEnough = mHero.Level >= EVOLVE_HERO_LEVEL[mHero.EvolveLevel];
                btn_jinjie.SetActive(hasEnough);
                View.SetLabelText(txt_jinjie_tip, Utils.GetString(EVOLVE_TIP_ID, new object[] { EVOLVE_HERO_LEVEL[mHero.EvolveLevel] }));
                txt_jinjie_tip.SetActive(!hasEnough);
            }
            else {
                m_jinjieRequire.SetActive(false);
                View.SetLabelText(txt_nameAfter, mHero.GetNameByEvolveLevel(mHero.EvolveLevel));
                View.SetLabelText(txt_bingLiAfter, "");
                View.SetLabelText(txt_wuLiAfter, "");
                View.SetLabelText(txt_zhiLiAfter, "");
                txt_jinjie_tip.SetActive(false);
                btn_jinjie.SetActive(false);
            }
        }
    }

    // ------------------------羁绊-----------------------------

    private void FillJiban() {
        currentFunc = btn_jibanOff;
        HideAll();
        if (mHero != null) {
            m_jiban.SetActive(true);
            HashSet<int> jibanIds = Singleton<HeroMgr>.Instance.GetLianXie(mHero.TypeId);
            if (jibanIds == null || jibanIds.Count == 0) {
                m_jiban.SetActive(false);
                return;
            }

            int index = 0;
            List<int> jibanList = new List<int>(jibanIds);
            jibanList.Sort();
            foreach (int jibanId in jibanList) {
                cfg.HeroLianXieCfg jibanCfg = cfg.HeroLianXieCfg.Get(jibanId);
                m_jibans[index].SetActive(true);
                bool activeForever = Singleton<HeroMgr>.Instance.GetLianXie(mHero.Id, null, null).Contains(jibanId);
                GJiBanName gJiBanName = m_jibans[index].GetComponent<GJiBanName>();
                View.SetLabelText(gJiBanName.txt_name, jibanCfg.name, 
                    activeForever ? new Color(0xF0 / 255.0f, 0xDC / 255.0f, 0xA8 / 255.0f) : new Color(0x91 / 255.0f, 0x5C / 255.0f, 0x29 / 255.0f));
                View.SetCheckbox(gJiBanName.ckb_jb, index == 0);
                gJiBanName.m_notActive.SetActive(!activeForever);
                if (index == 0)
                {
                    FillJiBanDetail(jibanId);
                    mJibanId = jibanId;
                }
                UIContext.Attach(gJiBanName.ckb_jb, jibanId);
                ++index;
            }

            for (int i = index; i < m_jibans.Length; ++i)
            {
                m_jibans[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Does nothing once the selected jiban is permanently active. When no eligible hero of the
    /// clicked type exists, it opens DropFromPanel for that type. Otherwise it opens the picker,
    /// filtering out heroes in the formation, the target hero, heroes of other types and heroes
    /// exploiting a mine, with locked heroes excluded.
    /// </summary>
    private void OnClickJibanHero(UnityEngine.GameObject go)
    {
        if (Singleton<HeroMgr>.Instance.IsActiveForever(mHero.Id, mJibanId)) {
            return;
        }

        int heroTypId = UIContext.Get<int>(go);
        int availableSize = GetAvailableHeroSize(heroTypId);
        if (availableSize == 0) {
            DropFromContext arg = new DropFromContext();
            arg.IdType = DropFromContext.IDType.Hero;
            arg.id = heroTypId;
            arg.parentPanelType = typeof(HeroPanel);
            ViewManager.GetInstance().ShowModalView<DropFromPanel>(-1, arg);
            return;
        }

        HeroSelectArg arg2 = new HeroSelectArg();
        HashSet<long> selectedHeros = null;
        // Preselects the hero already chosen for this slot, so reopening the picker shows the
        // current choice.
        if (mDicHeroType2Id.ContainsKey(heroTypId)) {
            long id = mDicHeroType2Id[heroTypId];
            selectedHeros = new HashSet<long>();
            selectedHeros.Add(id);
        }
        arg2.cmp = HeroJibanCmp;
        arg2.selectedHeros = selectedHeros;
        arg2.filterHeros = Singleton<FormationMgr>.Instance.GetHerosInFormation();
        arg2.filterHeros.Add(mHero.Id);
        arg2.selectMax = 1;
        arg2.includeLocked = false;
        foreach (HeroInfo info in Singleton<HeroMgr>.Instance.GetAll().Values) {
            if (info.Cfg.id != heroTypId || Singleton<MineMgr>.Instance.IsHeroExploiting(info.Id)) {
                arg2.filterHeros.Add(info.Id);
            }
        }
        arg2.onSelectFinished = OnSelectMaterialCards;
        // Saved for OnSelectMaterialCards, whose callback carries no arguments.
        mHeroTypeId = heroTypId;
        ShowChildView<HeroSelectPanel>(-1, arg2);
    }

    /// <summary>
    /// Stores the picked hero for the slot's type, or drops the entry when the pick is empty. It
    /// then redraws the slot whose attached type matches: with a pick it shows the hero's level and
    /// hides the plus, and without one it shows the plus and clears the level. The picker only
    /// offers heroes of mHeroTypeId, so selected.TypeId and mHeroTypeId agree.
    /// </summary>
    private void OnSelectMaterialCards()
    {
        List<HeroInfo> heroInfos = HeroSelectPanel.GetAndResetSelected();
        HeroInfo selected = null;
        if (heroInfos != null && heroInfos.Count > 0) {
            selected = heroInfos[0];
        }

        if (mDicHeroType2Id.ContainsKey(mHeroTypeId)) {
            mDicHeroType2Id.Remove(mHeroTypeId);
        }

        bool selectSuccess = false;
        if (selected != null)
        {
            mDicHeroType2Id[selected.TypeId] = selected.Id;
            selectSuccess = true;
        }

        for (int i = 0; i < m_materials.Length; ++i)
        {
            GJiBan gJiBan = m_materials[i].GetComponent<GJiBan>();
            cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(mHeroTypeId);
            cfg.HeroModelCfg model = cfg.HeroModelCfg.Get(heroCfg.modelId);
            if (UIContext.Get<int>(gJiBan.m_head) == mHeroTypeId)
            {
                View.SetUISpriteName(gJiBan.m_head, model.headAtlas, model.headSprite, !selectSuccess);
                gJiBan.m_plus.SetActive(!selectSuccess);
                if (selectSuccess)
                {
                    View.SetLabelText(gJiBan.txt_level, selected.Level.ToString());
                }
                else
                {
                    View.SetLabelText(gJiBan.txt_level, "");
                }
                
                // On success the loop stops at the matching slot. Without a pick it goes on to
                // every slot so each plus animation gets reset.
                if (selectSuccess)
                {
                    break;
                }
            }

            if (!selectSuccess)
            {
                // 此句无意义只为解决函数调用后无法使用灰度图片
                UIAlphaAnimation alphaAni = gJiBan.m_plus.GetComponent<UIAlphaAnimation>();
                alphaAni.Reset();
            }
        }
    }
    
    /// <summary>
    /// Choosing a different jiban discards the materials picked for the previous one; clicking the
    /// same jiban keeps them.
    /// </summary>
    private void OnClickJibanName(UnityEngine.GameObject go) {
        int jiban = UIContext.Get<int>(go);
        if (mJibanId != jiban) {
            mDicHeroType2Id.Clear();
        }
        mJibanId = jiban;
        FillJiBanDetail(jiban);
    }

    /// <summary>
    /// Counts the heroes that could fill a slot of this type: matching config id, not the target,
    /// unlocked, not in the formation and not exploiting a mine. A result of 0 sends the player to
    /// DropFromPanel and hides the slot's plus.
    /// </summary>
    private int GetAvailableHeroSize(int heroTypId)
    {
        int availableSize = 0;
        foreach (HeroInfo info in Singleton<HeroMgr>.Instance.GetAll().Values)
        {
            if (info.Id == mHero.Id || info.Cfg.id != heroTypId || info.Locked || Singleton<FormationMgr>.Instance.IsHeroInFormation(info.Id) || Singleton<MineMgr>.Instance.IsHeroExploiting(info.Id))
            {
                continue;
            }
            ++availableSize;
        }
        return availableSize;
    }

    /// <summary>
    /// Fills the detail view for one jiban. It shows its name, its effect, a status picture, either
    /// the activate button or a tip, and one material slot for each required hero type other than
    /// mHero's own. The slots start empty (blank level, head drawn with the same final flag
    /// OnSelectMaterialCards passes for an empty pick), because this method does not read
    /// mDicHeroType2Id.
    /// </summary>
    private void FillJiBanDetail(int jiBanId) {
        cfg.HeroLianXieCfg jiBanCfg = cfg.HeroLianXieCfg.Get(jiBanId);
        View.SetLabelText(txt_jibanName, jiBanCfg.name);
        View.SetLabelText(txt_jiBanDesc, jiBanCfg.effect);
        HashSet<int> jibanHeroIds = Singleton<HeroMgr>.Instance.GetLianXieHeroes(jiBanCfg.id);
        jibanHeroIds.Remove(mHero.TypeId);

        // 是否满足羁绊
        HashSet<int> activedSet = Singleton<HeroMgr>.Instance.GetLianXie(mHero.Id, null, null);
        bool activeForever = Singleton<HeroMgr>.Instance.IsActiveForever(mHero.Id, jiBanId);
        // Not in the active set: no picture. Active and also permanently active: the forever
        // picture. Otherwise: the formation picture.
        if (!activedSet.Contains(jiBanId))
        {
            m_foreverJibanPic.SetActive(false);
            m_formJibanPic.SetActive(false);
        }
        else
        {
            m_foreverJibanPic.SetActive(activeForever);
            m_formJibanPic.SetActive(!activeForever);
        }

        int jibanSize = GetLeftJibanSize();

        HashSet<int> foreverActivedSet = Singleton<HeroMgr>.Instance.GetForeverLianXie(mHero.Id);
        if (foreverActivedSet != null && foreverActivedSet.Contains(jiBanId)) {
            btn_activeJiban.SetActive(false);
            m_tip.SetActive(false);
        }
        else {
            // Example: the hero config lists 2 jiban ids and MAX_JIBAN is 3, so validSize is 2.
            // With 2 already permanently active, the MAX_JIBAN tip appears.
            int foreverActivedSetSize = foreverActivedSet == null ? 0 : foreverActivedSet.Count;
            int validSize = System.Math.Min(Consts.MAX_JIBAN, mHero.Cfg.lianXieIds.Count);
            if (foreverActivedSetSize >= validSize) {
                m_tip.SetActive(true);
                View.SetLabelText(txt_tip, Utils.GetString(MAX_JIBAN));
                btn_activeJiban.SetActive(false);
            }
            else if (jibanSize <= 0) {
                m_tip.SetActive(true);
                string levelTip = string.Empty;
                int level = mHero.EvolveLevel;
                // Picks the tip for the next evolve threshold the hero has not reached. levelTip
                // stays empty if all three thresholds have been passed.
                if (level < Consts.ACTIVE_JIBAN1_EVOVLE_LEVEL) {
                    levelTip = Consts.ACTIVE_JIBAN1_TIP;
                }
                else if (level < Consts.ACTIVE_JIBAN2_EVOVLE_LEVEL) {
                    levelTip = Consts.ACTIVE_JIBAN2_TIP;
                }
                else if (level < Consts.ACTIVE_JIBAN3_EVOVLE_LEVEL) {
                    levelTip = Consts.ACTIVE_JIBAN3_TIP;
                }
                View.SetLabelText(txt_tip, Utils.GetString(NOT_ENOUGH_EVLOLVE_LEVEL, levelTip));
                btn_activeJiban.SetActive(false);
            }
            else {
                m_tip.SetActive(false);
                btn_activeJiban.SetActive(true);
            }
        }

        int index = 0;
        foreach (int heroTypId in jibanHeroIds) {
            m_materials[index].SetActive(true);
            GJiBan gJiBan = m_materials[index].GetComponent<GJiBan>();

            cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(heroTypId);
            View.SetLabelText(gJiBan.txt_name, heroCfg.name);
            cfg.HeroModelCfg model = cfg.HeroModelCfg.Get(heroCfg.modelId);
            UIContext.Attach(gJiBan.m_head, heroTypId);
            View.SetUISpriteName(gJiBan.m_head, model.headAtlas, model.headSprite, true);
            View.SetUISpriteName(gJiBan.m_frame, HeroMgr.GetHeadFrameName(heroCfg.quality), false);
            // The plus appears only when the jiban is not yet permanent, free slots remain and
            // some hero can fill this type.
            bool showPlus = !activeForever && jibanSize > 0 && GetAvailableHeroSize(heroTypId) != 0;
            gJiBan.m_plus.SetActive(showPlus);
            UIAlphaAnimation alphaAni = gJiBan.m_plus.GetComponent<UIAlphaAnimation>();
            alphaAni.Reset();
            View.SetLabelText(gJiBan.txt_level, "");
            ++index;
        }
        for (int i = index; i < m_materials.Length; ++i) {
            m_materials[i].SetActive(false);
        }
    }

    /// <summary>
    /// Free permanent jiban slots equal the unlocked maximum minus the number already permanently
    /// active. For example, a maximum of 2 with 1 permanent leaves 1.
    /// </summary>
    private int GetLeftJibanSize() {
        int max = GetMaxJibanSize();
        int forever = Singleton<HeroMgr>.Instance.GetForeverLianXie(mHero.Id).Count;
        return max - forever;
    }

    /// <summary>
    /// Rebuilds and re-sorts the hero list after a server result, refreshes the count label, and
    /// finds mHero's new position so the strip scrolls to it. If mHero is no longer in the list,
    /// the index equals the list's count.
    /// </summary>
    private void UpdateList() {
        heroes.Clear();
        heroes = new List<HeroInfo>(Singleton<HeroMgr>.Instance.getAllList());
        heroes.Sort(HeroColorZhanliDecreaseCmp);
        int hero_num = heroes.Count;
        int heroNumMax = Singleton<RoleMgr>.Instance.HeroNumMax;    
        View.SetLabelText(txt_heroNum, "" + hero_num + "/" + heroNumMax);        
        int i = 0;
        foreach (HeroInfo info in heroes) {
            if (info.Id == mHero.Id) {
                break;
            }
            ++i;
        }
        mIndex = i;
        FillAllHeroes();
    }

    /// <summary>
    /// Unlocks permanent jiban slots by evolve level: below ACTIVE_JIBAN1 none, then MAX_JIBAN - 2,
    /// MAX_JIBAN - 1 and MAX_JIBAN, each capped by the number of ids in the config. For example, at
    /// the ACTIVE_JIBAN2 level with 4 ids and MAX_JIBAN 3, the result is min(4, 2) = 2.
    /// UpdateFunctionHint repeats these tiers inline, so both must change together.
    /// </summary>
    private int GetMaxJibanSize() {
        int size = 0;
        int max = mHero.Cfg.lianXieIds.Count;
        int level = mHero.EvolveLevel;
        if (level >= Consts.ACTIVE_JIBAN3_EVOVLE_LEVEL) {
            size = System.Math.Min(max, Consts.MAX_JIBAN);
        }
        else if (level >= Consts.ACTIVE_JIBAN2_EVOVLE_LEVEL) {
            size = System.Math.Min(max, Consts.MAX_JIBAN - 1);
        }
        else if (level >= Consts.ACTIVE_JIBAN1_EVOVLE_LEVEL) {
            size = System.Math.Min(max, Consts.MAX_JIBAN - 2);
        }
        return size;
    }

    /// <summary>
    /// Shows the On button and hides the Off button of the chosen tab, and does the reverse for
    /// every other pair. Example: for [propOn, propOff, skillOn, skillOff] and index 1, propOn is
    /// hidden, propOff shown, skillOn shown and skillOff hidden. It also refreshes hints and brings
    /// the hero card back from under the equipment popup.
    /// </summary>
    private void FlipFunc(int index)
    {
        for (int i = 0, len = activedFuncList.Count; i < len; ++i)
        {
            UnityEngine.GameObject obj = activedFuncList[i];
            if (UIContext.Get<int>(obj) != index)
            {
                obj.SetActive(i % 2 != 0);
            }
            else
            {
                obj.SetActive(i % 2 == 0);
            }
        }
        UpdateFunctionHint();
        m_mainHero.SetActive(true);
    }

    /// <summary>
    /// Records the clicked button as current and reports whether it changed. Fill* methods set
    /// currentFunc too, so a tab opened by FillFuctionArea also ignores a repeated click.
    /// </summary>
    private bool ShouldFlipFunc(UnityEngine.GameObject go) {
        if (go == currentFunc)
        {
            return false;
        }
        currentFunc = go;
        return true;
    }

    /// <summary>
    /// Hides only the six content areas. The equipment popup lives inside m_equip and disappears
    /// with it.
    /// </summary>
    private void HideAll()
    {
        m_equip.SetActive(false);
        m_jiban.SetActive(false);
        m_jinjie.SetActive(false);
        m_property.SetActive(false);
        m_skill.SetActive(false);
        m_xiuLian.SetActive(false);
    }

    // ---------------------技能-------------------------------

    private void FillSkill() {
        currentFunc = btn_skillOff;
        HideAll();
        if (mHero != null) {
            m_skill.SetActive(true);
            bool inFormation = Singleton<FormationMgr>.Instance.IsHeroInFormation(mHero.Id);
            for (int i = 0; i < mHero.Skills.Count; ++i) {
                m_skills[i].SetActive(true);
                
                GHeroSkill gHeroSkill = m_skills[i].GetComponent<GHeroSkill>();
                int skillId = mHero.Skills[i];
                cfg.SkillCfg skillCfg = Singleton<HeroMgr>.Instance.GetSkillCfg(skillId);
                bool isMainHeroSkill = skillCfg is cfg.MainHeroSkillCfg;
                gHeroSkill.txt_level.SetActive(!isMainHeroSkill);
                View.SetLabelText(gHeroSkill.txt_level, skillCfg.level.ToString());
                View.SetCheckbox(gHeroSkill.ckb_skill, i == 0);
                if (i == 0) {
                    FillSkillDetail(skillCfg);
                }

                // The per-skill hint requires three things: a next level exists, money covers the
                // cost, and the hero level reaches the skill's heroLevel. It shows only while the
                // hero is in the formation, and UpdateSkillHint uses the same formula.
                bool enoughMoney = skillCfg.nextLevelSkillId > 0 && Singleton<RoleMgr>.Instance.Money >= skillCfg.upgradeSkillMoney;
                bool showLevelHint = mHero.Level >= skillCfg.heroLevel;
                gHeroSkill.m_hint.SetActive(inFormation && enoughMoney && showLevelHint);
                UIContext.Attach(gHeroSkill.ckb_skill, skillCfg.id);
                View.SetUISpriteName(gHeroSkill.m_skillIcon, skillCfg.iconAtlas, skillCfg.iconSprite, false);
            }
            for (int i = mHero.Skills.Count; i < m_skills.Length; ++i) {
                m_skills[i].SetActive(false);
            }
        }
    }

    private void OnClickSkillIcon(UnityEngine.GameObject go) {
        int skillId = UIContext.Get<int>(go);
        cfg.SkillCfg skillCfg = Singleton<HeroMgr>.Instance.GetSkillCfg(skillId);
        FillSkillDetail(skillCfg);
        mSkillId = skillId;
    }

    /// <summary>
    /// Fills the skill detail area and sets mSkillId. The cost is shown in yellow when affordable,
    /// in red when not, and left blank when the cost is 0; for example, cost 2000 with 1500 money
    /// gives "[ff0000]2000". Without a next skill config it switches to the MAX layout and hides
    /// the upgrade block.
    /// </summary>
    private void FillSkillDetail(cfg.SkillCfg skillCfg) {
        long needMoney = skillCfg.upgradeSkillMoney;
        long money = Singleton<RoleMgr>.Instance.Money;
        bool hasEnoughMoney = money >= needMoney;
        string tip = string.Empty;
        mSkillId = skillCfg.id;
        View.SetLabelText(txt_currentlMoney, Singleton<RoleMgr>.Instance.Money.ToString());
        if (skillCfg.upgradeSkillMoney > 0) {
            if (hasEnoughMoney) {
                tip = "[ffde59]" + needMoney;
            }
            else {
                tip = "[ff0000]" + needMoney;
            }

        }
        View.SetLabelText(txt_upgradeSkillMoney, tip);

        View.SetLabelText(txt_skillType, Singleton<HeroMgr>.Instance.GetSkillTypeStr(skillCfg.id));
        View.SetLabelText(txt_skillDesc, skillCfg.desc);

        int nextSkillId = skillCfg.nextLevelSkillId;
        cfg.SkillCfg nextSkillCfg = Singleton<HeroMgr>.Instance.GetSkillCfg(nextSkillId);
        if (nextSkillCfg != null) {
            View.SetLabelText(txt_nextLevel, nextSkillCfg.desc);
            m_upgrade.SetActive(true);
            m_spriteNextLevel.SetActive(true);
            txt_nextLevel.SetActive(true);
            View.SetLabelText(txt_skillName, skillCfg.name + " Lv" + skillCfg.level);
            txt_nextSkillTip.SetActive(true);
            txt_nextSkillLevel.SetActive(true);
            // The level shown is this skill's heroLevel, the same requirement OnClickUpgradeSkill
            // checks before sending.
            View.SetLabelText(txt_nextSkillLevel, "Lv" + skillCfg.heroLevel);
        }
        else {
            m_upgrade.SetActive(false);
            View.SetLabelText(txt_nextLevel, "Max");
            m_spriteNextLevel.SetActive(false);
            txt_nextLevel.SetActive(false);
            View.SetLabelText(txt_skillName, skillCfg.name + " MAX");
            txt_nextSkillTip.SetActive(false);
            txt_nextSkillLevel.SetActive(false);
        }
    }

    // ------------------------ allHeroes --------------------------------

    private void FillMainHero() {
        if (mHero == null) {
            m_mainHero.SetActive(false);
        } else {
            m_mainHero.SetActive(true);
            Utils.FillHeroCard(m_hero, mHero, true);
        }
        FillOldProp();
    }

    /// <summary>
    /// Keeps the snapshot order bingli, wuli, zhili, which OnHeroEquipChanged depends on. Without a
    /// hero the snapshot is all zeros.
    /// </summary>
    private void FillOldProp()
    {
        if (mHero != null)
        {
            int bingli = mHero.getValue(2);
            mOldProps[0] = bingli;
            int wuli = mHero.getValue(0);
            mOldProps[1] = wuli;
            int zhili = mHero.getValue(1);
            mOldProps[2] = zhili;
        }
        else
        {
            mOldProps[0] = 0;
            mOldProps[1] = 0;
            mOldProps[2] = 0;
        }
    }

    // 根据武将类型判断哪些功能可用
    private void FillFuctionArea() {
        if (mHero != null) {
            // Starts at PROPERTY_INDEX, which is always available; each later check only moves it
            // to a tab the hero can use.
            int toFlip = 0;
            activedFuncList.Clear();
            activedFuncList.Add(btn_propertyOn);
            activedFuncList.Add(btn_propertyOff);
            cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(mHero.TypeId);
            if (heroCfg.hasSkill) {
                activedFuncList.Add(btn_skillOn);
                activedFuncList.Add(btn_skillOff);
                if (funcIndex == SKILL_INDEX) {
                    toFlip = SKILL_INDEX;
                }
            }

            if (heroCfg.canEquip) {
                activedFuncList.Add(btn_equipOn);
                activedFuncList.Add(btn_equipOff);
                if (funcIndex == EQUIP_INDEX) {
                    toFlip = EQUIP_INDEX;
                }
            }

            if (heroCfg.hasJiban) {
                activedFuncList.Add(btn_jibanOn);
                activedFuncList.Add(btn_jibanOff);
                if (funcIndex == JIBAN_INDEX) {
                    toFlip = JIBAN_INDEX;
                }
            }

            if (heroCfg.canEvolve && mHero.Level >= Consts.HERO_EVOLVE1_HERO_LEVEL) {
                activedFuncList.Add(btn_jinjieOn);
                activedFuncList.Add(btn_jinjieOff);
                if (funcIndex == EVOLVE_INDEX) {
                    toFlip = EVOLVE_INDEX;
                }
                else {
                    // For evolve and xiulian the Off button's visibility is set in these branches,
                    // so the block below only sets their On buttons.
                    btn_jinjieOff.SetActive(true);
                }
            }
            else {
                btn_jinjieOff.SetActive(false);
            }

            if (heroCfg.canXiuLian && mHero.Level >= Consts.OPEN_XIU_LIAN_LEVEL) {
                activedFuncList.Add(btn_operationOn);
                activedFuncList.Add(btn_operationOff);
                if (funcIndex == XIULIAN_INDEX) {
                    toFlip = XIULIAN_INDEX;
                }
                else {
                    btn_operationOff.SetActive(true);
                }
            }
            else {
                btn_operationOff.SetActive(false);
            }

            btn_propertyOn.SetActive(toFlip == PROPERTY_INDEX);
            btn_propertyOff.SetActive(toFlip != PROPERTY_INDEX);

            btn_skillOn.SetActive(toFlip == SKILL_INDEX);
            btn_skillOff.SetActive(heroCfg.hasSkill && toFlip != SKILL_INDEX);

            btn_equipOn.SetActive(toFlip == EQUIP_INDEX);
            btn_equipOff.SetActive(heroCfg.canEquip && toFlip != EQUIP_INDEX);

            btn_jibanOn.SetActive(toFlip == JIBAN_INDEX);
            btn_jibanOff.SetActive(heroCfg.hasJiban && toFlip != JIBAN_INDEX);

            btn_jinjieOn.SetActive(toFlip == EVOLVE_INDEX);

            btn_operationOn.SetActive(toFlip == XIULIAN_INDEX);

            switch (toFlip) {
                case PROPERTY_INDEX:
                    FillProperty();
                    break;
                case SKILL_INDEX:
                    FillSkill();
                    break;
                case EQUIP_INDEX:
                    FillEquip();
                    break;
                case JIBAN_INDEX:
                    FillJiban();
                    break;
                case EVOLVE_INDEX:
                    FillJinJie();
                    break;
                case XIULIAN_INDEX:
                    FillXiuLian();
                    break;
            }
            // Example: funcIndex was EQUIP_INDEX but the new hero's canEquip is false. toFlip
            // stays PROPERTY_INDEX, the property tab opens and funcIndex becomes PROPERTY_INDEX.
            funcIndex = toFlip;
            UpdateFunctionHint();
        }
    }

    /// <summary>
    /// A slot gets a hint only when nothing of that type is worn and EquipmentMgr reports a usable
    /// item of that type.
    /// </summary>
    private bool ShowEquipTip(int equipType) {
        HashSet<int> equipIds = Singleton<EquipmentMgr>.Instance.GetHeroEquipIds(mHero.Id);
        foreach (int equipId in equipIds) {
            Equip equip = Singleton<EquipmentMgr>.Instance.GetEquip(equipId);
            EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(equip.typeId);
            if (equipCfg.type == equipType) {
                return false;
            }
        }
        return Singleton<EquipmentMgr>.Instance.HasAvailableEquip(equipType);
    }

    /// <summary>
    /// Reads each slot's type from the index attached to its base in onInit. Hints show only while
    /// the hero is in the formation.
    /// </summary>
    private void UpdateEquipHint() {
        bool inFormation = Singleton<FormationMgr>.Instance.IsHeroInFormation(mHero.Id);

        for (int i = 0; i < m_equips.Length; ++i) {
            GEquipPic gEquipPic = m_equips[i].GetComponent<GEquipPic>();
            int posIndex = UIContext.Get<int>(gEquipPic.m_base);
            switch (posIndex)
            {
                case WUQI_INDEX:
                    gEquipPic.m_hint.SetActive(inFormation && ShowEquipTip(WUQI_INDEX));
                    break;
                case ZUOJI_INDEX:
                    gEquipPic.m_hint.SetActive(inFormation && ShowEquipTip(ZUOJI_INDEX));
                    break;
                case BINGFU_INDEX:
                    gEquipPic.m_hint.SetActive(inFormation && ShowEquipTip(BINGFU_INDEX));
                    break;
                case SHUJI_INDEX:
                    gEquipPic.m_hint.SetActive(inFormation && ShowEquipTip(SHUJI_INDEX));
                    break;
            }
        }
    }

    private void UpdateSkillHint() {
        bool inFormation = Singleton<FormationMgr>.Instance.IsHeroInFormation(mHero.Id);
        for (int i = 0; i < mHero.Skills.Count; ++i) {
            GHeroSkill gHeroSkill = m_skills[i].GetComponent<GHeroSkill>();
            int skillId = mHero.Skills[i];
            cfg.SkillCfg skillCfg = Singleton<HeroMgr>.Instance.GetSkillCfg(skillId);
            bool enoughMoney = skillCfg.nextLevelSkillId > 0 && Singleton<RoleMgr>.Instance.Money >= skillCfg.upgradeSkillMoney;
            bool showLevelHint = mHero.Level >= skillCfg.heroLevel;
            gHeroSkill.m_hint.SetActive(inFormation && enoughMoney && showLevelHint);
        }
    }

    /// <summary>
    /// Heroes outside the formation get no hints at all. Otherwise each tab's hint shows only while
    /// its Off button is active, which means the tab exists and is not the one open, and only when
    /// its action could succeed now.
    /// </summary>
    private void UpdateFunctionHint() {
        if (!Singleton<FormationMgr>.Instance.IsHeroInFormation(mHero.Id)) {
            m_skillHint.SetActive(false);
            m_equiplHint.SetActive(false);
            m_jinjieHint.SetActive(false);
            m_jibanHint.SetActive(false);
            m_xiulianHint.SetActive(false);
            return;
        }

        UpdateEquipHint();
        UpdateSkillHint();

        if (!btn_skillOff.activeSelf) {
            m_skillHint.SetActive(false);
        }
        else {
            bool skillHintShow = false;

            foreach (int skillId in mHero.Skills) {
                cfg.SkillCfg skillCfg = Singleton<HeroMgr>.Instance.GetSkillCfg(skillId);
                if (skillCfg.nextLevelSkillId > 0 && mHero.Level >= skillCfg.heroLevel && Singleton<RoleMgr>.Instance.Money >= skillCfg.upgradeSkillMoney) {
                    skillHintShow = true;
                    break;
                }
            }
            m_skillHint.SetActive(skillHintShow);
        }

        if (!btn_equipOff.activeSelf) {
            m_equiplHint.SetActive(false);
        }
        else {
            m_equiplHint.SetActive(Singleton<EquipmentMgr>.Instance.HasAvailableEquipForHero(mHero.Id));
        }

        if (!btn_jinjieOff.activeSelf) {
            m_jinjieHint.SetActive(false);
        }
        else {
            bool hint = false;
            // The evolve hint needs the hero below the maximum evolve level, at the required hero
            // level, and with hunli at least the next cost.
            if (mHero.EvolveLevel < Consts.HERO_EVOLVE_MAX_LEVEL && mHero.Level >= EVOLVE_HERO_LEVEL[mHero.EvolveLevel]) {
                cfg.HeroCfg heroCfg = mHero.Cfg;
                int hunliCost = heroCfg.evolveCost[mHero.EvolveLevel];
                if (Singleton<RoleMgr>.Instance.Hunli >= hunliCost) {
                    hint = true;
                }
            }
            m_jinjieHint.SetActive(hint);
        }

        if (!btn_jibanOff.activeSelf) {
            m_jibanHint.SetActive(false);
        }
        else {
            bool jibanHint = false;
            // Starts from every jiban id in the hero config, removes those already permanent, and
            // shows the hint if any remaining jiban has, for each other required type, at least
            // one hero passing the same checks as GetAvailableHeroSize.
            HashSet<int> activedLianXie = new HashSet<int>(mHero.Cfg.lianXieIds);
            if (activedLianXie.Count > 0) {
                int max = 0;
                int level = mHero.EvolveLevel;
                cfg.HeroCfg heroCfg = mHero.Cfg;
                if (level >= Consts.ACTIVE_JIBAN3_EVOVLE_LEVEL) {
                    max = System.Math.Min(heroCfg.lianXieIds.Count, Consts.MAX_JIBAN);
                }
                else if (level >= Consts.ACTIVE_JIBAN2_EVOVLE_LEVEL) {
                    max = System.Math.Min(heroCfg.lianXieIds.Count, Consts.MAX_JIBAN - 1);
                }
                else if (level >= Consts.ACTIVE_JIBAN1_EVOVLE_LEVEL) {
                    max = System.Math.Min(heroCfg.lianXieIds.Count, Consts.MAX_JIBAN - 2);
                }

                HashSet<int> foreverActived = Singleton<HeroMgr>.Instance.GetForeverLianXie(mHero.Id);
                // The hint is considered only while unlocked permanent slots remain.
                if (max > 0 && foreverActived.Count < max) {
                    // 去除已经永久激活的
                    foreach (int actived in foreverActived) {
                        activedLianXie.Remove(actived);
                    }
                    foreach (int actived in activedLianXie) {
                        cfg.HeroLianXieCfg lianXieCfg = cfg.HeroLianXieCfg.Get(actived);
                        HashSet<int> heroTypeIds = new HashSet<int>(lianXieCfg.heroTypeIds);
                        heroTypeIds.Remove(mHero.TypeId);
                        bool enoughHeros = true;
                        foreach (int heroTypeId in heroTypeIds) {
                            // 判断是否有这样的武将
                            bool hasHero = false;
                            foreach (HeroInfo info in Singleton<HeroMgr>.Instance.getAllList()) {
                                if (info.Id != mHero.Id && info.Cfg.id == heroTypeId && !info.Locked && !Singleton<FormationMgr>.Instance.IsHeroInFormation(info.Id) && !Singleton<MineMgr>.Instance.IsHeroExploiting(info.Id)) {
                                    hasHero = true;
                                    break;
                                }
                            }

                            if (!hasHero) {
                                enoughHeros = false;
                                break;
                            }
                        }

                        if (enoughHeros) {
                            jibanHint = true;
                            break;
                        }
                    }
                }
            }
            m_jibanHint.SetActive(jibanHint);
        }

        if (!btn_xiuLian.activeSelf) {
            m_xiulianHint.SetActive(false);
        }
        else {
            bool xiulianHint = false;
            // Any other unlocked hero of the same quality that is outside the formation and not
            // exploiting a mine turns the hint on; the loop does not stop at the first match.
            if (mHero.XiuLianLevel < Consts.MAX_XIU_LIAN_LEVEL && mHero.Level >= Consts.OPEN_XIU_LIAN_LEVEL) {
                int quality = mHero.Cfg.quality;
                // 判断是否有这样的武将
                foreach (HeroInfo info in Singleton<HeroMgr>.Instance.getAllList()) {
                    if (info.Id != mHero.Id && info.Cfg.quality == quality && !info.Locked && !Singleton<FormationMgr>.Instance.IsHeroInFormation(info.Id) && !Singleton<MineMgr>.Instance.IsHeroExploiting(info.Id)) {
                        xiulianHint = true;
                    }
                }
            }
            m_xiulianHint.SetActive(xiulianHint);
        }
    }

    /// <summary>
    /// Finds the widget whose attached id equals the old skill id and animates only that one, since
    /// the reply names the skill that was replaced.
    /// </summary>
    private void OnSUpgradeSkill(practice.msg.SUpgradeSkill msg) {
        if (mHero != null && msg.heroId == mHero.Id) {
            for (int i = 0; i < mHero.Skills.Count; ++i) {
                GHeroSkill gHeroSkill = m_skills[i].GetComponent<GHeroSkill>();

                int skillId = UIContext.Get<int>(gHeroSkill.ckb_skill);
                if (skillId == msg.oldSkillId) {
                    StartCoroutine(UpgradeSkillAnimation(msg, gHeroSkill));
                    StartCoroutine(Utils.FlickEffect(new UnityEngine.GameObject[] { gHeroSkill.m_effect_jinengshengji }, 1.0f));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Blocks input for 1 second, then swaps the widget to the new skill. It attaches the new id,
    /// so later clicks and upgrades use it, and redraws the level, icon and detail; FillSkillDetail
    /// also moves mSkillId to the new id. Then it restores the saved event mask and refreshes the
    /// skill hints.
    /// </summary>
    IEnumerator UpgradeSkillAnimation(practice.msg.SUpgradeSkill msg, GHeroSkill gHeroSkill) {
        View.EnableButton(btn_upgradeSkill, false);

        //锁住屏幕
        int eventMask = (int)ViewManager.GetInstance().uiCamera.eventReceiverMask;
        ViewManager.GetInstance().uiCamera.eventReceiverMask = 0;

        yield return new WaitForSeconds(1.0f);
        cfg.SkillCfg skillCfg = Singleton<HeroMgr>.Instance.GetSkillCfg(msg.newSkillId);
        UIContext.Attach(gHeroSkill.ckb_skill, msg.newSkillId);
        View.SetLabelText(gHeroSkill.txt_level, skillCfg.level.ToString());
        FillSkillDetail(skillCfg);
        View.SetUISpriteName(gHeroSkill.m_skillIcon, skillCfg.iconAtlas, skillCfg.iconSprite, false);

        View.EnableButton(btn_upgradeSkill, true);
        //解除屏幕锁定
        ViewManager.GetInstance().uiCamera.eventReceiverMask = eventMask;

        UpdateSkillHint();
    }

    /// <summary>
    /// Hints update at once. The card, strip name and evolve tab update after the 1.5 s animation.
    /// </summary>
    private void OnSEvolve(practice.msg.SEvolve msg) {
        if (mHero != null && mHero.Id == msg.targetHeroId) {
            UpdateFunctionHint();

            StartCoroutine(EvolveAnimation(msg));

            StartCoroutine(Utils.FlickEffect(new UnityEngine.GameObject[] { m_effect_wujiangjinjie }, 1.5f));
        }
    }

    /// <summary>
    /// After 1.5 s with input blocked, redraws the hero card and renames the hero's strip cell,
    /// since the name depends on evolve level. It then redraws the evolve tab and restores input.
    /// If the jiban introduction has not finished, it starts next.
    /// </summary>
    IEnumerator EvolveAnimation(practice.msg.SEvolve msg)
    {
        View.EnableButton(btn_jinjie, false);

        //锁住屏幕
        int eventMask = (int)ViewManager.GetInstance().uiCamera.eventReceiverMask;
        ViewManager.GetInstance().uiCamera.eventReceiverMask = 0;

        yield return new WaitForSeconds(1.5f);
        FillMainHero();
        UIScrollPanel2 uiScrollPanel2 = m_scroll.GetComponent<UIScrollPanel2>();
        uiScrollPanel2.UpdateAllCell(delegate (UnityEngine.GameObject cell, int index) {
            long heroId = UIContext.Get<long>(cell);
            GHeroHead gHeroHead = cell.GetComponent<GHeroHead>();
            if (heroId == mHero.Id) {
                View.SetLabelText(gHeroHead.txt_name, mHero.Name);
            }
        });
        FillJinJie();

        View.EnableButton(btn_jinjie, true);
        //解除屏幕锁定
        ViewManager.GetInstance().uiCamera.eventReceiverMask = eventMask;

        if (!Singleton<IntroductionMgr>.Instance.JiBanIntroductionFinish)
        {
            Singleton<IntroductionMgr>.Instance.StartJiBanIntroduction();
        }
    }

    /// <summary>
    /// Checks, in order: at the maximum or unable to evolve, return silently; hero level too low,
    /// alert with the required level; hunli below the cost, alert. Only after all three does it
    /// send the request.
    /// </summary>
    private void OnClickEvolve(UnityEngine.GameObject go) {
        if (mHero != null) {
            cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(mHero.TypeId);
            int level = mHero.EvolveLevel;
            if (level >= Consts.HERO_EVOLVE_MAX_LEVEL || !heroCfg.canEvolve) {
                return;
            }

            if (mHero.Level < EVOLVE_HERO_LEVEL[mHero.EvolveLevel]) {
                AlertBox.Show(NOT_ENOUGH_HERO_LEVEL, EVOLVE_HERO_LEVEL[mHero.EvolveLevel]);
                return;
            }

            int hunliCost = heroCfg.evolveCost[mHero.EvolveLevel];
            if (hunliCost > Singleton<RoleMgr>.Instance.Hunli) {
                AlertBox.Show(NOT_ENOUGH_HUNLI);
                return;
            }

            practice.msg.CEvolve msg = new practice.msg.CEvolve();
            msg.targetHeroId = mHero.Id;
            OnlineMgr.Ins.Send(msg, typeof(practice.msg.SEvolve));
        }
    }

    // --------------------------- 属性 --------------------

    private void FillProperty() {
        currentFunc = btn_propertyOff;
        HideAll();
        if (mHero != null) {
            m_property.SetActive(true);
            cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(mHero.TypeId);
            View.SetUISpriteName(m_propertyFrame, HeroMgr.GetHeadFrameName(heroCfg.quality), false);
            int quality = heroCfg.quality;
            cfg.HeroModelCfg model = cfg.HeroModelCfg.Get(heroCfg.modelId);
            View.SetUISpriteName(m_propertyHead, model.headAtlas, model.headSprite, false);

            View.SetLabelText(txt_zhanli, mHero.Zhanli.ToString());

            int level = mHero.Level;
            int levelLimit = mHero.LevelLimit;
            View.SetLabelText(txt_level, string.Empty + level + "/" + levelLimit);
            View.SetLabelText(txt_bingZhong, Utils.GetBingZhongName(heroCfg.bingZhongCfgId));

            int add = mHero.getValueAdd(2);
            View.SetLabelText(txt_bingLi, add > 0 ? mHero.Bingli + " [87fa70]+" + add : mHero.Bingli.ToString());
            add = mHero.getValueAdd(0);
            View.SetLabelText(txt_wuLi, add > 0 ? mHero.Wuli + " [87fa70]+" + add : mHero.Wuli.ToString());
            add = mHero.getValueAdd(1);
            View.SetLabelText(txt_zhiLi, add > 0 ? mHero.Zhili + " [87fa70]+" + add : mHero.Zhili.ToString());

            int curExp = mHero.Exp;
            int needExp = mHero.ExpMax;
            if (needExp > 0) {
                View.SetLabelText(txt_exp, curExp + "/" + needExp);
                View.SetProgressBar(m_expPrgs, curExp, needExp);
                View.SetLabelText(txt_expPer, curExp * 100 / needExp + "%");
            }
            else {
                View.SetLabelText(txt_exp, "Max");
                View.SetProgressBar(m_expPrgs, 1, 1);
                View.SetLabelText(txt_expPer, "100%");
            }

            View.SetLabelText(txt_type, heroCfg.typedesc);
            // btn_lock is shown while locked and btn_unlock while unlocked; see the click handlers
            // for what each sends.
            btn_lock.SetActive(mHero.Locked);
            btn_unlock.SetActive(!mHero.Locked);
            btn_upgradeHero.SetActive(heroCfg.canUpgrade);
        }
    }

    /// <summary>
    /// Scroll panel callback; negative indices are ignored. Each cell carries its hero id as a
    /// long, which the lock, evolve and selection handlers read back. The click handler is assigned
    /// with '=', so refilling a reused cell does not stack handlers.
    /// </summary>
    private void FillCell(UnityEngine.GameObject cell, int index) {
        if (index < 0) {
            return;
        }
        HeroInfo info = heroes[index];
        GHeroHead gHeroHead = cell.GetComponent<GHeroHead>();
        View.SetLabelText(gHeroHead.txt_name, info.Name);
        gHeroHead.m_inFormation.SetActive(Singleton<FormationMgr>.Instance.IsHeroInFormation(info.Id));
        gHeroHead.m_lockMark.SetActive(info.Locked);
        cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(info.TypeId);
        View.SetUISpriteName(gHeroHead.m_headFrame, HeroMgr.GetHeadFrameName(heroCfg.quality), false);
        int quality = heroCfg.quality;
        View.SetLabelText(gHeroHead.txt_level, info.Level.ToString());
        cfg.HeroModelCfg model = cfg.HeroModelCfg.Get(info.Cfg.modelId);
        View.SetUISpriteName(gHeroHead.m_headImg, model.headAtlas, model.headSprite, false);
        UIContext.Attach(cell, info.Id);
        UIEventListener.Get(cell).onClick = OnClickHeroHead;
        gHeroHead.m_bg.SetActive(info.Id == mHero.Id);
    }

    /// <summary>
    /// Resets the scroll panel to the current list size with FillCell as the filler, then scrolls
    /// to mIndex.
    /// </summary>
    private void FillAllHeroes() {
        uiScrollPanel.Reset(heroes.Count, this.FillCell);
        uiScrollPanel.MoveTo(mIndex);
    }

    // ---------------------------------------修炼-------------------------------------
    private void OnClickXiuLian(UnityEngine.GameObject go) {
        if (mXiuLianMaterilHeroId <= 0) {
            AlertBox.Show(SELECT_MATERIAL_HERO);
            return;
        }

        practice.msg.CXiuLian msg = new practice.msg.CXiuLian();
        msg.targetHeroId = mHero.Id;
        msg.materialHeroId = mXiuLianMaterilHeroId;
        OnlineMgr.Ins.Send(msg, typeof(practice.msg.SXiuLian));
    }

    /// <summary>
    /// Clicking a different hero discards the pending jiban and xiulian materials, even if that
    /// hero can no longer be found. For an existing different hero it redraws the card and tabs,
    /// keeping funcIndex where the new hero allows, and moves the highlight to the matching cell.
    /// </summary>
    private void OnClickHeroHead(UnityEngine.GameObject go)
    {
        long heroId = UIContext.Get<long>(go);
        if (heroId != mHero.Id)
        {
            mDicHeroType2Id.Clear();
            mXiuLianMaterilHeroId = 0L;
        }
        HeroInfo heroInfo = Singleton<HeroMgr>.Instance.GetHero(heroId);
        if (heroInfo != null && heroInfo.Id != mHero.Id)
        {
            mHero = heroInfo;
            FillMainHero();
            FillFuctionArea();
            UIScrollPanel2 uiScrollPanel2 = m_scroll.GetComponent<UIScrollPanel2>();
            uiScrollPanel2.UpdateAllCell(delegate (UnityEngine.GameObject cell, int index){
                long id = UIContext.Get<long>(cell);
                GHeroHead gHeroHead = cell.GetComponent<GHeroHead>();
                gHeroHead.m_bg.SetActive(id == mHero.Id);
            });
        }
    }

    // -------------------武将排序----------------------

    /// <summary>
    /// 将英雄列表排序
    /// 上阵武将优先，品质降序，战力降序，类型ID从小到大排序。
    /// </summary>
    public static int HeroColorZhanliDecreaseCmp(HeroInfo x, HeroInfo y) {
        bool xInFormation = Singleton<FormationMgr>.Instance.IsHeroInFormation(x.Id);
        bool yInFormation = Singleton<FormationMgr>.Instance.IsHeroInFormation(y.Id);
        if (xInFormation == yInFormation) {
            cfg.HeroCfg infoX = cfg.HeroCfg.Get(x.TypeId);
            cfg.HeroCfg infoY = cfg.HeroCfg.Get(y.TypeId);
            if (infoX.quality == infoY.quality) {
                if (x.Zhanli == y.Zhanli) {
                    return x.TypeId - y.TypeId;
                }
                return y.Zhanli - x.Zhanli;
            }
            return infoY.quality - infoX.quality;
        }
        return xInFormation ? -1 : 1;
    }

    /// <summary>
    /// Sorts candidates by lower evolve level first, then lower level. For example, evolve 1 level
    /// 40 comes before evolve 2 level 10.
    /// </summary>
    public int HeroJibanCmp(HeroInfo x, HeroInfo y)
    {
        if (x.EvolveLevel == y.EvolveLevel)
        {
            return x.Level - y.Level;
        }
        return x.EvolveLevel - y.EvolveLevel;
    }

    /// <summary>
    /// Puts heroes of mHero's own type first, the ones OnSelectXiuLianMaterial rewards with the
    /// same-type rate. The rest sort by lower evolve level, then lower level.
    /// </summary>
    public int HeroXiuLianCmp(HeroInfo x, HeroInfo y) {
        int heroTypeId = 0;
        if (mHero != null) {
            heroTypeId = mHero.TypeId;
        }
        if (x.TypeId == heroTypeId && y.TypeId != heroTypeId) {
            return -1;
        }
        else if (x.TypeId != heroTypeId && y.TypeId == heroTypeId) {
            return 1;
        }
        if (x.EvolveLevel == y.EvolveLevel) {
            return x.Level - y.Level;
        }
        return x.EvolveLevel - y.EvolveLevel;
    }
    // ---------------------分割线--------------------------

    // ------------------- 升级装备 ---------------------

    private void OnClickUpgradeEquip(UnityEngine.GameObject go) {
        // The hide handler is registered before the panel is shown so the popup refreshes when the
        // upgrade panel closes. mEquip must be set, meaning the detail popup is open.
        ViewManager.GetInstance().AddOnHideEvent<EquipUpgradePanel>(OnEquipUpgradePanelHide);
        ViewManager.GetInstance().ShowModalView<EquipUpgradePanel>(-1, mEquip.id);
    }
    // ------------------------更换装备------------------------
    private void OnClickJianghun(UnityEngine.GameObject go) {
        // The flag flips on each click. ShowExtra shows or hides the extra buttons together with
        // the mask that closes them.
        mShowExtra = !mShowExtra;
        ShowExtra(mShowExtra);
    }

    /// <summary>
    /// Passes the shown equipment and its configured type, so the chooser lists replacements for
    /// that slot.
    /// </summary>
    private void OnClickChangeEquip(UnityEngine.GameObject go) {
        if (mHero != null && mEquip != null) {
            ChooseEquipPanel.ShowArg arg = new ChooseEquipPanel.ShowArg();
            arg.equip = mEquip;
            cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(mEquip.typeId);
            arg.equipType = equipCfg.type;
            arg.heroId = mHero.Id;
            ViewManager.GetInstance().ShowModalView<ChooseEquipPanel>(-1, arg);
        }
    }

    // -------------------------激活羁绊武将----------------------
    private void OnClickActiveJiban(UnityEngine.GameObject go) {
        HashSet<long> materialHeroIds = new HashSet<long>();
        foreach (KeyValuePair<int, long> kv in mDicHeroType2Id) {
            materialHeroIds.Add(kv.Value);
        }
        cfg.HeroLianXieCfg jibanCfg = cfg.HeroLianXieCfg.Get(mJibanId);
        if (materialHeroIds.Count + 1 != jibanCfg.heroTypeIds.Count) {
            AlertBox.Show(NOT_ENOUGH_MATERIAL_HERO);
            return;
        }
        practice.msg.CHeroLianXie msg = new practice.msg.CHeroLianXie();
        msg.lianXieId = mJibanId;
        msg.targetHeroId = mHero.Id;
        msg.materialHeroIds = new List<long>(materialHeroIds);
        OnlineMgr.Ins.Send(msg, typeof(practice.msg.SHeroLianXie));
    }

    /// <summary>
    /// Acts only when the reply matches both the selected hero and the selected jiban. It flickers
    /// that jiban name's effect, rebuilds the strip and starts the redraw animation.
    /// </summary>
    private void OnSHeroLianXie(practice.msg.SHeroLianXie msg) {
        if (msg.targetHeroId == mHero.Id && msg.lianXieId == mJibanId) {
            foreach (UnityEngine.GameObject obj in m_jibans) {
                GJiBanName gJiBanName = obj.GetComponent<GJiBanName>();
                if (UIContext.Get<int>(gJiBanName.ckb_jb) == mJibanId) {
                    StartCoroutine(Utils.FlickEffect(new UnityEngine.GameObject[] { gJiBanName.m_effect_jipan }, 2.0f));
                    break;
                }
            }
            UpdateList();
            StartCoroutine(JibanAnimation());
        }
    }

    /// <summary>
    /// Blocks input for 1 second, then redraws. FillJiban selects and details the first jiban in
    /// ascending order, so that is what stays on screen after FillJiBanDetail(mJibanId).
    /// </summary>
    IEnumerator JibanAnimation() {
        View.EnableButton(btn_activeJiban, false);

        //锁住屏幕
        int eventMask = (int)ViewManager.GetInstance().uiCamera.eventReceiverMask;
        ViewManager.GetInstance().uiCamera.eventReceiverMask = 0;

        yield return new WaitForSeconds(1.0f);
        FillJiBanDetail(mJibanId);
        FillJiban();

        View.EnableButton(btn_activeJiban, true);
        //解除屏幕锁定
        ViewManager.GetInstance().uiCamera.eventReceiverMask = eventMask;
    }

    /// <summary>
    /// The mask shows and hides with the three buttons; clicking it runs OnClickExtraMask, which
    /// closes the menu.
    /// </summary>
    private void ShowExtra(bool show) 
    {
        btn_break.SetActive(show);
        btn_sell.SetActive(show);
        btn_hunli.SetActive(show);
        m_extraMask.SetActive(show);
    }

    /// <summary>
    /// The sell, break and fragment panels each open as a child view without an argument.
    /// </summary>
    private void OnClickSell(UnityEngine.GameObject go)
    {        
        ShowChildView<SellHeroPanel>();
    }

    private void OnClickBreak(UnityEngine.GameObject go)
    {
        ShowChildView<BreakHeroPanel>();
    }

    private void OnClickHunli(UnityEngine.GameObject go)
    {
        ShowChildView<HeroFragPanel>();
    }

    private void OnClickExtraMask(UnityEngine.GameObject go)
    {
        mShowExtra = false;
        ShowExtra(mShowExtra);
    }

    /// <summary>
    /// Runs base.Awake first, then resolves every widget by path and registers the view with
    /// ViewManager last. The m_skills, m_equips, m_properties, m_jibans and m_materials arrays come
    /// from each UIGameObjectList's objects, so their order is set in that component, not by the
    /// grp_ names. AddComponentIfNotExist makes sure each group has its script.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        btn_back = transform.Find("btn_back").gameObject;
        m_mainHero = transform.Find("m_mainHero").gameObject;
        m_hero = View.AddComponentIfNotExist<GHeroCard>(transform.Find("m_mainHero/m_hero").gameObject);
        m_functionArea = transform.Find("m_functionArea").gameObject;
        btn_operationOn = transform.Find("m_functionArea/btn_operationOn").gameObject;
        btn_operationOff = transform.Find("m_functionArea/btn_operationOff").gameObject;
        btn_jibanOn = transform.Find("m_functionArea/btn_jibanOn").gameObject;
        btn_jibanOff = transform.Find("m_functionArea/btn_jibanOff").gameObject;
        btn_skillOn = transform.Find("m_functionArea/btn_skillOn").gameObject;
        btn_skillOff = transform.Find("m_functionArea/btn_skillOff").gameObject;
        btn_jinjieOn = transform.Find("m_functionArea/btn_jinjieOn").gameObject;
        btn_jinjieOff = transform.Find("m_functionArea/btn_jinjieOff").gameObject;
        btn_propertyOn = transform.Find("m_functionArea/btn_propertyOn").gameObject;
        btn_propertyOff = transform.Find("m_functionArea/btn_propertyOff").gameObject;
        btn_equipOn = transform.Find("m_functionArea/btn_equipOn").gameObject;
        btn_equipOff = transform.Find("m_functionArea/btn_equipOff").gameObject;
        m_equiplHint = transform.Find("m_functionArea/hints/m_equiplHint").gameObject;
        m_jibanHint = transform.Find("m_functionArea/hints/m_jibanHint").gameObject;
        m_jinjieHint = transform.Find("m_functionArea/hints/m_jinjieHint").gameObject;
        m_xiulianHint = transform.Find("m_functionArea/hints/m_xiulianHint").gameObject;
        m_skillHint = transform.Find("m_functionArea/hints/m_skillHint").gameObject;
        m_property = transform.Find("m_property").gameObject;
        btn_lock = transform.Find("m_property/btn_lock").gameObject;
        btn_upgradeHero = transform.Find("m_property/btn_upgradeHero").gameObject;
        txt_zhanli = transform.Find("m_property/base/txt_zhanli").gameObject;
        m_expPrgs = transform.Find("m_property/base/m_expPrgs").gameObject;
        m_propertyFrame = transform.Find("m_property/base/m_propertyFrame").gameObject;
        m_propertyHead = transform.Find("m_property/base/m_propertyHead").gameObject;
        txt_expPer = transform.Find("m_property/base/txt_expPer").gameObject;
        txt_exp = transform.Find("m_property/base/txt_exp").gameObject;
        btn_bbs = transform.Find("m_property/btn_bbs").gameObject;
        txt_bingLi = transform.Find("m_property/detail/txt_bingLi").gameObject;
        txt_bingZhong = transform.Find("m_property/detail/txt_bingZhong").gameObject;
        txt_level = transform.Find("m_property/detail/txt_level").gameObject;
        txt_type = transform.Find("m_property/detail/txt_type").gameObject;
        txt_wuLi = transform.Find("m_property/detail/txt_wuLi").gameObject;
        txt_zhiLi = transform.Find("m_property/detail/txt_zhiLi").gameObject;
        btn_unlock = transform.Find("m_property/btn_unlock").gameObject;
        btn_jianghun = transform.Find("bottomBar/btn_jianghun").gameObject;
        m_scroll = transform.Find("bottomBar/m_scroll").gameObject;
        m_cell = View.AddComponentIfNotExist<GHeroHead>(transform.Find("bottomBar/m_scroll/panel/m_cell").gameObject);
        txt_heroNum = transform.Find("hero_carry/txt_heroNum").gameObject;
        m_skill = transform.Find("m_skill").gameObject;
        m_spriteNextLevel = transform.Find("m_skill/base/m_spriteNextLevel").gameObject;
        txt_skillName = transform.Find("m_skill/base/title/txt_skillName").gameObject;
        txt_nextLevel = transform.Find("m_skill/base/txt_nextLevel").gameObject;
        txt_nextSkillLevel = transform.Find("m_skill/base/txt_nextSkillLevel").gameObject;
        txt_nextSkillTip = transform.Find("m_skill/base/txt_nextSkillTip").gameObject;
        txt_skillDesc = transform.Find("m_skill/base/txt_skillDesc").gameObject;
        txt_skillType = transform.Find("m_skill/base/txt_skillType").gameObject;
        m_upgrade = transform.Find("m_skill/m_upgrade").gameObject;
        btn_upgradeSkill = transform.Find("m_skill/m_upgrade/btn_upgradeSkill").gameObject;
        txt_upgradeSkillMoney = transform.Find("m_skill/m_upgrade/cost/txt_upgradeSkillMoney").gameObject;
        txt_currentlMoney = transform.Find("m_skill/m_upgrade/cur/txt_currentlMoney").gameObject;
        m_skills = transform.Find("m_skill/m_skills").gameObject.GetComponent<UIGameObjectList>().objects;
        m_skillsObj = transform.Find("m_skill/m_skills").gameObject;
        grp_skill1 = View.AddComponentIfNotExist<GHeroSkill>(transform.Find("m_skill/m_skills/grp_skill1").gameObject);
        grp_skill2 = View.AddComponentIfNotExist<GHeroSkill>(transform.Find("m_skill/m_skills/grp_skill2").gameObject);
        grp_skill3 = View.AddComponentIfNotExist<GHeroSkill>(transform.Find("m_skill/m_skills/grp_skill3").gameObject);
        grp_skill4 = View.AddComponentIfNotExist<GHeroSkill>(transform.Find("m_skill/m_skills/grp_skill4").gameObject);
        m_jinjie = transform.Find("m_jinjie").gameObject;
        btn_jinjie = transform.Find("m_jinjie/btn_jinjie").gameObject;
        m_arrow1 = transform.Find("m_jinjie/gain/bingli/m_arrow1").gameObject;
        txt_bingLiAfter = transform.Find("m_jinjie/gain/bingli/txt_bingLiAfter").gameObject;
        txt_bingLiBefore = transform.Find("m_jinjie/gain/bingli/txt_bingLiBefore").gameObject;
        m_arrow2 = transform.Find("m_jinjie/gain/wuli/m_arrow2").gameObject;
        txt_wuLiAfter = transform.Find("m_jinjie/gain/wuli/txt_wuLiAfter").gameObject;
        txt_wuLiBefore = transform.Find("m_jinjie/gain/wuli/txt_wuLiBefore").gameObject;
        m_arrow3 = transform.Find("m_jinjie/gain/zhili/m_arrow3").gameObject;
        txt_zhiLiAfter = transform.Find("m_jinjie/gain/zhili/txt_zhiLiAfter").gameObject;
        txt_zhiLiBefore = transform.Find("m_jinjie/gain/zhili/txt_zhiLiBefore").gameObject;
        m_afterFrame = transform.Find("m_jinjie/base/after/m_afterFrame").gameObject;
        m_afterPic = transform.Find("m_jinjie/base/after/m_afterPic").gameObject;
        txt_nameAfter = transform.Find("m_jinjie/base/after/txt_nameAfter").gameObject;
        m_beforePic = transform.Find("m_jinjie/base/before/m_beforePic").gameObject;
        m_beforeFrame = transform.Find("m_jinjie/base/before/m_beforeFrame").gameObject;
        m_effect_wujiangjinjie = transform.Find("m_jinjie/base/before/m_beforeFrame/m_effect_wujiangjinjie").gameObject;
        txt_nameBefore = transform.Find("m_jinjie/base/before/txt_nameBefore").gameObject;
        m_jinjieRequire = transform.Find("m_jinjie/m_jinjieRequire").gameObject;
        txt_hunli = transform.Find("m_jinjie/m_jinjieRequire/txt_hunli").gameObject;
        txt_jinjie_tip = transform.Find("m_jinjie/txt_jinjie_tip").gameObject;
        txt_maxJinjieTip = transform.Find("m_jinjie/txt_maxJinjieTip").gameObject;
        m_equip = transform.Find("m_equip").gameObject;
        m_equipBase = transform.Find("m_equip/m_equipBase").gameObject;
        btn_takeOffAll = transform.Find("m_equip/m_equipBase/btn_takeOffAll").gameObject;
        btn_autoEquip = transform.Find("m_equip/m_equipBase/btn_autoEquip").gameObject;
        m_equips = transform.Find("m_equip/m_equipBase/m_equips").gameObject.GetComponent<UIGameObjectList>().objects;
        m_equipsObj = transform.Find("m_equip/m_equipBase/m_equips").gameObject;
        grp_equip1 = View.AddComponentIfNotExist<GEquipPic>(transform.Find("m_equip/m_equipBase/m_equips/grp_equip1").gameObject);
        grp_equip4 = View.AddComponentIfNotExist<GEquipPic>(transform.Find("m_equip/m_equipBase/m_equips/grp_equip4").gameObject);
        grp_equip3 = View.AddComponentIfNotExist<GEquipPic>(transform.Find("m_equip/m_equipBase/m_equips/grp_equip3").gameObject);
        grp_equip2 = View.AddComponentIfNotExist<GEquipPic>(transform.Find("m_equip/m_equipBase/m_equips/grp_equip2").gameObject);
        m_equipDetail = transform.Find("m_equip/m_equipDetail").gameObject;
        btn_closeEquipDetail = transform.Find("m_equip/m_equipDetail/btn_closeEquipDetail").gameObject;
        btn_changeEquip = transform.Find("m_equip/m_equipDetail/btn_changeEquip").gameObject;
        btn_upgradeEquip = transform.Find("m_equip/m_equipDetail/btn_upgradeEquip").gameObject;
        btn_takeOffEquip = transform.Find("m_equip/m_equipDetail/btn_takeOffEquip").gameObject;
        m_properties = transform.Find("m_equip/m_equipDetail/m_properties").gameObject.GetComponent<UIGameObjectList>().objects;
        m_propertiesObj = transform.Find("m_equip/m_equipDetail/m_properties").gameObject;
        grp_property1 = View.AddComponentIfNotExist<GEquipIncreaseProp>(transform.Find("m_equip/m_equipDetail/m_properties/grp_property1").gameObject);
        grp_property2 = View.AddComponentIfNotExist<GEquipIncreaseProp>(transform.Find("m_equip/m_equipDetail/m_properties/grp_property2").gameObject);
        m_equipQualityPic = transform.Find("m_equip/m_equipDetail/m_equipQualityPic").gameObject;
        m_equipDetailPic = transform.Find("m_equip/m_equipDetail/m_equipDetailPic").gameObject;
        m_equipDetailFrame = transform.Find("m_equip/m_equipDetail/m_equipDetailFrame").gameObject;
        txt_equipName = transform.Find("m_equip/m_equipDetail/txt_equipName").gameObject;
        txt_equipDesc = transform.Find("m_equip/m_equipDetail/txt_equipDesc").gameObject;
        m_jiban = transform.Find("m_jiban").gameObject;
        btn_activeJiban = transform.Find("m_jiban/btn_activeJiban").gameObject;
        m_tip = transform.Find("m_jiban/m_tip").gameObject;
        txt_tip = transform.Find("m_jiban/m_tip/txt_tip").gameObject;
        m_jibans = transform.Find("m_jiban/m_jibans").gameObject.GetComponent<UIGameObjectList>().objects;
        m_jibansObj = transform.Find("m_jiban/m_jibans").gameObject;
        grp_jiban1 = View.AddComponentIfNotExist<GJiBanName>(transform.Find("m_jiban/m_jibans/grp_jiban1").gameObject);
        grp_jiban2 = View.AddComponentIfNotExist<GJiBanName>(transform.Find("m_jiban/m_jibans/grp_jiban2").gameObject);
        grp_jiban4 = View.AddComponentIfNotExist<GJiBanName>(transform.Find("m_jiban/m_jibans/grp_jiban4").gameObject);
        grp_jiban3 = View.AddComponentIfNotExist<GJiBanName>(transform.Find("m_jiban/m_jibans/grp_jiban3").gameObject);
        m_foreverJibanPic = transform.Find("m_jiban/base/m_foreverJibanPic").gameObject;
        txt_jibanName = transform.Find("m_jiban/base/txt_jibanName").gameObject;
        m_formJibanPic = transform.Find("m_jiban/base/m_formJibanPic").gameObject;
        txt_jiBanDesc = transform.Find("m_jiban/effect/txt_jiBanDesc").gameObject;
        m_materials = transform.Find("m_jiban/require/m_materials").gameObject.GetComponent<UIGameObjectList>().objects;
        m_materialsObj = transform.Find("m_jiban/require/m_materials").gameObject;
        grp_jibanHero1 = View.AddComponentIfNotExist<GJiBan>(transform.Find("m_jiban/require/m_materials/grp_jibanHero1").gameObject);
        grp_jibanHero2 = View.AddComponentIfNotExist<GJiBan>(transform.Find("m_jiban/require/m_materials/grp_jibanHero2").gameObject);
        grp_jibanHero3 = View.AddComponentIfNotExist<GJiBan>(transform.Find("m_jiban/require/m_materials/grp_jibanHero3").gameObject);
        m_xiuLian = transform.Find("m_xiuLian").gameObject;
        m_heads = transform.Find("m_xiuLian/base/m_heads").gameObject;
        m_mainFrame = transform.Find("m_xiuLian/base/m_heads/main/m_mainFrame").gameObject;
        m_mainHead = transform.Find("m_xiuLian/base/m_heads/main/m_mainHead").gameObject;
        m_effect_xiulian = transform.Find("m_xiuLian/base/m_heads/main/m_mainHead/m_effect_xiulian").gameObject;
        txt_mainName = transform.Find("m_xiuLian/base/m_heads/main/txt_mainName").gameObject;
        m_materialHead = transform.Find("m_xiuLian/base/m_heads/material/m_materialHead").gameObject;
        m_materialFrame = transform.Find("m_xiuLian/base/m_heads/material/m_materialFrame").gameObject;
        m_materialPlus = transform.Find("m_xiuLian/base/m_heads/material/m_materialPlus").gameObject;
        m_materialMask = transform.Find("m_xiuLian/base/m_heads/material/m_materialMask").gameObject;
        txt_materialName = transform.Find("m_xiuLian/base/m_heads/material/txt_materialName").gameObject;
        txt_maxXiuLianTip = transform.Find("m_xiuLian/base/txt_maxXiuLianTip").gameObject;
        m_info = transform.Find("m_xiuLian/m_info").gameObject;
        m_xiuLianAddon = transform.Find("m_xiuLian/m_info/m_xiuLianAddon").gameObject;
        txt_bingLiAddOn = transform.Find("m_xiuLian/m_info/m_xiuLianAddon/txt_bingLiAddOn").gameObject;
        txt_bingliOrg = transform.Find("m_xiuLian/m_info/m_xiuLianAddon/txt_bingliOrg").gameObject;
        txt_wuLiAddOn = transform.Find("m_xiuLian/m_info/m_xiuLianAddon/txt_wuLiAddOn").gameObject;
        txt_wuliOrg = transform.Find("m_xiuLian/m_info/m_xiuLianAddon/txt_wuliOrg").gameObject;
        txt_zhiLiAddOn = transform.Find("m_xiuLian/m_info/m_xiuLianAddon/txt_zhiLiAddOn").gameObject;
        txt_zhiLiOrg = transform.Find("m_xiuLian/m_info/m_xiuLianAddon/txt_zhiLiOrg").gameObject;
        btn_xiuLian = transform.Find("m_xiuLian/m_info/btn_xiuLian").gameObject;
        m_xiuLianExp = transform.Find("m_xiuLian/m_info/m_xiuLianExp").gameObject;
        m_xiuLianPrg = transform.Find("m_xiuLian/m_info/m_xiuLianExp/m_xiuLianPrg").gameObject;
        txt_xiuLianLevel = transform.Find("m_xiuLian/m_info/m_xiuLianExp/txt_xiuLianLevel").gameObject;
        m_xiuLianTip = transform.Find("m_xiuLian/m_info/m_xiuLianTip").gameObject;
        btn_break = transform.Find("GameObject/btn_break").gameObject;
        btn_sell = transform.Find("GameObject/btn_sell").gameObject;
        btn_hunli = transform.Find("GameObject/btn_hunli").gameObject;
        m_extraMask = transform.Find("GameObject/m_extraMask").gameObject;
        ViewManager.GetInstance().addView(this);
    }

}
