/*
 * Runs the post-battle result screen: it reads the battle result from BattleMgr, plays a win or
 * lose intro, reveals the rating stars and condition rows, and then, if anything dropped, plays a
 * second stage that pops reward grids, a single hero card and counting exp, money and hunli
 * values. Clicks on the panel root move through the stages, with mClickContinued and mPlaying as
 * the shared gates. Once the animations finish, a click releases the battle and chains optional
 * panels (the emperor upgrade, then add-friend). It then loads the main scene, with hide events
 * and load callbacks passing control along that chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using battlelogic;

public class BattleResultPanel : View
{
    /// <summary>
    /// Divisor for the exp counting animation: the per-tick step is the total divided by this, so a
    /// large total takes about this many ticks.
    /// </summary>
    private const int EXP_INCREASE_TIMES = 5;
    private const int MONEY_INCREASE_TIMES = 5;
    private const int HUNLI_INCREASE_TIMES = 5;

    /// <summary>
    /// Snapshot taken from BattleMgr on each show; every fill, stage and click handler reads it, so
    /// it must be set before any of them run.
    /// </summary>
    private BattleResult mBattleResult;
    /// <summary>
    /// True once the player has used the click that either starts the reward stage or marks a
    /// rewardless loss as finished; it keeps that branch in OnClickClose from firing twice.
    /// </summary>
    private bool mClickContinued;
    /// <summary>
    /// Number of reward grid slots filled by fillRewards, capped at m_rewards.Length; playStage2
    /// uses it as the count of slots to pop in.
    /// </summary>
    private int mRewardCount;
    /// <summary>
    /// While true, clicks cannot leave the panel; it is cleared at the end of the last stage that
    /// will run, or at once for a rewardless loss.
    /// </summary>
    private bool mPlaying = true;
    /// <summary>
    /// Sound instance ids returned by AudioMgr; onShow resets them to 0, and onHide and the exit
    /// click use them to stop the matching sounds.
    /// </summary>
    private int mWinSoundInstanceId;
    private int mLoseSoundInstanceId;
    private int mExpSoundInstanceId;
    private int mMoneySoundInstanceId;

    /// <summary>
    /// Each UIGameObjectList array below is the ordered slot list on that node, and the named
    /// fields are the same children reached by path.
    /// </summary>
    private GameObject m_click_continue;
    private GameObject[] m_evaluations;
    private GameObject m_evaluationsObj;
    private GBattleResultEvaluation grp_condition1;
    private GBattleResultEvaluation grp_condition2;
    private GBattleResultEvaluation grp_condition3;
    private GameObject[] m_rank_stars;
    private GameObject m_rank_starsObj;
    private GBattleResultStar m_rank2;
    private GBattleResultStar m_rank1;
    private GBattleResultStar m_rank3;
    private GameObject m_win;
    private GameObject m_caption_win;
    private GameObject m_lost;
    private GameObject m_caption_lost;
    private GameObject m_reward;
    private GameObject[] m_basicReward;
    private GameObject m_basicRewardObj;
    private GBasicReward grp_1;
    private GBasicReward grp_3;
    private GBasicReward grp_2;
    private GameObject m_reward_card_parent;
    private GBattleResultRewardCard m_reward_card;
    private GameObject m_reward_card_effect;
    private GameObject[] m_rewards;
    private GameObject m_rewardsObj;
    private GBattleResultRewardGrid grp_item_1;
    private GBattleResultRewardGrid grp_item_2;
    private GBattleResultRewardGrid grp_item_3;
    private GBattleResultRewardGrid grp_item_4;

    public BattleResultPanel()
    {
    }

    /// <summary>
    /// Caches every child by a fixed hierarchy path, so renaming or moving a node in the prefab
    /// makes Find return null and the following .gameObject throw. View.AddComponentIfNotExist
    /// attaches the typed wrapper to each slot if it is not already there, and the ViewManager
    /// registration comes after all lookups.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        m_click_continue = transform.Find("common/m_click_continue").gameObject;
        m_evaluations = transform.Find("common/m_evaluations").gameObject.GetComponent<UIGameObjectList>().objects;
        m_evaluationsObj = transform.Find("common/m_evaluations").gameObject;
        grp_condition1 = View.AddComponentIfNotExist<GBattleResultEvaluation>(transform.Find("common/m_evaluations/grp_condition1").gameObject);
        grp_condition2 = View.AddComponentIfNotExist<GBattleResultEvaluation>(transform.Find("common/m_evaluations/grp_condition2").gameObject);
        grp_condition3 = View.AddComponentIfNotExist<GBattleResultEvaluation>(transform.Find("common/m_evaluations/grp_condition3").gameObject);
        m_rank_stars = transform.Find("common/rank/m_rank_stars").gameObject.GetComponent<UIGameObjectList>().objects;
        m_rank_starsObj = transform.Find("common/rank/m_rank_stars").gameObject;
        m_rank2 = View.AddComponentIfNotExist<GBattleResultStar>(transform.Find("common/rank/m_rank2").gameObject);
        m_rank1 = View.AddComponentIfNotExist<GBattleResultStar>(transform.Find("common/rank/m_rank1").gameObject);
        m_rank3 = View.AddComponentIfNotExist<GBattleResultStar>(transform.Find("common/rank/m_rank3").gameObject);
        m_win = transform.Find("m_win").gameObject;
        m_caption_win = transform.Find("m_win/m_caption_win").gameObject;
        m_lost = transform.Find("m_lost").gameObject;
        m_caption_lost = transform.Find("m_lost/m_caption_lost").gameObject;
        m_reward = transform.Find("m_reward").gameObject;
        m_basicReward = transform.Find("m_reward/m_basicReward").gameObject.GetComponent<UIGameObjectList>().objects;
        m_basicRewardObj = transform.Find("m_reward/m_basicReward").gameObject;
        grp_1 = View.AddComponentIfNotExist<GBasicReward>(transform.Find("m_reward/m_basicReward/grp_1").gameObject);
        grp_3 = View.AddComponentIfNotExist<GBasicReward>(transform.Find("m_reward/m_basicReward/grp_3").gameObject);
        grp_2 = View.AddComponentIfNotExist<GBasicReward>(transform.Find("m_reward/m_basicReward/grp_2").gameObject);
        m_reward_card_parent = transform.Find("m_reward/card/m_reward_card_parent").gameObject;
        m_reward_card = View.AddComponentIfNotExist<GBattleResultRewardCard>(transform.Find("m_reward/card/m_reward_card_parent/m_reward_card").gameObject);
        m_reward_card_effect = transform.Find("m_reward/card/m_reward_card_parent/m_reward_card_effect").gameObject;
        m_rewards = transform.Find("m_reward/m_rewards").gameObject.GetComponent<UIGameObjectList>().objects;
        m_rewardsObj = transform.Find("m_reward/m_rewards").gameObject;
        grp_item_1 = View.AddComponentIfNotExist<GBattleResultRewardGrid>(transform.Find("m_reward/m_rewards/grp_item_1").gameObject);
        grp_item_2 = View.AddComponentIfNotExist<GBattleResultRewardGrid>(transform.Find("m_reward/m_rewards/grp_item_2").gameObject);
        grp_item_3 = View.AddComponentIfNotExist<GBattleResultRewardGrid>(transform.Find("m_reward/m_rewards/grp_item_3").gameObject);
        grp_item_4 = View.AddComponentIfNotExist<GBattleResultRewardGrid>(transform.Find("m_reward/m_rewards/grp_item_4").gameObject);
        ViewManager.GetInstance().addView(this);
    }

    protected override void onInit()
    {
        mHideSceneOnShow = false;
        // The whole panel root is the click target, so a tap anywhere drives OnClickClose.
        UIEventListener.Get(gameObject).onClick = OnClickClose;
    }

    protected override void onDestroy()
    {
        // Unregisters both hide callbacks in case the panel is destroyed while a follow-up panel
        // it opened is still up.
        ViewManager.GetInstance().RemoveOnHideEvent(typeof(EmperorUpgradePanel), OnEmperorPanelHide);
        ViewManager.GetInstance().RemoveOnHideEvent(typeof(AddFriendPanel), OnAddFriendPanelHide);
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        Singleton<AudioMgr>.Instance.StopBattleMusic();

        // Zeroing the ids means onHide and the exit click stop only sounds started during this
        // show, or pass 0 for ones that never started.
        mWinSoundInstanceId = 0;
        mLoseSoundInstanceId = 0;
        mExpSoundInstanceId = 0;
        mMoneySoundInstanceId = 0;
        
        mBattleResult = Singleton<BattleMgr>.Instance.Result;

        m_win.SetActive(mBattleResult.win);
        m_lost.SetActive(!mBattleResult.win);

        // Resets every piece of stage state before filling, because the same panel instance can be
        // shown again after an earlier battle.
        m_reward.SetActive(false);
        m_click_continue.SetActive(false);
        m_reward_card_effect.SetActive(false);
        m_evaluationsObj.SetActive(true);

        // Filling happens while the reward root is still hidden, so playStage2 only has to
        // activate and animate already prepared slots.
        fillRewards();
        fillRewardCard();

        mClickContinued = false;
        mPlaying = true;

        if (mBattleResult.win)
        {
            mWinSoundInstanceId = Singleton<AudioMgr>.Instance.PlayWinSound();
        }
        else
        {
            mLoseSoundInstanceId = Singleton<AudioMgr>.Instance.PlayLoseSound();
        }

        // Stage 1 runs as a coroutine; stage 2 is started later from OnClickClose, not from here.
        StartCoroutine(playStage1());
    }

    protected override void onHide(System.Type childView = null)
    {
        if (mBattleResult.win)
        {
            Singleton<AudioMgr>.Instance.StopWinSound(mWinSoundInstanceId);
        }
        else
        {
            Singleton<AudioMgr>.Instance.StopLoseSound(mLoseSoundInstanceId);
        }
        Singleton<AudioMgr>.Instance.StopExpMove(mExpSoundInstanceId);
        Singleton<AudioMgr>.Instance.StopMoney(mMoneySoundInstanceId);
        
        // Stops stage coroutines, including increaseProps, so no label or sound updates happen
        // after the panel is hidden.
        StopAllCoroutines();
    }

    // Events -------------------------------------------------------------
    private void OnClickClose(GameObject go)
    {
        if (!mClickContinued && !mBattleResult.win && !hasReward())
        {
            mClickContinued = true;
            mPlaying = false;
        }

        if (!mClickContinued && hasReward())
        {
            mClickContinued = true;
            m_click_continue.SetActive(false);
            m_evaluationsObj.SetActive(false);
            StartCoroutine(playStage2());
            return;
        }

        // Exit path: release the battle, stop this panel's sounds, hide, then pick one follow-up.
        // If the role levelled up, the emperor upgrade panel comes first; otherwise the add-friend
        // panel appears if a friend army exists, is not yet a friend and the limit is not
        // exceeded; otherwise the main scene loads at once.
        if (!mPlaying)
        {
            Singleton<BattleMgr>.Instance.Release();
            Singleton<BattleMgr>.Instance.BattleStarted = false;
                        
            if (mBattleResult.win) {
                Singleton<AudioMgr>.Instance.StopWinSound(mWinSoundInstanceId);
            } else {
                Singleton<AudioMgr>.Instance.StopLoseSound(mLoseSoundInstanceId);
            }
            Singleton<AudioMgr>.Instance.StopExpMove(mExpSoundInstanceId);
            Singleton<AudioMgr>.Instance.StopMoney(mMoneySoundInstanceId);
                        
            Hide();
            if (Singleton<RoleMgr>.Instance.LevelUp)
            {
                // The hide handler is registered before ShowView, so it is in place by the time
                // the upgrade panel can be closed.
                ViewManager.GetInstance().AddOnHideEvent<EmperorUpgradePanel>(OnEmperorPanelHide);
                ViewManager.GetInstance().ShowView<EmperorUpgradePanel>(LAYER_ALERT, null);
            }
            else if (Singleton<BattleMgr>.Instance.FriendAmry != null
                && !Singleton<FriendMgr>.Instance.IsFriend(Singleton<BattleMgr>.Instance.FriendAmry.roleId)
                && !Singleton<FriendMgr>.Instance.ExceedFriendLimit())
            {
                ViewManager.GetInstance().AddOnHideEvent<AddFriendPanel>(OnAddFriendPanelHide);
                ViewManager.GetInstance().ShowView<AddFriendPanel>(410, null);
            }
            else
            {
                loadMainScene();
            }            
        }
    }

    /// <summary>
    /// True when any of the four drop dictionaries has an entry. A null dropDetail or null
    /// dropProps counts as no reward, and dropProps entries alone never make it true. The other
    /// three dictionaries are assumed non-null once dropProps is.
    /// </summary>
    private bool hasReward()
    {
        if (mBattleResult.dropDetail == null) {
            return false;
        }
        if (mBattleResult.dropDetail.dropProps == null) {
            return false;
        }
        if (mBattleResult.dropDetail.dropProps.Count == 0
            && mBattleResult.dropDetail.dropEquips.Count == 0
            && mBattleResult.dropDetail.dropHeroes.Count == 0
            && mBattleResult.dropDetail.dropItems.Count == 0) {
            return false;
        }
        return true;
    }

    private void OnEmperorPanelHide(System.Type type)
    {
        // Removes itself first so that later hides of the upgrade panel do not rerun this chain.
        // The friend check here does not include the limit test used in OnClickClose.
        ViewManager.GetInstance().RemoveOnHideEvent(type, OnEmperorPanelHide);

        if (Singleton<BattleMgr>.Instance.FriendAmry != null && !Singleton<FriendMgr>.Instance.IsFriend(Singleton<BattleMgr>.Instance.FriendAmry.roleId))
        {
            ViewManager.GetInstance().ShowView<AddFriendPanel>(410, null);
            ViewManager.GetInstance().AddOnHideEvent<AddFriendPanel>(OnAddFriendPanelHide);
        }
        else
        {
            loadMainScene();
        }
    }

    private void OnAddFriendPanelHide(System.Type type)
    {
        // One-shot handler: removes itself and then continues to the main scene.
        ViewManager.GetInstance().RemoveOnHideEvent(type, OnAddFriendPanelHide);

        loadMainScene();
    }

    /// <summary>
    /// Frees battle resources, shows the loading panel and queues the main scene as the only task
    /// in a freshly cleared load group, then swaps the music. The finish handler is subscribed
    /// before StartGroupLoad, so it is already attached when the group completes.
    /// </summary>
    private void loadMainScene()
    {
        Singleton<BattleResourceMgr>.Instance.Release();

        ViewManager.GetInstance().ShowView<LoadingPanel>(-1, false);
        Singleton<LoadMgr>.Instance.ClearLoadGroup();
        LoadTask task = new LoadTask();
        task.resource = cfg.Consts.MAIN_SCENE_NAME;
        task.type = LoadTask.ResType.Scene;
        task.percent = 100;
        Singleton<LoadMgr>.Instance.AddGroupLoad(task);
        Singleton<LoadMgr>.Instance.OnGroupLoadFinished += OnMainSceneLoaded;
        Singleton<LoadMgr>.Instance.StartGroupLoad();
        
        Singleton<AudioMgr>.Instance.ReleaseSounds();
        Singleton<AudioMgr>.Instance.StopBattleMusic();
        Singleton<AudioMgr>.Instance.PlayMainMusic();
     }

    private void OnMainSceneLoaded()
    {
        // Removes its own subscription so later group loads do not reshow MainPanel. It also hands
        // the loading-panel teardown to the scene-change event, so the loading screen stays until
        // that event fires.
        BattleEvent.OnChangeSceneFinished = OnChangeSceneFinished;
        Singleton<LoadMgr>.Instance.OnGroupLoadFinished -= OnMainSceneLoaded;
        ViewManager.GetInstance().ShowView<MainPanel>(-1, null);
    }

    private void OnChangeSceneFinished()
    {
        // Clears the static hook first so it runs only once per scene change.
        BattleEvent.OnChangeSceneFinished = null;
        ViewManager.GetInstance().Destroy<LoadingPanel>();
    }
    // Events End----------------------------------------------------------

    private void fillRewards()
    {
        mRewardCount = 0;
        if (mBattleResult.dropDetail == null
            || mBattleResult.dropDetail.dropItems == null) {
            // Without items, every slot is hidden and mRewardCount stays 0, so equips, heroes and
            // props are not shown in the grid either.
            foreach (GameObject go in m_rewards) {
                go.SetActive(false);
            }
            return;
        }

        List<int> items = new List<int>(mBattleResult.dropDetail.dropItems.Keys);
        // This first loop touches every slot, hiding those past the item count, so later loops
        // only need to activate from mRewardCount onward.
        for (int i = 0; i < m_rewards.Length; ++i) {
            GBattleResultRewardGrid grp = m_rewards[i].GetComponent<GBattleResultRewardGrid>();
            grp.gameObject.SetActive(i < items.Count);
            if (i < items.Count) {
                fillReward(grp, items[i], mBattleResult.dropDetail.dropItems[items[i]], 5);
            }
        }
        // mRewardCount can pass the slot count here: 3 items and 3 equips with 4 slots reach 6.
        // Later loops then do not run, and the clamp at the end brings it back to 4.
        mRewardCount += items.Count;

        // 装备
        List<int> equips = new List<int>(mBattleResult.dropDetail.dropEquips.Keys);
        for (int i = mRewardCount; i < m_rewards.Length; ++i) {
            GBattleResultRewardGrid grp = m_rewards[i].GetComponent<GBattleResultRewardGrid>();
            grp.gameObject.SetActive(i < mRewardCount + equips.Count);
            if (i < mRewardCount + equips.Count) {
                fillReward(grp, equips[i - mRewardCount], mBattleResult.dropDetail.dropEquips[equips[i - mRewardCount]], 8);
            }
        }
        mRewardCount += equips.Count;

        // 佣兵
        List<int> heroes = new List<int>(mBattleResult.dropDetail.dropHeroes.Keys);
        int heroNum = 0;
        // Sums the copy counts, not the number of distinct heroes: one hero with count 2 gives
        // heroNum 2 and is listed in the grid.
        foreach (int num in mBattleResult.dropDetail.dropHeroes.Values) {
            heroNum += num;
        }
        if (heroNum > 1) // 如果只有1种，则在card中显示
        {
            for (int i = mRewardCount; i < m_rewards.Length; ++i) {
                GBattleResultRewardGrid grp = m_rewards[i].GetComponent<GBattleResultRewardGrid>();
                grp.gameObject.SetActive(i < mRewardCount + heroes.Count);
                if (i < mRewardCount + heroes.Count) {
                    fillReward(grp, heroes[i - mRewardCount], mBattleResult.dropDetail.dropHeroes[heroes[i - mRewardCount]], 3);
                }
            }
            mRewardCount += heroes.Count;
        }

        // 天晶石
        if (mBattleResult.dropDetail.dropProps.ContainsKey(2)
            && mRewardCount < m_rewards.Length) {
            GBattleResultRewardGrid grp = m_rewards[mRewardCount].GetComponent<GBattleResultRewardGrid>();
            grp.gameObject.SetActive(true);
            int num = mBattleResult.dropDetail.dropProps[2];
            // Passes id 0; the Yuanbao branch of fillReward ignores the id and uses a fixed gem
            // icon.
            fillReward(grp, 0, num, 2);
            mRewardCount++;
        }

        // Keeps mRewardCount a valid count of slots for playStage2, which indexes m_rewards up to
        // it.
        if (mRewardCount > m_rewards.Length) {
            mRewardCount = m_rewards.Length;
        }
    }

    /// <summary>
    /// Stores id and dropType on the grid through UIContext so OnClickRewardGrid can recover them
    /// later, sets the count label, then chooses icon, frame and fragment mask by comparing
    /// dropType with the cfg.DropType constants. A dropType matching none of them leaves the
    /// previous icon and frame on the reused slot.
    /// </summary>
    private void fillReward(GBattleResultRewardGrid gBattleResultRewardGrid, int id, int num, int dropType)
    {
        BattleRewardInfo info = new BattleRewardInfo();
        info.id = id;
        info.dropType = dropType;
        UIContext.Attach(gBattleResultRewardGrid.gameObject, info);

        // The click handler is overwritten on each fill, so a reused slot never keeps more than
        // one handler.
        UIEventListener.Get(gBattleResultRewardGrid.gameObject).onClick = OnClickRewardGrid;

        View.SetLabelText(gBattleResultRewardGrid.txt_reward_num, num.ToString());
        if (dropType == cfg.DropType.Item) {
            cfg.ItemsCfg itemCfg = cfg.ItemsCfg.Get(id);
            View.SetUISpriteName(gBattleResultRewardGrid.m_reward_icon, itemCfg.iconAtlas, itemCfg.iconSprite);
            View.SetUISpriteName(gBattleResultRewardGrid.m_reward_frame, ItemMgr.GetItemFrameSpriteName(id)); 
            // The fragment mask is shown only for item config types 1 and 3, and its sprite comes
            // from ItemMgr for that type.
            gBattleResultRewardGrid.m_frag_mask.SetActive(itemCfg.type == 1 || itemCfg.type == 3);
            View.SetUISpriteName(gBattleResultRewardGrid.m_frag_mask, ItemMgr.GetFragAtlasSprite(itemCfg.type));
        } else if (dropType == cfg.DropType.Hero) {
            cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(id);
            cfg.HeroModelCfg heroModelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);
            View.SetUISpriteName(gBattleResultRewardGrid.m_reward_icon, heroModelCfg.headAtlas, heroModelCfg.headSprite);
            View.SetUISpriteName(gBattleResultRewardGrid.m_reward_frame, HeroMgr.GetHeadFrameName(heroCfg.quality));
            gBattleResultRewardGrid.m_frag_mask.SetActive(false);
        } else if (dropType == cfg.DropType.Equip) {
            cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(id);
            View.SetUISpriteName(gBattleResultRewardGrid.m_reward_icon, equipCfg.atlas, equipCfg.picPath);
            View.SetUISpriteName(gBattleResultRewardGrid.m_reward_frame, EquipmentMgr.GetEquipFrameAtlasSprite(equipCfg.quality));
            gBattleResultRewardGrid.m_frag_mask.SetActive(false);
        } else if (dropType == cfg.DropType.Yuanbao) {
            View.SetUISpriteName(gBattleResultRewardGrid.m_reward_icon, cfg.Consts.ICON_GEM);
            View.SetUISpriteName(gBattleResultRewardGrid.m_reward_frame, ItemMgr.GetItemFrameSpriteName(0));
            gBattleResultRewardGrid.m_frag_mask.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the detail panel that matches the stored drop type; other types, such as the gem
    /// entry, do nothing on click.
    /// </summary>
    private void OnClickRewardGrid(GameObject go)
    {
        BattleRewardInfo info = UIContext.Get<BattleRewardInfo>(go);
        switch (info.dropType) {
            case cfg.DropType.Item:
                ViewManager.GetInstance().ShowModalView<ItemDescPanel>(-1, info.id);
                break;
            
            case cfg.DropType.Hero:
                ViewManager.GetInstance().ShowModalView<HeroInfoPanel>(-1, new HeroInfo(info.id));
                break;

            case cfg.DropType.Equip:
                EquipContext context = new EquipContext();
                context.equipTypeId = info.id;
                ViewManager.GetInstance().ShowModalView<EquipmentInfoPanel>(-1, context);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Fills the single hero card only when dropHeroes has exactly one key. Whether it is shown is
    /// decided later in playStage2 from the summed count, so a single key with count 2 fills the
    /// card but leaves it hidden.
    /// </summary>
    private void fillRewardCard()
    {
        if (mBattleResult.dropDetail == null
            || mBattleResult.dropDetail.dropHeroes.Count == 0
            || mBattleResult.dropDetail.dropHeroes.Count > 1)
        {
            m_reward_card.gameObject.SetActive(false);
            return;
        }

        List<int> keys = new List<int>(mBattleResult.dropDetail.dropHeroes.Keys);
        int heroId = keys[0];
        cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(heroId);
        cfg.HeroModelCfg modelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);

        // A star is active when quality >= its index, so index 0 is always on. For example,
        // quality 2 with five stars shows stars 0, 1 and 2.
        for (int i = 0; i < m_reward_card.m_stars.Length; ++i) {
            m_reward_card.m_stars[i].SetActive(heroCfg.quality >= i);
        }
        View.SetLabelText(m_reward_card.txt_name, heroCfg.name);
        View.SetImagePath(m_reward_card.m_card_pic, modelCfg.card);
        View.SetImagePath(m_reward_card.m_card_bg, modelCfg.background);

        cfg.BingZhongCfg bingZhongCfg = cfg.BingZhongCfg.Get(heroCfg.bingZhongCfgId);
        View.SetUISpriteName(m_reward_card.m_bingzhong, bingZhongCfg.iconAtlas, bingZhongCfg.iconSprite);
        View.SetUISpriteName(m_reward_card.m_frame, HeroMgr.GetCardFrameName(heroCfg.quality));

        View.SetLabelText(m_reward_card.txt_bingke_level, cfg.BingKeCfg.Get(heroCfg.bingKe).levelDesc);
        // The label text is set but the label is kept hidden.
        m_reward_card.txt_bingke_level.SetActive(false);

        m_reward_card.m_silver_card_effect.SetActive(heroCfg.quality == 3);
        m_reward_card.m_gold_card_effect.SetActive(heroCfg.quality == 4);

        // The card always shows level "1".
        View.SetLabelText(m_reward_card.txt_level, "1");
    }

    /// <summary>
    /// Stage 1. It resets the condition rows and stars, including removing any TweenAlpha left by
    /// an earlier stage 2 fade, so a reshown panel starts at full alpha. Then it plays the win
    /// shake or lose caption fade and awaits showEvaluation. m_rank_stars is indexed with the
    /// m_evaluations count, so it must be at least as long.
    /// </summary>
    private IEnumerator playStage1()
    {
        int maxRate = m_evaluations.Length;
        for (int i = 0; i < maxRate; ++i) {
            GBattleResultEvaluation grp = m_evaluations[i].GetComponent<GBattleResultEvaluation>();
            grp.m_complete.SetActive(false);
            grp.m_fail.SetActive(false);
            grp.gameObject.GetComponent<UIWidget>().alpha = 1;
            DestroyImmediate(grp.gameObject.GetComponent<TweenAlpha>());

            m_rank_stars[i].SetActive(false);
        }

        if (mBattleResult.win) {
            foreach (GameObject startObject in m_rank_stars)
            {
                startObject.SetActive(true);
                GBattleResultStar star = startObject.GetComponent<GBattleResultStar>();
                star.m_star_off.SetActive(false);
                star.m_star_on.SetActive(false);
                star.m_star_effect.SetActive(false);
            } 
            
            m_caption_win.transform.localScale = Vector3.one;
            // Waits for the screen shake to finish before the stars start.
            yield return StartCoroutine(Utils.Vibration(gameObject, 0.05f, 4, 4, 0));
        }
        else {
            foreach (GameObject startObject in m_rank_stars)
            {
                startObject.SetActive(true);
                GBattleResultStar star = startObject.GetComponent<GBattleResultStar>();
                star.m_star_off.SetActive(true);
                star.m_star_on.SetActive(false);
                star.m_star_effect.SetActive(false);
            } 

            // Fades the lose caption in over 0.2 s, waits the same time, then removes the tween
            // component so a later show can begin a new one.
            TweenAlphaEx.Begin(m_caption_lost, 0.2f, 0f, 1f);
            yield return new WaitForSeconds(0.2f);     
            DestroyImmediate(m_caption_lost.GetComponent<TweenAlphaEx>());
        }

        yield return StartCoroutine(showEvaluation());

        // With no drops there is no stage 2, so finishing here is what lets the next click exit;
        // with drops, mPlaying stays true until playStage2 ends.
        if (!hasReward()) {
            mClickContinued = false;
            mPlaying = false;
        }       
    }

    /// <summary>
    /// Lights the first rate stars and dims the rest, then marks condition rows complete or failed
    /// in the same order. Example with 3 rows and rate 2: stars 0 and 1 light with 0.3 s each and
    /// star 2 goes off, then rows 0–1 show complete and row 2 fail, with a 0.25 s gap between rows
    /// but none after the last.
    /// </summary>
    private IEnumerator showEvaluation()
    {
        int maxRate = m_evaluations.Length;

        for (int i = 0; i < maxRate; ++i) {
            GBattleResultStar star = m_rank_stars[i].GetComponent<GBattleResultStar>();
            if (i < mBattleResult.rate) {
                star.m_star_on.SetActive(true);
                star.m_star_off.SetActive(false);
                star.m_star_on.transform.localScale = Vector3.one;
                // The cast animation runs without being awaited; the scale is reset to one again
                // after the first wait to undo whatever scale it left.
                StartCoroutine(Utils.CastGameObject(star.m_star_on, 8, 0f, 0.3f));
                yield return new WaitForSeconds(0.15f);
                star.m_star_on.transform.localScale = Vector3.one;
                star.m_star_effect.SetActive(true);
                yield return new WaitForSeconds(0.15f);
            } else {
                star.m_star_on.SetActive(false);
                star.m_star_off.SetActive(true);
            }   
        }

        for (int i = 0; i < maxRate; ++i) {
            GBattleResultEvaluation grp = m_evaluations[i].GetComponent<GBattleResultEvaluation>();
            if (i < mBattleResult.rate) {
                grp.m_complete.SetActive(true);
            } else {
                grp.m_fail.SetActive(true);
            }
            if (i < maxRate - 1) {
                yield return new WaitForSeconds(0.25f);
            }
        }

        m_click_continue.SetActive(true);
    }

    /// <summary>
    /// Stage 2. Rows fade out over 0.3 s and their tweens are removed, then the reward root appears
    /// and increaseProps starts alongside, without being awaited. Filled grid slots pop in 0.2 s
    /// apart, and the hero card appears when exactly one hero copy dropped. A fixed wait from
    /// getPropDuration follows before clicking can exit.
    /// </summary>
    private IEnumerator playStage2()
    {
        m_click_continue.SetActive(false);
        // Hides the slots filled earlier so each can be reactivated in turn for the pop-in.
        foreach (GameObject reward in m_rewards) {
            reward.SetActive(false);
        }        

        int maxRate = m_evaluations.Length;
        for (int i = 0; i < maxRate; ++i) {
            GBattleResultEvaluation grp = m_evaluations[i].GetComponent<GBattleResultEvaluation>();
            TweenAlpha.Begin(grp.gameObject, 0.3f, 0);
        }

        yield return new WaitForSeconds(0.3f);

        for (int i = 0; i < maxRate; ++i) {
            GBattleResultEvaluation grp = m_evaluations[i].GetComponent<GBattleResultEvaluation>();
            DestroyImmediate(grp.gameObject.GetComponent<TweenAlpha>());
        }

        m_reward.SetActive(true);

        m_reward_card.gameObject.SetActive(false);
        StartCoroutine(increaseProps());

        for (int i = 0; i < mRewardCount; ++i) {
            GameObject go = m_rewards[i];
            go.SetActive(true);
            go.transform.localScale = Vector3.one;
            StartCoroutine(Utils.ScalePingpong(go, 1, 0.3f, 1, 1.3f, 0.8f));

            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(0.1f);

        int heroNum = 0;
        // Same sum as in fillRewards, so the card is shown exactly when that method left heroes
        // out of the grid.
        foreach (int num in mBattleResult.dropDetail.dropHeroes.Values) {
            heroNum += num;
        }
        if (heroNum == 1) {
            m_reward_card.gameObject.SetActive(true);
            m_reward_card_parent.transform.localScale = Vector3.one;
            yield return StartCoroutine(Utils.CastGameObject(m_reward_card_parent, 4, 0f, 0.2f));
            m_reward_card_parent.transform.localScale = Vector3.one;
            m_reward_card_effect.SetActive(true);
            yield return StartCoroutine(Utils.Vibration(gameObject, 0.05f, 4, 4, 0));
        }

        // This wait does not track increaseProps; it is a fixed estimate, so the counters can
        // still be ticking when mPlaying clears.
        yield return new WaitForSeconds(getPropDuration());

        m_click_continue.SetActive(true);
        mPlaying = false;
    }

    /// <summary>
    /// Adds 0.5 s for each of exp (key 6), money (key 0) and hunli (key 11) that is positive. For
    /// example, exp and money only gives 1.0 s.
    /// </summary>
    private float getPropDuration()
    {
        int exp = mBattleResult.dropDetail.dropProps.ContainsKey(6) ? mBattleResult.dropDetail.dropProps[6] : 0;
        int money = mBattleResult.dropDetail.dropProps.ContainsKey(0) ? mBattleResult.dropDetail.dropProps[0] : 0;
        int hunli = mBattleResult.dropDetail.dropProps.ContainsKey(11) ? mBattleResult.dropDetail.dropProps[11] : 0;
        float duration  = (exp > 0 ? 0.5f : 0f) + 
                          (money > 0 ? 0.5f : 0.0f) + 
                          (hunli > 0 ? 0.5f : 0.0f);
        return duration;
    }

    /// <summary>
    /// Counts exp, then money, then hunli up from zero in basic reward slots taken in that order,
    /// so an absent category leaves no gap. Each runs to completion before the next starts, with
    /// 0.1 s per tick, and the exp and money sounds are stopped after their loops.
    /// </summary>
    private IEnumerator increaseProps() {
        int basicNum = 0;
        int exp = mBattleResult.dropDetail.dropProps.ContainsKey(6) ? mBattleResult.dropDetail.dropProps[6] : 0;
        if (exp > 0) {
            basicNum++;
        }
        int money = mBattleResult.dropDetail.dropProps.ContainsKey(0) ? mBattleResult.dropDetail.dropProps[0] : 0;
        if (money > 0) {
            basicNum++;
        }
        int hunli = mBattleResult.dropDetail.dropProps.ContainsKey(11) ? mBattleResult.dropDetail.dropProps[11] : 0;
        if (hunli > 0) {
            basicNum++;
        }
        
        for (int i = 0, size = m_basicReward.Length; i < size; ++i) {
            m_basicReward[i].SetActive(false);
        }

        int index = 0;
        if (exp > 0) {
            GameObject go = m_basicReward[index++];
            GBasicReward grp = go.GetComponent<GBasicReward>();

            go.SetActive(true);
            View.SetLabelText(grp.txt_title, Utils.GetString(323));
            int curExp = 0;
            // The step is the total divided by 5, rounded down to a multiple of 10, with a minimum
            // of 10. Example: exp 137 gives 27, then 20, so the label reads 20, 40 … 120, then 137
            // after clamping: 7 ticks, 0.7 s. Exp 1000 gives a step of 200 and 5 ticks.
            int expInterval = exp / EXP_INCREASE_TIMES;
            expInterval = expInterval / 10 * 10;
            if (expInterval < 10) {
                expInterval = 10;
            }
            mExpSoundInstanceId = Singleton<AudioMgr>.Instance.PlayExpMove();
            while (curExp < exp) {
                curExp += expInterval;
                // Clamping makes the last tick land exactly on the total, not on a multiple of the
                // step.
                Utils.Clamp(ref curExp, 0, exp);
                View.SetLabelText(grp.txt_value, "+" + curExp);

                yield return new WaitForSeconds(0.1f);
            } 
        }
        Singleton<AudioMgr>.Instance.StopExpMove(mExpSoundInstanceId);
        
       
        
        if (money > 0) {
            GameObject go = m_basicReward[index++];
            GBasicReward grp = go.GetComponent<GBasicReward>();
            
            go.SetActive(true);
            View.SetLabelText(grp.txt_title, Utils.GetString(324));
            int curMoney = 0;
            // Same stepping rule as exp, applied with MONEY_INCREASE_TIMES.
            int moneyInterval = money / MONEY_INCREASE_TIMES;
            moneyInterval = moneyInterval / 10 * 10;
            if (moneyInterval < 10) {
                moneyInterval = 10;
            }
            mMoneySoundInstanceId = Singleton<AudioMgr>.Instance.PlayMoney();
            while (curMoney < money) {
                curMoney += moneyInterval;
                Utils.Clamp(ref curMoney, 0, money);
                View.SetLabelText(grp.txt_value, "+" + curMoney);

                yield return new WaitForSeconds(0.1f);
            }
        }
        Singleton<AudioMgr>.Instance.StopMoney(mMoneySoundInstanceId);
        
        if (hunli > 0) {
            GameObject go = m_basicReward[index++];
            GBasicReward grp = go.GetComponent<GBasicReward>();
            
            go.SetActive(true);
            View.SetLabelText(grp.txt_title, Utils.GetString(325));
            int curHunli = 0;
            // Hunli steps are rounded to multiples of 2 with a minimum of 2. Example: hunli 7
            // gives a step of 1, raised to 2, so the label reads 2, 4, 6, 7. No sound is played
            // for this counter.
            int hunliInterval = hunli / HUNLI_INCREASE_TIMES;
            hunliInterval = hunliInterval / 2 * 2;
            if (hunliInterval < 2) {
                hunliInterval = 2;
            }
            while (curHunli < hunli) {
                curHunli += hunliInterval;
                Utils.Clamp(ref curHunli, 0, hunli);
                View.SetLabelText(grp.txt_value, "+" + curHunli);

                yield return new WaitForSeconds(0.1f);
            }
        }
        
    }
}
