/*
 * Runs the chapter map screen. On each show it copies the hidden map template and fills it with
 * stage icons built from ChapterMgr state and the config tables. It also marks the stage to play
 * next. The player changes chapter with the type buttons, the chapter list or the arrows. Each
 * change builds a second map, animates it in with a coroutine, then swaps mChapterMap, updates
 * mChapterId, destroys the old map and its icons, and refills the chapter list and star-reward
 * popup. Clicking a stage opens a detail popup whose fight and sweep buttons carry the stage id,
 * and handlers subscribed in onShow and removed in onHide keep counts, food and reward cells
 * current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using cfg;
using packages.msg;
using UnityEngine;
using battlelogic;

public class ZhanyiPanel : View
{
    /// <summary>
    /// Text ids passed to AlertBox.Show and Utils.GetString, with extra arguments filling the
    /// text's placeholders; only the id is stored here.
    /// </summary>
    const int TXT_NOT_OPEN_YET = 921;
    const int TXT_LEVEL_LIMIT = 969;
    const int TXT_DEPEND_CHAPTER = 971;
    const int TXT_CHAPTER_OPEN = 985;
    const int TXT_NO_FIGHT_CHANCE = 914;
    const int TXT_NO_ENOUGH_FOOD = 915;
    const int TXT_HERO_NUM_EXCEED = 803;
    const int TXT_FIGHT_COUNT_LEFT = 984;
    const int TXT_CHAPTER_FIGHT_COUNT_LEFT = 922;
    const int TXT_CHAPTER_CLOSED = 923;
    const int TXT_TIME_LEFT = 924;
    const int TXT_EQUIP_NUM_EXCEED = 536;
    const int TXT_NO_AVAILABLE_CHAPTER = 992;

    /// <summary>
    /// Chapter type on display. setChapterTypeButtons and fillStage react only to 0 and 1, and
    /// onShow resets any other value to 0 unless a child view is returning.
    /// </summary>
    int mType;

    /// <summary>
    /// Set while a popup's hide animation runs, so a second close click does nothing. Showing the
    /// popup clears it again.
    /// </summary>
    bool mHidingRankReward = false;
    bool mHidingStageInfo = false;

    /// <summary>
    /// Chapter currently shown. During a chapter change it still holds the old id until the
    /// animation coroutine finishes, so the fill methods that read it run after it is updated.
    /// </summary>
    int mChapterId;

    /// <summary>
    /// Colour of the cost label as authored. The food and power labels go back to it when the
    /// player meets the requirement, and turn red otherwise.
    /// </summary>
    Color mInitStageInfoTxtColor;

    /// <summary>
    /// Map instance currently on screen. It is a copy of m_chapter made in onShow or by a chapter
    /// change, and onHide destroys it.
    /// </summary>
    GChapterMap mChapterMap;
    /// <summary>
    /// Incoming map while a change animation runs. After the swap it briefly points at the outgoing
    /// map so that map can be destroyed, then it is nulled.
    /// </summary>
    GChapterMap mChapterMapOther;
    /// <summary>
    /// Width of the map texture, read once in onInit. Slide animations place the next map one width
    /// to the side and move m_chapter_root by the same amount.
    /// </summary>
    float mChapterWidth;
    /// <summary>
    /// Context passed to onShow. It picks the chapter, and when its openFrom is DropFrom,
    /// updateFightEffectStatus puts the marker on its stageId rather than on the first unplayed
    /// stage.
    /// </summary>
    OpenStageContext mOpenStageContext;
    /// <summary>
    /// Map being slid in by changeChapterPage and the chapter it shows.
    /// OnTweenChapterPositionFinished reads both once the slide ends.
    /// </summary>
    GameObject mMovingChapter;
    int mMovingChapterId;
    /// <summary>
    /// Every stage icon made by fillChapterMap, across all maps alive at once. Each icon carries
    /// its stage id through UIContext, so handlers find icons by stage, and onHide destroys them
    /// all.
    /// </summary>
    HashSet<GameObject> mSetStageIcon = new HashSet<GameObject>();

    // UI Elements
    GameObject btn_chapter_normal_off;
    GameObject btn_chapter_advanced_off;
    GameObject btn_chapter_normal_on;
    GameObject btn_chapter_advanced_on;
    /// <summary>
    /// Parent of the map instances. changeChapterPage slides it sideways and
    /// OnTweenChapterPositionFinished snaps it back to zero.
    /// </summary>
    GameObject m_chapter_root;
    /// <summary>
    /// Template map, kept inactive from onShow on. Every visible map is an Instantiate copy placed
    /// under the same parent.
    /// </summary>
    GChapterMap m_chapter;
    /// <summary>
    /// Shown for the whole of a chapter change animation and hidden when it ends.
    /// </summary>
    GameObject m_chapter_mask;
    GameObject m_effect_current;
    GameObject btn_left;
    GameObject btn_right;
    GameObject txt_chapter_name;
    GameObject btn_back;
    GameObject btn_rank_reward;
    GameObject m_effect_rank_reward;
    GameObject btn_select_chapter;
    GameObject m_stage_info;
    GameObject btn_close_stage_info;
    /// <summary>
    /// Twelve-slot formation grid of the stage popup. fillStageInfo maps formation position index k
    /// to slot 12 - k.
    /// </summary>
    GameObject[] m_bingzhong_poses;
    GameObject m_bingzhong_posesObj;
    GameObject txt_suggest_zhanli;
    GameObject txt_reward_money;
    GameObject txt_reward_exp;
    GameObject txt_cost;
    GameObject m_reward_title_first_fight;
    GameObject m_reward_title_not_first_fight;
    /// <summary>
    /// Fixed reward slots of the stage popup. Slots past the stage's reward count are hidden.
    /// </summary>
    GameObject[] m_stage_rewards;
    GameObject m_stage_rewardsObj;
    GStageReward grp_reward_1;
    GStageReward grp_reward_2;
    GStageReward grp_reward_3;
    GStageReward grp_reward_4;
    GameObject btn_fight_not_first_time;
    GameObject btn_skip_fight;
    GameObject btn_fight_first_time;
    GameObject m_boss_frame;
    GameObject m_stage_info_mask;
    GameObject m_rank_reward;
    GameObject btn_close_rank_reward;
    GameObject pgsb_chapter_rate;
    GameObject txt_chapter_rate_reward;
    GameObject scp_reward;
    GChapterRateRewardCell m_cell;
    GameObject m_rank_reward_mask;

    GameObject m_select_chapter;
    GameObject btn_close_select_chapter;
    GameObject scp_chapter;
    GChapterCell m_cell_0;

    GameObject m_chapter_left_fight_count;
    GameObject txt_chapter_left_fight_count;
    GameObject btn_buy_chapter_fight_chance;

    /// <summary>
    /// Added to the marker's local position after it is moved onto a stage icon, so it sits 50
    /// units above the icon.
    /// </summary>
    readonly Vector3 EFFECT_OFFSET = new Vector3(0, 50, 0);

    /// <summary>
    /// Wires every button once, caches values later calculations need, and starts with all three
    /// popups and their masks hidden.
    /// </summary>
    protected override void onInit()
    {
        // The on and off objects of each type button share one handler. Each handler returns early
        // when its type is already active.
        UIEventListener.Get(btn_back).onClick = new UIEventListener.VoidDelegate(this.OnClickBack);
        UIEventListener.Get(btn_rank_reward).onClick = new UIEventListener.VoidDelegate(this.OnClickRankReward);
        UIEventListener.Get(btn_select_chapter).onClick = new UIEventListener.VoidDelegate(this.OnClickSelectChapter);
        UIEventListener.Get(btn_close_rank_reward).onClick = new UIEventListener.VoidDelegate(this.OnClickCloseRankReward);
        UIEventListener.Get(btn_close_select_chapter).onClick = new UIEventListener.VoidDelegate(this.OnClickCloseSelectChapter);
        UIEventListener.Get(btn_close_stage_info).onClick = new UIEventListener.VoidDelegate(this.OnClickCloseStageInfo);
        UIEventListener.Get(btn_chapter_advanced_off).onClick = new UIEventListener.VoidDelegate(this.OnClickJingying);
        UIEventListener.Get(btn_chapter_advanced_on).onClick = new UIEventListener.VoidDelegate(this.OnClickJingying);
        UIEventListener.Get(btn_chapter_normal_off).onClick = new UIEventListener.VoidDelegate(this.OnClickPutong);
        UIEventListener.Get(btn_chapter_normal_on).onClick = new UIEventListener.VoidDelegate(this.OnClickPutong);
        UIEventListener.Get(btn_fight_first_time).onClick = new UIEventListener.VoidDelegate(this.OnClickKaizhan);
        UIEventListener.Get(btn_fight_not_first_time).onClick = new UIEventListener.VoidDelegate(this.OnClickKaizhan);
        UIEventListener.Get(btn_skip_fight).onClick = new UIEventListener.VoidDelegate(this.OnClickSaodang);
        UIEventListener.Get(btn_left).onClick = new UIEventListener.VoidDelegate(this.OnClickLeft);
        UIEventListener.Get(btn_right).onClick = new UIEventListener.VoidDelegate(this.OnClickRight);
        // The buy button acts only when the current chapter has type 2 or 3; see
        // OnClickBuyChapterFightChance.
        UIEventListener.Get(btn_buy_chapter_fight_chance).onClick = OnClickBuyChapterFightChance;

        // Caches the authored label colour before anything recolours txt_cost.
        this.mInitStageInfoTxtColor = this.txt_cost.GetComponent<UILabel>().color;
        // The width of the template map texture drives every slide offset in changeChapterPage.
        this.mChapterWidth = this.m_chapter.m_chapter_map.GetComponent<UITexture>().width;

        this.mType = 0;
        this.m_select_chapter.SetActive(false);
        this.m_rank_reward.SetActive(false);
        this.m_stage_info.SetActive(false);

        m_stage_info_mask.SetActive(false);
        m_rank_reward_mask.SetActive(false);
    }

    protected override void onDestroy()
    {

    }

    /// <summary>
    /// Builds the screen for one showing. The order is: subscribe to events, choose type and
    /// chapter, copy the template into a fresh map, then fill map, lists and buttons. Choosing the
    /// chapter must come first, since every fill method reads mChapterId and mType.
    /// </summary>
    protected override void onShow(object param = null, Type childView = null)
    {
        // Each subscription here has a matching removal in onHide. Adding one without the other
        // leaves a dangling handler on a hidden panel.
        ChapterEvent.OnChapterFightCountChanged += OnChapterFightCountChanged;
        ChapterEvent.OnStageFightCountChanged += OnStageFightCountChanged;
        ChapterEvent.OnResetStage += OnStageFightCountChanged;
        ChapterEvent.OnSSweep += OnSSweep;
        RoleEvent.foodChanged += OnFoodChanged;

        // Clears the stage of the last popup so OnFoodChanged does not refill a stale stage.
        mCurStageId = 0;
        m_effect_current.SetActive(false);

        // A leftover type other than 0 or 1, on a show that is not a child view returning, falls
        // back to type 0 with no chapter. The block below then picks one.
        if (mType != 0 && mType != 1 && childView == null)
        {
            mType = 0;
            mChapterId = 0;
        }

        // An OpenStageContext fixes both the chapter and, through its config, the type. For
        // example, a context for an advanced chapter sets mType to that chapter's type 1.
        if (param != null)
        {
            mOpenStageContext = (OpenStageContext)param;
            mChapterId = mOpenStageContext.chapterId;
            ChapterCfg chapterCfg = ChapterCfg.Get(mChapterId);
            mType = chapterCfg.type;
        }

        mHidingRankReward = false;
        mHidingStageInfo = false;

        // With no context and no remembered chapter, the last chapter of the current type that can
        // be fought is chosen. If ChapterMgr returns -1, there is none and the panel hides itself
        // without building anything.
        if (param == null && mChapterId == 0)
        {
            m_select_chapter.SetActive(false);
            m_rank_reward.SetActive(false);
            m_stage_info.SetActive(false);

            int lastCanFightChapter = ChapterMgr.Instance.GetLastCanFightChapter(mType);
            if (lastCanFightChapter != -1)
            {
                mChapterId = lastCanFightChapter;
            }
            else
            {
                Hide();
                return;
            }
        }

        // The template stays inactive. Every visible map is a copy, so destroying it in onHide
        // leaves the template ready for the next show.
        m_chapter.gameObject.SetActive(false);
        GameObject newChapter = Instantiate(m_chapter.gameObject) as GameObject;
        newChapter.transform.parent = m_chapter.gameObject.transform.parent;
        newChapter.transform.localPosition = Vector3.zero;
        newChapter.transform.localScale = Vector3.one;
        newChapter.SetActive(true);
        mChapterMap = newChapter.GetComponent<GChapterMap>();

        // Fill order matters: fillChapter adds this map's stage icons to mSetStageIcon and places
        // the marker, and later chapter changes rely on those icons.
        setChapterTypeButtons(mType);

        fillChapterCells();
        fillRankRewards();
        fillChapter(mChapterId);
        fillChapterFightCount();

        // 章节遮罩
        m_chapter_mask.SetActive(false);

        // 章节左右滚动按钮
        updateNavButtons(mType, mChapterId);

        // 排行奖励按钮的显示
        ChapterCfg chapterCfg1 = ChapterCfg.Get(mChapterId);
        // Types 2 and 3 lose both the rank reward button and the chapter list button, so their
        // chapter can only be changed with the arrows.
        btn_rank_reward.SetActive(chapterCfg1.type == 1 || chapterCfg1.type == 0); // 只有普通本和精英本才有排行奖励

        btn_select_chapter.SetActive(chapterCfg1.type != 2 && chapterCfg1.type != 3);

        updateRankRewardEffectStatus(mChapterId);

        // When the award introduction is unfinished and this chapter has a reward to claim, the
        // introduction panel takes precedence over the hero chapter introduction.
        if (!IntroductionMgr.Instance.AwardIntroductionFinish && ChapterMgr.Instance.CanGetReward(mChapterId))
        {
            ViewManager.GetInstance().ShowView<IntroductionPanel>(-1, new StageRewardIntroFlowController());
        }
        else
        {
            DisplayIntroduction();
        }
    }

    /// <summary>
    /// Starts the hero chapter introduction only when IntroductionMgr asks for it and the stage in
    /// Consts.HERO_CHAPTER_DEPEND_STAGE_ID is cleared.
    /// </summary>
    private void DisplayIntroduction()
    {
        if (IntroductionMgr.Instance.DisplayOpenHeroChapter() && ChapterMgr.Instance.IsStageClear(Consts.HERO_CHAPTER_DEPEND_STAGE_ID))
        {
            IntroductionMgr.Instance.StartOpenHeroChapterIntroduction();
        }
    }

    // 判断該章节是否可领取排行奖励，动态更新宝箱动画状态
    private void updateRankRewardEffectStatus(int chapterId)
    {
        // The chest effect on the rank reward button follows CanGetReward for the given chapter,
        // so callers pass the chapter being shown, which during a change is the incoming one.
        m_effect_rank_reward.SetActive(ChapterMgr.Instance.CanGetReward(chapterId));
    }

    /// <summary>
    /// Reverses onShow: removes every handler, then destroys every stage icon and both map copies.
    /// The template m_chapter is left untouched for the next show.
    /// </summary>
    protected override void onHide(Type childView = null)
    {
        ChapterEvent.OnChapterFightCountChanged -= OnChapterFightCountChanged;
        ChapterEvent.OnStageFightCountChanged -= OnStageFightCountChanged;
        ChapterEvent.OnResetStage -= OnStageFightCountChanged;
        ChapterEvent.OnSSweep -= OnSSweep;
        RoleEvent.foodChanged -= OnFoodChanged;

        foreach (GameObject objStageIcon in mSetStageIcon)
        {
            Destroy(objStageIcon);
        }
        mSetStageIcon.Clear();

        // mChapterMapOther is non-null only if the panel hides during a change animation. This
        // destroys the half-built incoming map.
        if (mChapterMapOther)
        {
            Destroy(mChapterMapOther.gameObject);
            mChapterMapOther = null;
        }

        if (mChapterMap)
        {
            Destroy(mChapterMap.gameObject);
            mChapterMap = null;
        }
    }

    // 处理点击返回按钮
    void OnClickBack(GameObject go)
    {
        // Hide() ends in onHide, which cleans up the maps and handlers.
        Hide();
    }

    // 处理点击章节排行奖励按钮
    void OnClickRankReward(GameObject go)
    {
        // Shows the star reward popup and makes this panel the single handler of claim results.
        // The handler is assigned, not added, so it replaces any earlier one.
        AudioMgr.Instance.PlayClickButton();

        // The popup helpers start from full scale, so the scale is reset first in case a hide
        // animation left it shrunk.
        m_rank_reward.transform.localScale = Vector3.one;
        StartCoroutine(Utils.ShowPopupWindow(m_rank_reward));

        mHidingRankReward = false;

        // Cleared again in OnClickCloseRankReward, so claims made while the popup is closed get no
        // handler from this panel.
        ChapterEvent.OnGetChapterRateReward = OnGetChapterRateReward;

        if (!IntroductionMgr.Instance.AwardIntroductionFinish)
        {
            IntroductionMgr.Instance.FinishStageRewardIntroduction();
        }
    }

    // 处理点击关闭章节排行奖励按钮
    void OnClickCloseRankReward(GameObject go)
    {
        // Ignores clicks while the hide animation is already running. Both the close button and
        // the mask route here.
        if (mHidingRankReward)
        {
            return;
        }
        AudioMgr.Instance.PlayClickButton();

        mHidingRankReward = true;

        m_rank_reward.transform.localScale = Vector3.one;
        StartCoroutine(Utils.HidePopupWindow(m_rank_reward));

        ChapterEvent.OnGetChapterRateReward = null;
    }

    // 处理点击关闭章节选择按钮
    void OnClickCloseSelectChapter(GameObject go)
    {
        // This popup closes immediately, with no animation and no guard flag.
        AudioMgr.Instance.PlayClickButton();

        m_select_chapter.SetActive(false);
    }

    // 处理点击关闭关卡详细信息按钮
    void OnClickCloseStageInfo(GameObject go)
    {
        // Same double-click guard as the rank reward popup, using mHidingStageInfo.
        if (mHidingStageInfo)
        {
            return;
        }

        AudioMgr.Instance.PlayClickButton();

        mHidingStageInfo = true;

        m_stage_info.transform.localScale = Vector3.one;
        StartCoroutine(Utils.HidePopupWindow(m_stage_info));
    }

    /// <summary>
    /// 获得某章某阶段排行奖励后的回调
    /// </summary>
    /// <param name="chapterId"></param>
    /// <param name="idx">领取的那一阶段</param>
    void OnGetChapterRateReward(int chapterId, int idx)
    {
        // The reward panel always shows the drop of the claimed tier. The in-place refresh below
        // runs only when the claim belongs to the chapter on screen and the popup is open.
        ChapterCfg chapterCfg = ChapterCfg.Get(chapterId);
        GeneralRewardPanel.RewardContext rewardContext = new GeneralRewardPanel.RewardContext();
        rewardContext.dropId = chapterCfg.rewards[idx].dropId;
        ViewManager.GetInstance().ShowModalView<GeneralRewardPanel>(-1, rewardContext);

        if (chapterId != mChapterId)
        {
            return;
        }

        if (!m_rank_reward.activeSelf)
        {
            return;
        }

        UIScrollPanel uiScrollPanel = scp_reward.GetComponent<UIScrollPanel>();
        GameObject objCell = null;
        // Cells are found by the tier index that fillRateReward or fillRankReward attached to each
        // cell with UIContext.
        foreach (GameObject obj in uiScrollPanel.ListCell)
        {
            int cellIdx = UIContext.Get<int>(obj);
            if (cellIdx == idx)
            {
                objCell = obj;
                break;
            }
        }
        GChapterRateRewardCell cell = objCell.GetComponent<GChapterRateRewardCell>();
        // Animates the received mark on the claimed cell, then refills that cell from the updated
        // Chapter so its button hides and the mark stays shown.
        StartCoroutine(Utils.CastGameObject(cell.m_reward_received, 8, 0, 0.3f));
        // 刷新该奖励
        Chapter chapter = ChapterMgr.Instance.GetChapter(mChapterId);
        fillRateReward(idx, chapter.rate);

        // A claim can leave no other tier claimable, which turns off the chest effect on the
        // button.
        updateRankRewardEffectStatus(chapterId);
    }

    // 显示章节的一个领奖按钮
    void fillRateReward(int idx, int curRate)
    {
        ChapterCfg chapterCfg = ChapterCfg.Get(this.mChapterId);
        ChapterReward chapterReward = chapterCfg.rewards[idx];
        UIScrollPanel uiScrollPanel = scp_reward.GetComponent<UIScrollPanel>();
        GameObject objCell = null;
        foreach (GameObject obj in uiScrollPanel.ListCell)
        {
            int cellIdx = UIContext.Get<int>(obj);
            if (cellIdx == idx)
            {
                objCell = obj;
                break;
            }
        }
        if (objCell == null)
        {
            objCell = uiScrollPanel.MakeCell();
            uiScrollPanel.AddLast(objCell);
        }
        GChapterRateRewardCell cm_cell = objCell.GetComponent<GChapterRateRewardCell>();
        // 阶段奖励对应星数
        SetLabelText(cm_cell.txt_star_need, chapterReward.starCount.ToString());

        // 奖励列表
        List<ItemMgr.ItemDescInfo> ItemDescInfos = Singleton<ItemMgr>.Instance.GetDropDetailInfo(chapterReward.dropId);

        // For example, a tier needing 9 stars with curRate 7 hides the button, and at 9 it shows.
        // A claimed tier always hides it and shows the received mark instead.
        cm_cell.btn_get_reward.SetActive(curRate >= chapterReward.starCount);

        Chapter chapter = ChapterMgr.Instance.GetChapter(mChapterId);
        if (chapter.rewarded.Contains(idx))
        {
            cm_cell.btn_get_reward.SetActive(false);
            cm_cell.m_reward_received.SetActive(true);
        }
        else
        {
            cm_cell.m_reward_received.SetActive(false);
        }

        // Item slots are filled in drop order. Slots beyond the drop's item count are hidden, and
        // items beyond the slot count are not shown.
        for (int i = 0; i < cm_cell.m_rewards.Length; ++i)
        {
            if (i < ItemDescInfos.Count)
            {
                cm_cell.m_rewards[i].SetActive(true);
                fillStageRankReward(cm_cell.m_rewards[i].GetComponent<GStageRankReward>(), ItemDescInfos[i]);
            }
            else
            {
                cm_cell.m_rewards[i].SetActive(false);
            }
        }
        // The index on the button tells OnClickGetRateReward which tier to claim. The index on the
        // cell is what lookups by tier search for.
        UIContext.Attach(cm_cell.btn_get_reward, idx);
        UIContext.Attach(objCell, idx);
        UIEventListener.Get(cm_cell.btn_get_reward).onClick = new UIEventListener.VoidDelegate(this.OnClickGetRateReward);
    }

    // 处理点击领取某个阶段奖励按钮
    void OnClickGetRateReward(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();

        // Only sends the request. The result comes back through
        // ChapterEvent.OnGetChapterRateReward, which OnClickRankReward set to
        // OnGetChapterRateReward.
        int idx = UIContext.Get<int>(go);
        ChapterMgr.Instance.GetRateReward(mChapterId, idx);
    }

    // 每个排行奖励中的每个物品
    void fillStageRankReward(GStageRankReward gStageRankReward, ItemMgr.ItemDescInfo itemDescInfo)
    {
        // 数量
        SetLabelText(gStageRankReward.txt_reward_amount, itemDescInfo.num.ToString());

        // 框
        if (itemDescInfo.type == 3) // 英雄
        {
            // For type 3, extra holds the hero config id. Its quality picks the frame and its
            // model picks the head sprite.
            int heroId = (int)itemDescInfo.extra;
            HeroCfg heroTypeInfo = HeroCfg.Get(heroId);
            HeroModelCfg modelCfg = HeroModelCfg.Get(heroTypeInfo.modelId);
            View.SetUISpriteName(gStageRankReward.m_reward_frame, HeroMgr.GetHeadFrameName(heroTypeInfo.quality));
            View.SetUISpriteName(gStageRankReward.m_reward_icon, modelCfg.headAtlas, modelCfg.headSprite);
        }
        else
        {
            View.SetUISpriteName(gStageRankReward.m_reward_icon, itemDescInfo.icon);
            View.SetUISpriteName(gStageRankReward.m_reward_frame, ItemMgr.GetItemFrameSpriteName(0));
        }

        if (itemDescInfo.type == 5) // 道具
        {
            // For type 5, extra holds the item config id. This overrides the default frame set
            // above.
            int itemId = (int)itemDescInfo.extra;
            ItemsCfg itemCfg = ItemsCfg.Get(itemId);
            View.SetUISpriteName(gStageRankReward.m_reward_frame, ItemMgr.GetItemFrameSpriteName(itemId));

            // 碎片类物品
            gStageRankReward.m_frag_mask.SetActive(itemCfg.type == 1 || itemCfg.type == 3);
            View.SetUISpriteName(gStageRankReward.m_frag_mask, ItemMgr.GetFragAtlasSprite(itemCfg.type));
        }
        else
        {
            gStageRankReward.m_frag_mask.SetActive(false);
        }

        // 名称
        SetLabelText(gStageRankReward.txt_reward_desc, itemDescInfo.name);

        // 奖励点击监听
        UIEventListener.Get(gStageRankReward.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickRateReward);
        // The attached info lets OnClickRateReward open the matching detail panel without looking
        // anything up again.
        UIContext.Attach(gStageRankReward.gameObject, itemDescInfo);
    }

    // 处理点击排行奖励中的物品
    void OnClickRateReward(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();

        ItemMgr.ItemDescInfo mItemDescInfo = UIContext.Get<ItemMgr.ItemDescInfo>(go);

        // Only types 5, 3 and 8 open a detail panel. For any other type the click only plays the
        // sound.
        switch (mItemDescInfo.type)
        {
            case 5: // 道具
                ViewManager.GetInstance().ShowModalView<ItemDescPanel>(-1, (int)mItemDescInfo.extra);
                break;
            case 3: // 英雄
                ViewManager.GetInstance().ShowModalView<HeroInfoPanel>(-1, new HeroInfo((int)(mItemDescInfo.extra)));
                break;
            case 8: // 装备
                EquipContext equipContext = new EquipContext();
                equipContext.equipTypeId = (int)mItemDescInfo.extra;
                ViewManager.GetInstance().ShowModalView<EquipmentInfoPanel>(-1, equipContext);
                break;
        }
    }

    void OnClickSelectChapter(GameObject go)
    {
        // Opens the chapter list as it was last filled. fillChapterCells rebuilds it on show and
        // after every chapter change.
        m_select_chapter.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the chapter list for the current type. UIScrollPanel2 calls fillChapterCell for
    /// each visible index, and the list scrolls to the last chapter.
    /// </summary>
    void fillChapterCells()
    {
        UIScrollPanel2 uiScrollPanel = scp_chapter.GetComponent<UIScrollPanel2>();
        uiScrollPanel.Clear();

        List<Chapter> chapters = ChapterMgr.Instance.GetChaptersByType(mType);
        uiScrollPanel.Reset(chapters.Count, this.fillChapterCell);
        uiScrollPanel.MoveTo(chapters.Count - 1);
    }

    /// <summary>
    /// Fills one chapter list cell. It shows name and stars as rate over three per stage, frame by
    /// type, a NEW mark, a claimable-reward dot and a lock. The lock applies when the chapter is
    /// closed, the player's level is below openLevel, or the depend chapter is missing or not
    /// cleared. Clicking the cell passes the chapter id to OnClickChapter.
    /// </summary>
    void fillChapterCell(GameObject cell, int index)
    {
        // Negative indices from the scroll panel are ignored.
        if (index < 0)
        {
            return;
        }

        // The chapter list is fetched again for every cell. It must match the list whose Count was
        // passed to Reset, which holds while mType does not change between the two.
        List<Chapter> chapters = ChapterMgr.Instance.GetChaptersByType(mType);

        Chapter chapter = chapters[index];

        GChapterCell cm_cell = cell.GetComponent<GChapterCell>();

        List<int> stageIds = ChapterMgr.Instance.GetStageIdsInChapter(chapter.id);
        ChapterCfg chapterCfg = ChapterCfg.Get(chapter.id);
        // 章节名称
        SetLabelText(cm_cell.txt_chapter_name, chapterCfg.name);
        // 章节星数
        SetLabelText(cm_cell.txt_chapter_rate_progress, chapter.rate + "/" + (stageIds.Count * 3));

        // 品质框显示
        cm_cell.txt_close_time.SetActive(false);
        cm_cell.txt_open_time.SetActive(false);
        cm_cell.txt_chapter_level_limit.SetActive(false);

        // Only types 0 and 1 choose a frame here. Cells of other types keep whatever frames the
        // reused cell had before.
        switch (chapterCfg.type)
        {
            case 0: // 普通章节
                {
                    cm_cell.m_frame_activity.SetActive(false);
                    cm_cell.m_frame_normal.SetActive(true);
                    cm_cell.m_frame_advanced.SetActive(false);

                    cm_cell.txt_close_time.SetActive(false);
                    cm_cell.txt_open_time.SetActive(false);
                    break;
                }
            case 1: // 精英章节
                {
                    cm_cell.m_frame_activity.SetActive(false);
                    cm_cell.m_frame_normal.SetActive(false);
                    cm_cell.m_frame_advanced.SetActive(true);
                    cm_cell.txt_close_time.SetActive(false);
                    cm_cell.txt_open_time.SetActive(false);
                    break;
                }
        }

        // New显示
        if (chapter.curStageId == -1) // 通关了
        {
            cm_cell.m_chapter_new.SetActive(false);
            cm_cell.m_chapter_rate_progress.SetActive(true);
        }
        else if (chapter.curStageId == stageIds[0]) // 没破则显示New
        {
            cm_cell.m_chapter_rate_progress.SetActive(false); // 当没星时蒙版不显示，有星时才显示
            cm_cell.m_chapter_new.SetActive(true);
        }
        else
        {
            cm_cell.m_chapter_rate_progress.SetActive(true);
            cm_cell.m_chapter_new.SetActive(false);
        }

        // 小红点
        cm_cell.m_chapter_reward.SetActive(ChapterMgr.Instance.CanGetReward(chapter.id));

        // 限制
        bool isAvailable = chapter.open;
        // A level lock writes the level text. A depend chapter lock that follows overwrites that
        // label with the depend chapter's name, so only the last reason is shown.
        if (RoleMgr.Instance.Level < chapterCfg.openLevel)
        {
            // 章节限制等级
            View.SetLabelText(cm_cell.txt_chapter_limit, Utils.GetString(TXT_LEVEL_LIMIT, chapterCfg.openLevel));
            isAvailable = false;
        }
        // A positive dependChapterId requires that chapter to exist and be fully cleared
        // (curStageId -1). isAvailable also starts from chapter.open, so a closed chapter shows
        // the depend name here too.
        if (chapterCfg.dependChapterId > 0)
        {
            Chapter dependChapter = ChapterMgr.Instance.GetChapter(chapterCfg.dependChapterId);
            if (dependChapter == null)
            {
                isAvailable = false;
            }
            else if (dependChapter.curStageId != -1)
            {
                isAvailable = false;
            }
            if (!isAvailable)
            {
                // 前置章节
                ChapterCfg dependChapterCfg = ChapterCfg.Get(chapterCfg.dependChapterId);
                View.SetLabelText(cm_cell.txt_chapter_limit, dependChapterCfg.name);
            }
        }
        cm_cell.txt_chapter_limit.SetActive(!isAvailable);
        cm_cell.m_chapter_limit.SetActive(!isAvailable);
        // A locked chapter never shows NEW, even when none of its stages is cleared.
        if (!isAvailable)
        {
            cm_cell.m_chapter_new.SetActive(false);
        }

        // The unavailable flag is passed to SetImagePath along with the image resource.
        View.SetImagePath(cm_cell.m_chapter_image, chapterCfg.resource, !isAvailable);

        // 阶段奖励进度0时不显示
        if (chapterCfg.rewards.Count == 0)
        {
            cm_cell.m_chapter_rate_progress.SetActive(false);
        }

        UIContext.Attach(cm_cell.gameObject, chapterCfg.id);
        UIEventListener.Get(cm_cell.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickChapter);
    }



    /// <summary>
    /// Repeats the list cell checks in the same order: open, then level, then depend chapter. The
    /// first failure shows its alert and nothing changes. When ChapterMgr has no Chapter for the
    /// id, all checks are skipped. Picking the chapter already shown only closes the list.
    /// </summary>
    void OnClickChapter(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();

        int selectChapterId = UIContext.Get<int>(go);
        Chapter chapter = ChapterMgr.Instance.GetChapter(selectChapterId);

        if (chapter != null)
        {
            if (!chapter.open)
            {
                // 章节尚未开启
                AlertBox.Show(TXT_NOT_OPEN_YET);
                return;
            }

            ChapterCfg chapterCfg = ChapterCfg.Get(chapter.id);

            if (RoleMgr.Instance.Level < chapterCfg.openLevel)
            {
                // 章节开启等级限制
                AlertBox.Show(TXT_LEVEL_LIMIT, chapterCfg.openLevel);
                return;
            }

            // isAvailable here starts true. Closed chapters have already been rejected above,
            // unlike in fillChapterCell.
            if (chapterCfg.dependChapterId > 0)
            {
                bool isAvailable = true;
                Chapter dependChapter = ChapterMgr.Instance.GetChapter(chapterCfg.dependChapterId);
                if (dependChapter == null)
                {
                    isAvailable = false;
                }
                else if (dependChapter.curStageId != -1)
                {
                    isAvailable = false;
                }

                if (!isAvailable)
                {
                    ChapterCfg dependChapterCfg = ChapterCfg.Get(chapterCfg.dependChapterId);
                    // 前置章节
                    AlertBox.Show(TXT_DEPEND_CHAPTER, dependChapterCfg.name);
                    return;
                }
            }
        }

        m_select_chapter.SetActive(false);

        if (selectChapterId == mChapterId)
        {
            return;
        }

        // The list is closed before the animation starts, and changeChapterTo updates mChapterId
        // only when it finishes.
        StartCoroutine(changeChapterTo(selectChapterId));
    }

    /// <summary>
    /// Refills the star reward popup for mChapterId: progress label and bar, then one cell per
    /// reward tier. The scroll panel is cleared first, so fillRankReward always creates new cells.
    /// </summary>
    void fillRankRewards()
    {
        ChapterCfg chapterCfg = ChapterCfg.Get(mChapterId);
        List<int> stageIds = ChapterMgr.Instance.GetStageIdsInChapter(mChapterId);
        // Three stars per stage. For example, 8 stages with 12 stars gives 12/24 and a half-filled
        // bar.
        int sumRate = stageIds.Count * 3;
        Chapter chapter = ChapterMgr.Instance.GetChapter(mChapterId);
        View.SetLabelText(txt_chapter_rate_reward, chapter.rate + "/" + sumRate);
        View.SetProgressBar(pgsb_chapter_rate, (float)chapter.rate / sumRate);

        // A chapter without reward tiers shows 0/0 and an empty bar, replacing the values written
        // just above.
        if (chapterCfg.rewards.Count == 0)
        {
            View.SetProgressBar(pgsb_chapter_rate, 0);
            View.SetLabelText(txt_chapter_rate_reward, "0/0");
        }

        UIScrollPanel uiScrollPanel = scp_reward.GetComponent<UIScrollPanel>();
        uiScrollPanel.Clear();
        int currRate = chapter.rate;

        for (int i = 0; i < chapterCfg.rewards.Count; ++i)
        {
            fillRankReward(i, currRate);
        }

        // Lays out the newly added cells and scrolls back to the first tier.
        uiScrollPanel.ReRange();
        uiScrollPanel.MoveTo(0);

        // Clicking the dark mask behind the popup closes it through the same guarded handler as
        // the close button.
        UIEventListener.Get(m_rank_reward_mask).onClick = new UIEventListener.VoidDelegate(this.OnClickCloseRankReward); // 蒙板点击
    }

    // 显示章节的一个领奖按钮
    void fillRankReward(int idx, int curRate)
    {
        ChapterCfg chapterCfg = ChapterCfg.Get(this.mChapterId);
        ChapterReward chapterReward = chapterCfg.rewards[idx];

        UIScrollPanel uiScrollPanel = scp_reward.GetComponent<UIScrollPanel>();

        GameObject objCell = null;
        foreach (GameObject obj in uiScrollPanel.ListCell)
        {
            int cellIdx = UIContext.Get<int>(obj);
            if (cellIdx == idx)
            {
                objCell = obj;
                break;
            }
        }
        if (objCell == null)
        {
            objCell = uiScrollPanel.MakeCell();
            uiScrollPanel.AddLast(objCell);
        }
        GChapterRateRewardCell gChapterRateRewardCell = objCell.GetComponent<GChapterRateRewardCell>();

        // 阶段奖励对应星数
        SetLabelText(gChapterRateRewardCell.txt_star_need, chapterReward.starCount.ToString());

        // 奖励列表
        List<ItemMgr.ItemDescInfo> ItemDescInfos = Singleton<ItemMgr>.Instance.GetDropDetailInfo(chapterReward.dropId);

        gChapterRateRewardCell.btn_get_reward.SetActive(curRate >= chapterReward.starCount);

        Chapter chapter = ChapterMgr.Instance.GetChapter(mChapterId);
        if (chapter.rewarded.Contains(idx))
        {
            gChapterRateRewardCell.btn_get_reward.SetActive(false);
            gChapterRateRewardCell.m_reward_received.SetActive(true);
        }
        else
        {
            gChapterRateRewardCell.m_reward_received.SetActive(false);
        }

        for (int i = 0; i < gChapterRateRewardCell.m_rewards.Length; ++i)
        {
            if (i < ItemDescInfos.Count)
            {
                gChapterRateRewardCell.m_rewards[i].SetActive(true);
                fillStageRankReward(gChapterRateRewardCell.m_rewards[i].GetComponent<GStageRankReward>(), ItemDescInfos[i]);
            }
            else
            {
                gChapterRateRewardCell.m_rewards[i].SetActive(false);
            }
        }
        UIContext.Attach(gChapterRateRewardCell.btn_get_reward, idx);
        UIContext.Attach(objCell, idx);
        UIEventListener.Get(gChapterRateRewardCell.btn_get_reward).onClick = new UIEventListener.VoidDelegate(this.OnClickGetRateReward);
    }

    // 处理进入精英副本按钮
    void OnClickJingying(GameObject go)
    {
        // Switches to type 1 at its last chapter that can be fought. Nothing happens if type 1 is
        // already shown or that chapter is already on screen. An alert shows when ChapterMgr
        // returns -1. mType and the buttons change before the animation, while mChapterId changes
        // when it finishes.
        if (mType == 1)
        {
            return;
        }

        int lastCanFightChapter = ChapterMgr.Instance.GetLastCanFightChapter(1);
        if (lastCanFightChapter == mChapterId)
        {
            return;
        }
        if (lastCanFightChapter == -1)
        {
            AlertBox.Show(TXT_NO_AVAILABLE_CHAPTER);
            return;
        }

        mType = 1;

        AudioMgr.Instance.PlayClickButton();

        setChapterTypeButtons(mType);

        StartCoroutine(changeChapterTo(lastCanFightChapter));

        // 新手引导
        if (IntroductionEvent.onClickHeroChapter != null)
        {
            IntroductionEvent.onClickHeroChapter();
        }
    }

    // 处理进入普通副本按钮
    void OnClickPutong(GameObject go)
    {
        // Switches to type 0 at the last chapter in its list, which is not necessarily a chapter
        // the player can fight. mType and the buttons change even when that chapter is already
        // shown and the method then returns.
        if (mType == 0)
        {
            return;
        }

        mType = 0;

        AudioMgr.Instance.PlayClickButton();

        setChapterTypeButtons(mType);

        List<Chapter> chapters = ChapterMgr.Instance.GetChaptersByType(mType);
        // Indexes the last element, so this relies on type 0 having at least one chapter.
        int lastNormalChapterId = chapters[chapters.Count - 1].id;
        if (lastNormalChapterId == mChapterId)
        {
            return;
        }

        StartCoroutine(changeChapterTo(lastNormalChapterId));
    }

    /// <summary>
    /// Cross-fades from the current map to a new copy filled for chapterId, over about 0.3 s. The
    /// new map's icons join mSetStageIcon before the fade, because the marker and the later cleanup
    /// both find icons there. mChapterId, the map swap and the list refills happen only after both
    /// waits, so anything that reads mChapterId during the fade still sees the old chapter.
    /// </summary>
    IEnumerator changeChapterTo(int chapterId)
    {
        // 隐藏当前章节的effect
        m_effect_current.SetActive(false);

        m_chapter_mask.SetActive(true);

        GameObject gChapterMapOther = Instantiate(m_chapter.gameObject) as GameObject;
        gChapterMapOther.transform.parent = m_chapter.gameObject.transform.parent;
        gChapterMapOther.transform.localPosition = Vector3.zero;
        gChapterMapOther.transform.localScale = Vector3.one;
        // The new map starts fully transparent and fades to 1 while the old one fades to 0, both
        // over 0.3 s.
        gChapterMapOther.GetComponent<UIWidget>().alpha = 0;

        gChapterMapOther.SetActive(true);
        GChapterMap newChapterMap = gChapterMapOther.GetComponent<GChapterMap>();
        mChapterMapOther = newChapterMap;

        fillChapterMap(newChapterMap, chapterId);

        // 渐隐渐现
        TweenAlphaEx.Begin(mChapterMap.gameObject, 0.3f, 1, 0);
        TweenAlphaEx.Begin(gChapterMapOther, 0.3f, 0, 1);
        TweenAlphaEx.Begin(txt_chapter_name, 0.15f, 1, 0);
        // Halfway through, the name label has faded out. Nav buttons, marker and chest effect
        // switch to the new chapter, then the new name fades in.
        yield return new WaitForSeconds(0.15f);

        // Nav
        updateNavButtons(mType, chapterId);

        updateFightEffectStatus(chapterId);

        updateRankRewardEffectStatus(chapterId);

        ChapterCfg chapterCfg = ChapterCfg.Get(chapterId);
        SetLabelText(txt_chapter_name, chapterCfg.name);
        TweenAlphaEx.Begin(txt_chapter_name, 0.15f, 0, 1);
        yield return new WaitForSeconds(0.15f);

        // Swap: the old map moves to mChapterMapOther only so it can be destroyed, and the new one
        // becomes current.
        mChapterMapOther = mChapterMap;
        mChapterMap = newChapterMap;

        mChapterId = chapterId;

        // Keeps only icons of the new chapter and destroys the old map's icons. Matching uses each
        // icon's stage config chapterId.
        destroyStageIconExceptChapter(chapterId);

        Destroy(mChapterMapOther.gameObject);

        mChapterMapOther = null;

        // Runs after mChapterId is updated, because both fill methods read it.
        fillChapterCells();
        fillRankRewards();

        m_chapter_mask.SetActive(false);
    }

    /// <summary>
    /// All four objects are hidden first. Type 0 then shows normal_on with advanced_off, type 1
    /// shows advanced_on with normal_off, and any other type leaves all four hidden.
    /// </summary>
    void setChapterTypeButtons(int type)
    {
        btn_chapter_advanced_off.SetActive(false);
        btn_chapter_advanced_on.SetActive(false);
        btn_chapter_normal_off.SetActive(false);
        btn_chapter_normal_on.SetActive(false);
        switch (type)
        {
            case 0:
                btn_chapter_advanced_off.SetActive(true);
                btn_chapter_advanced_on.SetActive(false);
                btn_chapter_normal_off.SetActive(false);
                btn_chapter_normal_on.SetActive(true);
                break;
            case 1:
                btn_chapter_advanced_off.SetActive(false);
                btn_chapter_advanced_on.SetActive(true);
                btn_chapter_normal_off.SetActive(true);
                btn_chapter_normal_on.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Puts chapterId's map texture and one icon per stage onto gChapterMap. Each icon is a copy of
    /// the boss or normal grid template, chosen by isBoss, and sits at the stage's configured posX
    /// and posY under that template's parent. The templates stay hidden, and every copy gets its
    /// stage id attached and is added to mSetStageIcon.
    /// </summary>
    void fillChapterMap(GChapterMap gChapterMap, int chapterId)
    {
        // 隐藏作为模板的stage_grid
        gChapterMap.m_stage_grid_boss.gameObject.SetActive(false);
        gChapterMap.m_stage_grid_normal.gameObject.SetActive(false);

        Chapter chapter = ChapterMgr.Instance.GetChapter(chapterId);
        ChapterCfg chapterCfg = ChapterCfg.Get(chapterId);
        // 地图
        gChapterMap.m_chapter_map.GetComponent<UITexture>().mainTexture = Resources.Load(chapterCfg.mapResource) as Texture2D;

        // 关卡List
        List<int> stageIds = ChapterMgr.Instance.GetStageIdsInChapter(chapterId);
        for (int i = 0; i < stageIds.Count; ++i)
        {
            int stageId = stageIds[i];
            StageCfg stageCfg = StageCfg.Get(stageId);

            GameObject obj = null;
            if (stageCfg.isBoss)
            {
                obj = Instantiate(gChapterMap.m_stage_grid_boss.gameObject) as GameObject;
                obj.transform.parent = gChapterMap.m_stage_grid_boss.gameObject.transform.parent;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = new Vector3((float)stageCfg.posX, (float)stageCfg.posY, 0);
            }
            else
            {
                obj = Instantiate(gChapterMap.m_stage_grid_normal.gameObject) as GameObject;
                obj.transform.parent = gChapterMap.m_stage_grid_normal.gameObject.transform.parent;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = new Vector3((float)stageCfg.posX, (float)stageCfg.posY, 0);
            }
            if (obj)
            {
                GStageIcon mGStageIcon = obj.GetComponent<GStageIcon>();
                // fillStage runs before the icon is activated and before the id is attached. It
                // takes the position in the chapter's stage list, which it needs to find the
                // previous stage.
                fillStage(mGStageIcon, chapterId, i);
                obj.SetActive(true);

                UIContext.Attach(obj, stageId);
                UIEventListener.Get(obj).onClick = new UIEventListener.VoidDelegate(this.OnClickStageIcon);

                mSetStageIcon.Add(obj);
            }
        }
    }

    // 初始化Stage
    void fillStage(GStageIcon gStageIcon, int chapterId, int index)
    {
        List<int> stageIds = ChapterMgr.Instance.GetStageIdsInChapter(chapterId);
        int stageId = stageIds[index];

        StageCfg stageCfg = StageCfg.Get(stageId);
        Chapter chapter = ChapterMgr.Instance.GetChapter(stageCfg.chapterId);
        Stage stage = chapter.GetStage(stageId);

        // 关卡名
        SetLabelText(gStageIcon.txt_stage_name, stageCfg.name);

        // 星星显示
        gStageIcon.m_star_1.SetActive(false);
        gStageIcon.m_star_2.SetActive(false);
        gStageIcon.m_star_3.SetActive(false);
        // Stars depend on the panel's mType, not the chapter's type. Rates 1 to 3 show the single
        // object for that count, and any other rate shows none.
        if (mType == 0 || mType == 1)
        {
            switch (stage.rate)
            {
                case 1:
                    {
                        gStageIcon.m_star_1.SetActive(true);
                        break;
                    }
                case 2:
                    {
                        gStageIcon.m_star_2.SetActive(true);
                        break;
                    }
                case 3:
                    {
                        gStageIcon.m_star_3.SetActive(true);
                        break;
                    }
                default:
                    break;
            }
        }

        // 蒙版是否显示（Rate，前置章节）
        bool isLocked = stage.rate <= 0; // 首先是该关卡的rate不为0则蒙版消失
        if (index == 0)
        {
            isLocked = false;
        }
        else
        {
            Stage prevStage = chapter.GetStage(stageIds[index - 1]);
            if (prevStage.rate > 0)
            {
                isLocked = false;
            }
        }

        // Called before the lock check, so for stages with a positive configured count the lock
        // can then hide the count it just showed.
        fillStageFightCount(gStageIcon, stageId);

        // 头像表，以及蒙版，以及NEW字样，显示
        View.SetUISpriteName(gStageIcon.m_img, stageCfg.picName, isLocked);

        // Resizes the icon to the sprite's native size, since boss and normal stages use different
        // pictures.
        UISprite uiSprite = gStageIcon.m_img.GetComponent<UISprite>();
        uiSprite.MakePixelPerfect();

        // For a positive configured count, a locked stage hides its remaining fights. A count of
        // -1 stays hidden and 0 stays shown.
        if (stageCfg.fightCount > 0)
        {
            // 战斗次数
            gStageIcon.m_left_fight_count.SetActive(!isLocked);
        }

        // 关卡名称显示
        gStageIcon.m_name.SetActive(!isLocked);
    }

    /// <summary>
    /// A configured count of -1 means unlimited and hides the counter. Otherwise the counter shows
    /// the stage's fightCount minus kill, for example 5 - 2 = 3.
    /// </summary>
    void fillStageFightCount(GStageIcon gStageIcon, int stageId)
    {
        StageCfg stageCfg = StageCfg.Get(stageId);
        Chapter chapter = ChapterMgr.Instance.GetChapter(stageCfg.chapterId);
        Stage stage = chapter.GetStage(stageId);

        if (stageCfg.fightCount == -1)
        {
            // 无限次数
            gStageIcon.m_left_fight_count.SetActive(false);
        }
        else
        {
            gStageIcon.m_left_fight_count.SetActive(true);
            SetLabelText(gStageIcon.txt_left_fight_count, (stage.fightCount - stage.kill).ToString());
        }
    }

    /// <summary>
    /// Puts the marker above one icon of chapterId. With a DropFrom context it targets only that
    /// context's stage. Otherwise it targets the first stage, in chapter order, whose rate is 0. If
    /// no stage matches, the marker keeps its previous state, and callers hide it before calling.
    /// </summary>
    void updateFightEffectStatus(int chapterId)
    {
        // 头像位置
        Chapter chapter = ChapterMgr.Instance.GetChapter(chapterId);
        List<int> stageIds = ChapterMgr.Instance.GetStageIdsInChapter(chapterId);
        // Walks stages in chapter order and, for each, finds its icon in mSetStageIcon. The inner
        // break stops at the icon found, whether or not the marker was placed.
        foreach (int stageId in stageIds)
        {
            foreach (GameObject gameObject in mSetStageIcon)
            {
                int stageIdInUIContext = UIContext.Get<int>(gameObject);
                if (stageIdInUIContext == stageId)
                {
                    if (mOpenStageContext != null && mOpenStageContext.openFrom == OpenStageContext.OpenFrom.DropFrom)
                    {
                        if (stageId == mOpenStageContext.stageId)
                        {
                            // Local position and scale are reset before the world position is
                            // copied, then the offset is added in local space, which lifts the
                            // marker 50 units above the icon.
                            m_effect_current.transform.localPosition = Vector3.zero;
                            m_effect_current.transform.localScale = Vector3.one;
                            m_effect_current.transform.position = gameObject.transform.position;
                            m_effect_current.transform.localPosition += EFFECT_OFFSET;
                            m_effect_current.SetActive(true);
                            return;
                        }
                    }
                    else
                    {
                        Stage stage = chapter.GetStage(stageId);
                        // 第一次没打过的关卡显示这个特效
                        if (stage.rate == 0)
                        {
                            m_effect_current.transform.localPosition = Vector3.zero;
                            m_effect_current.transform.localScale = Vector3.one;
                            m_effect_current.transform.position = gameObject.transform.position;
                            m_effect_current.transform.localPosition += EFFECT_OFFSET;
                            m_effect_current.SetActive(true);
                            return;
                        }
                    }

                    break;
                }
            }
        }
    }

    // 初始化大关展示面板
    void fillChapter(int chapterId)
    {
        ChapterCfg chapterCfg = ChapterCfg.Get(chapterId);

        // 副本名字
        SetLabelText(txt_chapter_name, chapterCfg.name);

        // 背景地图
        fillChapterMap(mChapterMap, chapterId);

        updateFightEffectStatus(chapterId);
    }

    // 处理点击章节块
    void OnClickStageIcon(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();

        int stageId = UIContext.Get<int>(go);

        fillStageInfo(stageId);

        m_stage_info.transform.localScale = Vector3.one;
        StartCoroutine(Utils.ShowPopupWindow(m_stage_info));

        mHidingStageInfo = false;

        if (IntroductionMgr.Instance.DisplayStageIntroduction())
        {
            if (IntroductionEvent.onPopUpStageInfo != null)
            {
                IntroductionEvent.onPopUpStageInfo();
            }
        }
    }

    // 填充单个关卡的详细内容
    int mCurStageId = 0;
    /// <summary>
    /// Fills the stage popup for stageId and records it in mCurStageId for OnFoodChanged. The stage
    /// id is attached to all three fight buttons; OnClickKaizhan, OnClickSaodang and OnSSweep read
    /// it back from there.
    /// </summary>
    void fillStageInfo(int stageId)
    {
        mCurStageId = stageId;

        // Every formation slot is hidden first, so slots left over from a previous stage
        // disappear.
        foreach (GameObject bingzhong in m_bingzhong_poses)
        {
            bingzhong.SetActive(false);
        }

        StageCfg stageCfg = StageCfg.Get(stageId);
        m_boss_frame.SetActive(stageCfg.isBoss); // boss 边框

        MonsterCfg monster = MonsterCfg.Get(stageCfg.monsterId);
        FormationCfg formation = FormationCfg.Get(monster.formId);

        foreach (ArmyInfo armyInfo in monster.monsterList)
        {
            NpcCfg npc = NpcCfg.Get(armyInfo.armyId);
            BingZhongCfg bingZhongTypeCfg = BingZhongCfg.Get(npc.bingZhongCfgId);
            // armyPos starts at 1, hence the - 1 on the positions list. The position's index k
            // then lands on slot 12 - k, so index 1 is slot 11 and index 12 is slot 0.
            HeroPosition heroPosition = formation.positions[armyInfo.armyPos - 1];
            m_bingzhong_poses[12 - (heroPosition.index - 1) - 1].SetActive(true);
            string bingzhongSpriteName = string.Empty;
            // Troop types 0 to 3 pick the sprite. Any other type leaves the name empty.
            switch (bingZhongTypeCfg.bingZhong)
            {
                case 3: // 弓兵
                    {
                        bingzhongSpriteName = Consts.STAGE_BINGZHONG_ICON_GONGBIN;
                        break;
                    }
                case 2: // 骑兵
                    {
                        bingzhongSpriteName = Consts.STAGE_BINGZHONG_ICON_QIBIN;
                        break;
                    }
                case 1: // 枪兵
                    {
                        bingzhongSpriteName = Consts.STAGE_BINGZHONG_ICON_QIANGBIN;
                        break;
                    }
                case 0: // 刀盾
                    {
                        bingzhongSpriteName = Consts.STAGE_BINGZHONG_ICON_DAODUN;
                        break;
                    }
            }

            View.SetUISpriteName(m_bingzhong_poses[12 - (heroPosition.index - 1) - 1], Consts.STAGE_BINGZHONG_ATLAS, bingzhongSpriteName);
        }

        Chapter chapter = ChapterMgr.Instance.GetChapter(stageCfg.chapterId);
        ChapterCfg chapterCfg = ChapterCfg.Get(stageCfg.chapterId);
        Stage stage = chapter.GetStage(stageId);

        // The first-fight button shows for a stage without stars or in a chapter that cannot be
        // swept. The repeat and sweep buttons show only for starred stages in sweepable chapters.
        btn_fight_first_time.SetActive(stage.rate == 0 || !chapterCfg.canSweep);
        btn_fight_not_first_time.SetActive(stage.rate > 0 && chapterCfg.canSweep);
        btn_skip_fight.SetActive(stage.rate > 0 && chapterCfg.canSweep);

        // A stage with an id beyond the chapter's current stage is not reached yet and gets no
        // fight button. When the chapter is cleared (-1), all stages keep theirs.
        if (stage.id > chapter.curStageId && chapter.curStageId != -1)
        {
            btn_fight_first_time.SetActive(false);
        }

        // As in the chapter list, a closed chapter or a missing or uncleared depend chapter hides
        // the first-fight button. The repeat and sweep buttons are not affected.
        if (chapterCfg.dependChapterId > 0)
        {
            //使用了前置章节限制时，发现前置章节未解锁或未开启，则首次战斗不显示
            bool isAvailable = chapter.open;
            Chapter dependChapter = ChapterMgr.Instance.GetChapter(chapterCfg.dependChapterId);
            if (dependChapter == null)
            {
                isAvailable = false;
            }
            else if (dependChapter.curStageId != -1)
            {
                isAvailable = false;
            }
            if (!isAvailable)
            {
                btn_fight_first_time.SetActive(false);
            }
        }

        fillStageFoodNeed(stageId);

        // The suggested power turns red when it exceeds the player's current power.
        SetLabelText(txt_suggest_zhanli, stageCfg.suggestZhanli.ToString(), stageCfg.suggestZhanli > RoleMgr.Instance.GetZhanli() ? Color.red : mInitStageInfoTxtColor);

        // 奖励
        fillStageRewards(stageId);

        UIContext.Attach(btn_fight_first_time, stageId);
        UIContext.Attach(btn_fight_not_first_time, stageId);
        UIContext.Attach(btn_skip_fight, stageId);
    }

    /// <summary>
    /// Fills the popup's money, experience and item slots. The first-clear reward is used while the
    /// stage has no stars and that reward lists items; otherwise the normal reward is used. Money
    /// and experience sum only the drops whose weight is exactly 10000.
    /// </summary>
    void fillStageRewards(int stageId)
    {
        StageCfg stageCfg = StageCfg.Get(stageId);
        Chapter chapter = ChapterMgr.Instance.GetChapter(stageCfg.chapterId);
        Stage stage = chapter.GetStage(stageId);

        StageReward stageReward = null;
        if (stage.rate == 0 && stageCfg.firstReward.rewards.Count > 0)
        {
            stageReward = stageCfg.firstReward;
            m_reward_title_first_fight.SetActive(true);
            m_reward_title_not_first_fight.SetActive(false); // 掉落概率
        }
        else
        {
            stageReward = stageCfg.normalReward;
            m_reward_title_first_fight.SetActive(false);
            m_reward_title_not_first_fight.SetActive(true);
        }

        // 钱，经验
        DropDetail exp_and_money = new DropDetail();
        // For example, two such drops giving item 0 amounts 50 and 30 show 80 in the money label.
        // A drop with weight 5000 is skipped.
        foreach (KeyValuePair<int, int> dropKeyValue in stageReward.dropIds)
        {
            int weight = dropKeyValue.Value;
            if (weight != 10000)
            {
                continue;
            }

            int dropId = dropKeyValue.Key;
            DropDetail dropDetail = ItemMgr.Instance.GetDropDetail(dropId);
            foreach (KeyValuePair<int, int> item in dropDetail.dropProps)
            {
                int itemId = item.Key;
                int num = item.Value;

                int value = 0;
                if (exp_and_money.dropProps.TryGetValue(itemId, out value))
                {
                    exp_and_money.dropProps[itemId] = value + num;
                }
                else
                {
                    exp_and_money.dropProps.Add(itemId, num);
                }
            }
        }
        // 画
        if (exp_and_money.dropProps.ContainsKey(0))
        {
            SetLabelText(txt_reward_money, exp_and_money.dropProps[0].ToString());
        }
        else
        {
            SetLabelText(txt_reward_money, string.Empty);
        }

        if (exp_and_money.dropProps.ContainsKey(6))
        {
            SetLabelText(txt_reward_exp, exp_and_money.dropProps[6].ToString());
        }
        else
        {
            SetLabelText(txt_reward_exp, string.Empty);
        }



        // 循环显示
        for (int i = 0; i < m_stage_rewards.Length; ++i)
        {
            GStageReward gStageReward = m_stage_rewards[i].GetComponent<GStageReward>();

            // Slots past the reward count are hidden. The rest get icon, frame and fragment mask
            // by rewardType, and reward types outside 0 to 3 keep the slot's previous sprites.
            if (i >= stageReward.rewards.Count)
            {
                gStageReward.gameObject.SetActive(false);
                continue;
            }
            gStageReward.gameObject.SetActive(true);

            StageRewardDesc reward = stageReward.rewards[i];
            switch (reward.rewardType)
            {
                case 1: // 道具
                    {
                        ItemsCfg itemCfg = ItemsCfg.Get(reward.rewardId);
                        // 图片
                        View.SetUISpriteName(gStageReward.m_reward_icon, itemCfg.iconAtlas, itemCfg.iconSprite);

                        // 框：颜色背景
                        View.SetUISpriteName(gStageReward.m_reward_frame, ItemMgr.GetItemFrameSpriteName(itemCfg.itemId));
                        gStageReward.m_frag_mask.SetActive(itemCfg.type == 1 || itemCfg.type == 3);
                        View.SetUISpriteName(gStageReward.m_frag_mask, ItemMgr.GetFragAtlasSprite(itemCfg.type));
                        break;
                    }
                case 2: // 元宝
                    {
                        View.SetUISpriteName(gStageReward.m_reward_icon, Consts.ICON_GEM);
                        View.SetUISpriteName(gStageReward.m_reward_frame, ItemMgr.GetItemFrameSpriteName(0));
                        gStageReward.m_frag_mask.SetActive(false);
                        break;
                    }
                case 0: // 英雄
                    {
                        int heroId = reward.rewardId;
                        HeroCfg heroTypeInfo = HeroCfg.Get(heroId);
                        HeroModelCfg modelCfg = HeroModelCfg.Get(heroTypeInfo.modelId);

                        View.SetUISpriteName(gStageReward.m_reward_icon, modelCfg.headAtlas, modelCfg.headSprite);
                        View.SetUISpriteName(gStageReward.m_reward_frame, HeroMgr.GetHeadFrameName(heroTypeInfo.quality));
                        gStageReward.m_frag_mask.SetActive(false);
                        break;
                    }
                case 3: // 装备
                    {
                        int equipId = reward.rewardId;
                        EquipmentCfg equipmentCfg = EquipmentCfg.Get(equipId);
                        View.SetUISpriteName(gStageReward.m_reward_icon, equipmentCfg.atlas, equipmentCfg.picPath);
                        View.SetUISpriteName(gStageReward.m_reward_frame, EquipmentMgr.GetEquipFrameAtlasSprite(equipmentCfg.quality));
                        gStageReward.m_frag_mask.SetActive(false);
                        break;
                    }
            }

            UIEventListener.Get(gStageReward.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickStageReward);
            UIContext.Attach(gStageReward.gameObject, reward);

            // Type 0 rewards and non-positive counts show no number.
            if (reward.rewardType == 0 || reward.rewardCount <= 0)
            {
                SetLabelText(gStageReward.txt_reward_num, string.Empty);
            }
            else
            {
                SetLabelText(gStageReward.txt_reward_num, reward.rewardCount.ToString());
            }
        }
    }

    // 处理点击关卡物品奖励
    void OnClickStageReward(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();

        // Uses the reward description attached in fillStageRewards. Types 1, 0 and 3 open a detail
        // panel, and other types only play the sound.
        StageRewardDesc mStageRewardDesc = UIContext.Get<StageRewardDesc>(go);

        switch (mStageRewardDesc.rewardType)
        {
            case 1: // 道具
                ViewManager.GetInstance().ShowModalView<ItemDescPanel>(-1, mStageRewardDesc.rewardId);
                break;
            case 0: // 英雄
                ViewManager.GetInstance().ShowModalView<HeroInfoPanel>(-1, new HeroInfo((int)(mStageRewardDesc.rewardId)));
                break;
            case 3: // 装备
                EquipContext equipContext = new EquipContext();
                equipContext.equipTypeId = mStageRewardDesc.rewardId;
                ViewManager.GetInstance().ShowModalView<EquipmentInfoPanel>(-1, equipContext);
                break;
        }
    }

    // 处理点击扫荡按钮
    void OnClickSaodang(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();

        if (!FunctionActivateMgr.Instance.CheckSkipBattleLimit(true))
        {
            return;
        }

        // 检测武将是否是可上阵的
        if (HeroMgr.Instance.GetAll().Count >= RoleMgr.Instance.HeroNumMax)
        {
            // 已超过允许的最大武将数量
            AlertBox.Show(TXT_HERO_NUM_EXCEED);
            return;
        }

        if (EquipmentMgr.Instance.IsEquipNumExceedLimit())
        {
            // 已超过允许的最大装备数量
            AlertBox.Show(TXT_EQUIP_NUM_EXCEED);
            return;
        }

        int stageId = UIContext.Get<int>(go);
        StageCfg stageCfg = StageCfg.Get(stageId);
        Chapter chapter = ChapterMgr.Instance.GetChapter(stageCfg.chapterId);
        ChapterCfg chapterCfg = ChapterCfg.Get(stageCfg.chapterId);

        Stage stage = chapter.GetStage(stageId);

        if (!chapter.open)
        {
            // 章节已关闭
            AlertBox.Show(TXT_CHAPTER_CLOSED);
            return;
        }

        // A negative chapter count means fights are limited per stage. A stage with no fights left
        // is reset for type 1 chapters or chapters IsZhuanji accepts, and is refused for any other
        // type.
        if (chapterCfg.fightCount < 0)
        {
            // For example, a stage allowing 3 fights with kill 3 gives 0 left, which counts as
            // used up.
            if (stageCfg.fightCount != -1 && stageCfg.fightCount - stage.kill <= 0) // 当条判断关卡战斗次数耗尽
            {
                if (chapterCfg.type == 1 || ChapterMgr.Instance.IsZhuanji(chapterCfg.type))
                {
                    // 重置关卡
                    Utils.ResetStage(stageCfg.id);
                }
                else
                {
                    AlertBox.Show(TXT_NO_FIGHT_CHANCE);
                }
                return;
            }
        }
        else
        {
            // A chapter-wide limit compares chapter kills to the configured count, raised by the
            // chances bought for experience and money chapters, as for the fight button.
            if (chapter.kill >= GetTotalFightCount(chapterCfg)) // 判断章节战斗次数耗尽
            {
                AlertBox.Show(TXT_NO_FIGHT_CHANCE);
                return;
            }
        }

        // 扫荡军粮判断
        if (RoleMgr.Instance.Food < stageCfg.cost)
        {
            Utils.BuyFood();
            return;
        }

        ChapterMgr.Instance.CurrentStageId = stageId;
        ChapterMgr.Instance.SweepStage(stageId);
    }

    /// <summary>
    /// A chapter's fights of the day: its configured count, raised by the chances bought for
    /// experience and money chapters.
    /// </summary>
    int GetTotalFightCount(ChapterCfg chapterCfg)
    {
        // For example, a type 2 chapter configured for 5 fights with 2 bought chances allows 7,
        // and OnClickKaizhan refuses once kill reaches 7.
        int totalFightCount = chapterCfg.fightCount;
        if (chapterCfg.type == 2) // 经验章节
        {
            totalFightCount += ChapterMgr.Instance.ChapterFightChanceBoughtNumJingYan;
        }
        else if (chapterCfg.type == 3) // 金钱章节
        {
            totalFightCount += ChapterMgr.Instance.ChapterFightChanceBoughtNumJinQian;
        }
        return totalFightCount;
    }

    // 处理点击开战按钮
    void OnClickKaizhan(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();

        // 检测武将是否是可上阵的
        if (HeroMgr.Instance.GetAll().Count >= RoleMgr.Instance.HeroNumMax)
        {
            // 已超过允许的最大武将数量
            AlertBox.Show(TXT_HERO_NUM_EXCEED);
            return;
        }

        if (EquipmentMgr.Instance.IsEquipNumExceedLimit())
        {
            // 已超过允许的最大装备数量
            AlertBox.Show(TXT_EQUIP_NUM_EXCEED);
            return;
        }

        int stageId = UIContext.Get<int>(go);

        StageCfg stageCfg = StageCfg.Get(stageId);
        Chapter chapter = ChapterMgr.Instance.GetChapter(stageCfg.chapterId);
        ChapterCfg chapterCfg = ChapterCfg.Get(stageCfg.chapterId);

        Stage stage = chapter.GetStage(stageId);

        if (!chapter.open)
        {
            // 章节已关闭
            AlertBox.Show(TXT_CHAPTER_CLOSED);
            return;
        }

        if (chapterCfg.fightCount < 0)
        {
            if (stageCfg.fightCount != -1 && stageCfg.fightCount - stage.kill <= 0) // 当条判断关卡战斗次数耗尽
            {
                if (chapterCfg.type == 1 || ChapterMgr.Instance.IsZhuanji(chapterCfg.type))
                {
                    // 重置关卡
                    Utils.ResetStage(stageCfg.id);
                }
                else
                {
                    AlertBox.Show(TXT_NO_FIGHT_CHANCE);
                }
                return;
            }
        }
        else
        {
            if (chapter.kill >= GetTotalFightCount(chapterCfg)) // 判断章节战斗次数耗尽
            {
                Utils.BuyJingyanOrJinqianChapter(chapter.id);
                return;
            }
        }

        // 军粮判断
        if (RoleMgr.Instance.Food < stageCfg.cost)
        {
            Utils.BuyFood();
            return;
        }

        ChapterMgr.Instance.CurrentStageId = stageId;
        // Opened as a child view; coming back re-enters onShow with childView set, which keeps
        // mType.
        ShowChildView<SelectFriendAmryPanel>(-1, stageId);
    }

    /// <summary>
    /// Destroys every icon whose stage config belongs to another chapter and keeps the rest in
    /// mSetStageIcon. Collecting the kept icons in a second set avoids changing the set while it is
    /// being enumerated.
    /// </summary>
    void destroyStageIconExceptChapter(int chapterId)
    {
        HashSet<GameObject> mNewChapterStageIcons = new HashSet<GameObject>();
        foreach (GameObject objStageIcon in mSetStageIcon)
        {
            int stageId = UIContext.Get<int>(objStageIcon);
            StageCfg stageCfg = StageCfg.Get(stageId);
            if (stageCfg.chapterId == chapterId)
            {
                mNewChapterStageIcons.Add(objStageIcon);
            }
            else
            {
                Destroy(objStageIcon);
            }
        }
        mSetStageIcon.Clear();
        foreach (GameObject objStageIcon in mNewChapterStageIcons)
        {
            mSetStageIcon.Add(objStageIcon);
        }
        mNewChapterStageIcons.Clear();
    }

    #region 章节显示

    #region 左右滚动章节

    // 处理点击向左滚动章节按钮
    void OnClickLeft(GameObject go)
    {
        // Finds the current chapter's place in the type's list and slides to the one before it. It
        // does nothing when the current chapter is not in the list or is already first.
        List<Chapter> chapters = ChapterMgr.Instance.GetChaptersByType(mType);
        int idx = -1;
        for (int i = 0; i < chapters.Count; ++i)
        {
            if (chapters[i].id == mChapterId)
            {
                idx = i;
                break;
            }
        }
        if (idx == -1)
        {
            return;
        }

        idx -= 1;

        if (idx < 0)
        {
            return;
        }

        int shownChapterId = chapters[idx].id;
        if (shownChapterId == mChapterId)
        {
            return;
        }

        StartCoroutine(changeChapterPage(true, shownChapterId)); // true：要往右滑动，显示更左侧的章节
    }

    // 处理点击向右滚动章节按钮
    void OnClickRight(GameObject go)
    {
        // Mirror of OnClickLeft for the next chapter. It stops at the end of the list, but it does
        // not check the depend-chapter rule itself; only updateNavButtons applies it, by hiding
        // this button.
        List<Chapter> chapters = ChapterMgr.Instance.GetChaptersByType(mType);
        int idx = -1;
        for (int i = 0; i < chapters.Count; ++i)
        {
            if (chapters[i].id == mChapterId)
            {
                idx = i;
                break;
            }
        }
        if (idx == -1)
        {
            return;
        }

        idx += 1;

        if (idx >= chapters.Count)
        {
            return;
        }

        int shownChapterId = chapters[idx].id;
        if (shownChapterId == mChapterId)
        {
            return;
        }

        StartCoroutine(changeChapterPage(false, shownChapterId)); // false：要往左滑动，显示更右侧的章节
    }

    // 更新左右滚动按钮状态
    void updateNavButtons(int type, int chapterId)
    {
        btn_right.SetActive(true);
        btn_left.SetActive(true);

        List<Chapter> chapters = ChapterMgr.Instance.GetChaptersByType(type);
        int idx = -1;
        for (int i = 0; i < chapters.Count; ++i)
        {
            if (chapters[i].id == chapterId)
            {
                idx = i;
                break;
            }
        }
        if (idx == -1)
        {
            return;
        }

        if (idx + 1 >= chapters.Count)
        {
            btn_right.SetActive(false);
        }
        else
        {
            Chapter nextChapter = chapters[idx + 1];
            ChapterCfg nextChapterCfg = ChapterCfg.Get(nextChapter.id);

            Chapter dependChapter = ChapterMgr.Instance.GetChapter(nextChapterCfg.dependChapterId);
            if (dependChapter == null)
            {
                btn_right.SetActive(false);
            }
            else if (dependChapter.open == false)
            {
                btn_right.SetActive(false);
            }
            else if (dependChapter.curStageId != -1)
            {
                btn_right.SetActive(false);
            }
        }

        if (idx - 1 < 0)
        {
            btn_left.SetActive(false);
        }
    }

    /// <summary>
    /// Slides to chapterId. The new map is placed one width to the side, and m_chapter_root moves
    /// one width the other way over 0.3 s, so the new map ends in view. For pageUp, the new map
    /// starts at -width and the root moves to +width. The coroutine waits 0.35 s and then 0.4 s
    /// before swapping maps and updating mChapterId, so the tween callback runs first and still
    /// sees the outgoing map as mChapterMap.
    /// </summary>
    IEnumerator changeChapterPage(bool pageUp, int chapterId)
    {
        m_effect_current.SetActive(false);

        m_chapter_mask.SetActive(true);
        // Both arrows are hidden during the slide. OnTweenChapterPositionFinished shows the
        // correct ones again.
        btn_left.SetActive(false);
        btn_right.SetActive(false);
        GameObject chapterMapOther = Instantiate(m_chapter.gameObject) as GameObject;
        chapterMapOther.transform.parent = m_chapter.gameObject.transform.parent;
        chapterMapOther.transform.localPosition = new Vector3(pageUp ? -mChapterWidth : mChapterWidth, 0, 0);
        chapterMapOther.transform.localScale = Vector3.one;

        chapterMapOther.SetActive(true);
        GChapterMap newChapterMap = chapterMapOther.GetComponent<GChapterMap>();
        mChapterMapOther = newChapterMap;

        fillChapterMap(newChapterMap, chapterId);

        // Stored for the tween callback, which cannot take arguments.
        mMovingChapter = chapterMapOther;
        mMovingChapterId = chapterId;

        // 移动
        TweenPosition tp = TweenPosition.Begin(m_chapter_root, 0.3f, new Vector3(pageUp ? mChapterWidth : -mChapterWidth, 0, 0));
        tp.AddOnFinished(OnTweenChapterPositionFinished);

        TweenAlphaEx.Begin(txt_chapter_name, 0.3f, 1, 0);
        yield return new WaitForSeconds(0.35f);

        ChapterCfg chapterCfg = ChapterCfg.Get(chapterId);
        SetLabelText(txt_chapter_name, chapterCfg.name);
        TweenAlphaEx.Begin(txt_chapter_name, 0.3f, 0, 1);
        yield return new WaitForSeconds(0.4f);

        mChapterMapOther = mChapterMap;
        mChapterMap = newChapterMap;

        mChapterId = chapterId;

        destroyStageIconExceptChapter(chapterId);

        Destroy(mChapterMapOther.gameObject);

        mChapterMapOther = null;

        fillChapterCells();
        fillRankRewards();
        m_chapter_mask.SetActive(false);
    }

    /// <summary>
    /// Runs when the slide ends. It sets the new map's local position and the root back to zero
    /// together, so the view does not move on screen. It hides the outgoing map, which is still
    /// mChapterMap at this point, then updates arrows, marker and chest effect for the new chapter.
    /// </summary>
    void OnTweenChapterPositionFinished()
    {
        mMovingChapter.transform.localPosition = Vector3.zero;
        m_chapter_root.transform.localPosition = Vector3.zero;
        mChapterMap.gameObject.SetActive(false);

        updateNavButtons(mType, mMovingChapterId);
        updateFightEffectStatus(mMovingChapterId);
        updateRankRewardEffectStatus(mMovingChapterId);
    }

    #endregion 左右滚动章节

    #endregion 章节显示

    // 处理收到扫荡结果
    void OnSSweep(object obj)
    {
        // 开启扫荡结果页面
        ViewManager.GetInstance().ShowModalView<SaodangPanel>(-1, obj);
        // 更新军粮显示
        int stageId = UIContext.Get<int>(btn_skip_fight);
        // The stage id comes from the sweep button, where fillStageInfo attached it, so the cost
        // label of the popup's stage is refreshed after food was spent.
        fillStageFoodNeed(stageId);
    }

    // 显示军粮需求数量
    void fillStageFoodNeed(int stageId)
    {
        StageCfg stageCfg = StageCfg.Get(stageId);
        SetLabelText(txt_cost, stageCfg.cost + "/" + RoleMgr.Instance.Food, stageCfg.cost > RoleMgr.Instance.Food ? Color.red : mInitStageInfoTxtColor);
    }

    /// <summary>
    /// Only changes to the chapter on screen refresh the counter.
    /// </summary>
    void OnChapterFightCountChanged(int chapterId)
    {
        if (mChapterId != chapterId)
        {
            return;
        }

        fillChapterFightCount();
    }

    void OnStageFightCountChanged(int stageId)
    {
        // Refills the one icon of the changed stage. Its position in the chapter is searched first
        // and defaults to 0 when not found. If no icon of that stage is alive, as when its chapter
        // is not shown, nothing changes.
        StageCfg stageCfg = StageCfg.Get(stageId);
        List<int> stageIds = ChapterMgr.Instance.GetStageIdsInChapter(stageCfg.chapterId);
        int idx = 0;
        for (int i = 0; i < stageIds.Count; ++i)
        {
            if (stageId == stageIds[i])
            {
                idx = i;
                break;
            }
        }
        foreach (GameObject gameObject in mSetStageIcon)
        {
            int stageIdInUIContext = UIContext.Get<int>(gameObject);
            if (stageIdInUIContext == stageId)
            {
                GStageIcon gStageIcon = gameObject.GetComponent<GStageIcon>();
                fillStage(gStageIcon, stageCfg.chapterId, idx);
                break;
            }
        }

    }

    /// <summary>
    /// Shows fights left for chapters with a positive count: configured count minus kill, plus
    /// bought chances for types 2 and 3. For example, 5 - 3 + 2 = 4. For other chapters the whole
    /// counter is hidden.
    /// </summary>
    void fillChapterFightCount()
    {
        Chapter chapter = ChapterMgr.Instance.GetChapter(mChapterId);
        ChapterCfg chapterCfg = ChapterCfg.Get(mChapterId);
        if (chapterCfg.fightCount > 0)
        {
            int total = chapterCfg.fightCount - chapter.kill;

            if (chapterCfg.type == 2) // 经验章节
            {
                total += ChapterMgr.Instance.ChapterFightChanceBoughtNumJingYan;
            }
            else if (chapterCfg.type == 3) // 金钱章节
            {
                total += ChapterMgr.Instance.ChapterFightChanceBoughtNumJinQian;
            }

            SetLabelText(txt_chapter_left_fight_count, total.ToString());
        }
        m_chapter_left_fight_count.SetActive(chapterCfg.fightCount > 0);
    }

    void OnFoodChanged(int food)
    {
        // mCurStageId is 0 until a stage popup is opened. The refresh is skipped when no config is
        // found or when the stage belongs to a chapter not on screen.
        StageCfg stageCfg = StageCfg.Get(this.mCurStageId);
        if (stageCfg == null)
        {
            return;
        }
        if (stageCfg.chapterId != mChapterId)
        {
            return;
        }

        fillStageFoodNeed(mCurStageId);
    }

    void OnClickBuyChapterFightChance(GameObject go)
    {
        // Buying extra fights applies only to chapter types 2 and 3. For other types, and when no
        // config is found, the click does nothing.
        ChapterCfg chapterCfg = ChapterCfg.Get(mChapterId);
        if (chapterCfg == null)
        {
            return;
        }

        if (chapterCfg.type != 2 && chapterCfg.type != 3)
        {
            return;
        }

        Utils.BuyJingyanOrJinqianChapter(mChapterId);
    }

    /// <summary>
    /// Looks up every UI element by its path in the prefab hierarchy. Any renamed node makes
    /// Transform.Find return null and .gameObject throw. The component fields get their component
    /// added when missing. The panel then registers itself with ViewManager.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        btn_chapter_normal_off = transform.Find("fuben_anniu/btn_chapter_normal_off").gameObject;
        btn_chapter_advanced_off = transform.Find("fuben_anniu/btn_chapter_advanced_off").gameObject;
        btn_chapter_normal_on = transform.Find("fuben_anniu/btn_chapter_normal_on").gameObject;
        btn_chapter_advanced_on = transform.Find("fuben_anniu/btn_chapter_advanced_on").gameObject;
        m_chapter_root = transform.Find("fuben_da/clip/m_chapter_root").gameObject;
        m_chapter = View.AddComponentIfNotExist<GChapterMap>(transform.Find("fuben_da/clip/m_chapter_root/m_chapter").gameObject);
        m_chapter_mask = transform.Find("fuben_da/clip/m_chapter_mask").gameObject;
        m_effect_current = transform.Find("fuben_da/clip/m_effect_current").gameObject;
        btn_left = transform.Find("fuben_da/clip/nav/btn_left").gameObject;
        btn_right = transform.Find("fuben_da/clip/nav/btn_right").gameObject;
        txt_chapter_name = transform.Find("fuben_da/title/txt_chapter_name").gameObject;
        btn_back = transform.Find("anniu/btn_back").gameObject;
        btn_rank_reward = transform.Find("anniu/btn_rank_reward").gameObject;
        m_effect_rank_reward = transform.Find("anniu/btn_rank_reward/m_effect_rank_reward").gameObject;
        btn_select_chapter = transform.Find("anniu/btn_select_chapter").gameObject;
        m_stage_info = transform.Find("stage_info/m_stage_info").gameObject;
        btn_close_stage_info = transform.Find("stage_info/m_stage_info/btn_close_stage_info").gameObject;
        // The formation and reward slot arrays come from the UIGameObjectList component on their
        // parent node, so their size and order are set in the prefab.
        m_bingzhong_poses = transform.Find("stage_info/m_stage_info/bingzhong/m_bingzhong_poses").gameObject.GetComponent<UIGameObjectList>().objects;
        m_bingzhong_posesObj = transform.Find("stage_info/m_stage_info/bingzhong/m_bingzhong_poses").gameObject;
        txt_suggest_zhanli = transform.Find("stage_info/m_stage_info/GameObject/jianyizhanli/GameObject/txt_suggest_zhanli").gameObject;
        txt_reward_money = transform.Find("stage_info/m_stage_info/GameObject/jingqianjiangli/GameObject/txt_reward_money").gameObject;
        txt_reward_exp = transform.Find("stage_info/m_stage_info/GameObject/jingyanjiangli/GameObject/txt_reward_exp").gameObject;
        txt_cost = transform.Find("stage_info/m_stage_info/GameObject/junliangxiaohao/GameObject/txt_cost").gameObject;
        m_reward_title_first_fight = transform.Find("stage_info/m_stage_info/diaoluo/diaoluogailv/m_reward_title_first_fight").gameObject;
        m_reward_title_not_first_fight = transform.Find("stage_info/m_stage_info/diaoluo/diaoluogailv/m_reward_title_not_first_fight").gameObject;
        m_stage_rewards = transform.Find("stage_info/m_stage_info/diaoluo/m_stage_rewards").gameObject.GetComponent<UIGameObjectList>().objects;
        m_stage_rewardsObj = transform.Find("stage_info/m_stage_info/diaoluo/m_stage_rewards").gameObject;
        grp_reward_1 = View.AddComponentIfNotExist<GStageReward>(transform.Find("stage_info/m_stage_info/diaoluo/m_stage_rewards/grp_reward_1").gameObject);
        grp_reward_2 = View.AddComponentIfNotExist<GStageReward>(transform.Find("stage_info/m_stage_info/diaoluo/m_stage_rewards/grp_reward_2").gameObject);
        grp_reward_3 = View.AddComponentIfNotExist<GStageReward>(transform.Find("stage_info/m_stage_info/diaoluo/m_stage_rewards/grp_reward_3").gameObject);
        grp_reward_4 = View.AddComponentIfNotExist<GStageReward>(transform.Find("stage_info/m_stage_info/diaoluo/m_stage_rewards/grp_reward_4").gameObject);
        btn_fight_not_first_time = transform.Find("stage_info/m_stage_info/buttons/condition1/btn_fight_not_first_time").gameObject;
        btn_skip_fight = transform.Find("stage_info/m_stage_info/buttons/condition1/btn_skip_fight").gameObject;
        btn_fight_first_time = transform.Find("stage_info/m_stage_info/buttons/condition2/btn_fight_first_time").gameObject;
        m_boss_frame = transform.Find("stage_info/m_stage_info/m_boss_frame").gameObject;
        m_stage_info_mask = transform.Find("stage_info/m_stage_info_mask").gameObject;
        m_rank_reward = transform.Find("rank_reward/m_rank_reward").gameObject;
        btn_close_rank_reward = transform.Find("rank_reward/m_rank_reward/btn_close_rank_reward").gameObject;
        pgsb_chapter_rate = transform.Find("rank_reward/m_rank_reward/pgsb_chapter_rate").gameObject;
        txt_chapter_rate_reward = transform.Find("rank_reward/m_rank_reward/pgsb_chapter_rate/txt_chapter_rate_reward").gameObject;
        scp_reward = transform.Find("rank_reward/m_rank_reward/scp_reward").gameObject;
        m_cell = View.AddComponentIfNotExist<GChapterRateRewardCell>(transform.Find("rank_reward/m_rank_reward/scp_reward/panel/m_cell").gameObject);
        m_rank_reward_mask = transform.Find("rank_reward/m_rank_reward_mask").gameObject;
        m_select_chapter = transform.Find("m_select_chapter").gameObject;
        btn_close_select_chapter = transform.Find("m_select_chapter/btn_close_select_chapter").gameObject;
        scp_chapter = transform.Find("m_select_chapter/scp_chapter").gameObject;
        m_cell_0 = View.AddComponentIfNotExist<GChapterCell>(transform.Find("m_select_chapter/scp_chapter/panel/m_cell").gameObject);
        m_chapter_left_fight_count = transform.Find("m_chapter_left_fight_count").gameObject;
        txt_chapter_left_fight_count = transform.Find("m_chapter_left_fight_count/txt_chapter_left_fight_count").gameObject;
        btn_buy_chapter_fight_chance = transform.Find("m_chapter_left_fight_count/btn_buy_chapter_fight_chance").gameObject;
        ViewManager.GetInstance().addView(this);
    }
}
