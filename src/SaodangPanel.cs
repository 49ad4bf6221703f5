/*
 * Drives the result panel shown after a sweep (扫荡), playing a timed reveal of the SSweep result
 * passed to onShow. fillRewards and fillRewardCard first lay the drops into a fixed set of reward
 * grids and one hero card, and record in mRewardCount how many grids are in use. Play then runs
 * PlayPhase1, an effect that lasts about four seconds, followed by PlayPhase2. PlayPhase2 pops the
 * grids in one by one, counts up the basic props through increaseProps, and may show the hero
 * card. mPhase is shared with OnClick, which skips ahead or closes the panel depending on how far
 * playback has got.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using cfg;
using chapter.msg;
using battlelogic;

/// <summary>
/// 扫荡面板
/// </summary>
public class SaodangPanel : View
{
    /// <summary>
    /// Playback stage that OnClick reads; it has no case for UIAnimation, so clicks during the
    /// reward animation do nothing.
    /// </summary>
    enum Phase
    {
        BattleEffect = 0,
        UIAnimation = 1,
        WaittingClick = 2,
    }

    /// <summary>
    /// Target number of count-up steps for each basic prop; getPropDuration and increaseProps both
    /// divide the total by these before rounding the step size.
    /// </summary>
    private const int EXP_INCREASE_TIMES = 5;//经验增加次数
    private const int MONEY_INCREASE_TIMES = 5;//银钱增加次数
    private const int HUNLI_INCREASE_TIMES = 5;//魂力增加次数
    /// <summary>
    /// Sweep result taken from onShow's param; it is cleared in onHide, and every fill and play
    /// method reads its dropDetail.
    /// </summary>
    private SSweep mBattleResult;
    private Phase mPhase;
    /// <summary>
    /// Number of leading grids in m_rewards that PlayPhase2 will reveal, kept at or below
    /// m_rewards.Length.
    /// </summary>
    private int mRewardCount;

    /// <summary>
    /// Handles returned by AudioMgr play calls, kept so the matching Stop calls can end the same
    /// sounds later.
    /// </summary>
    private int mWinSoundInstanceId = 0;
    private int mSaodangSoundInstanceId = 0;
    private int mExpSoundInstanceId = 0;
    private int mMoneySoundInstanceId = 0;

    private GameObject m_bg;
    private GameObject m_effect;
    private GameObject m_result;
    private GameObject m_caption_win;
    private GameObject m_reward;
    private GameObject m_reward_card_parent;
    private GBattleResultRewardCard m_reward_card;
    private GameObject m_reward_card_effect;
    /// <summary>
    /// Reward grid objects taken from the UIGameObjectList in Awake; fillRewards fills them in
    /// index order.
    /// </summary>
    private GameObject[] m_rewards;
    private GameObject m_rewardsObj;
    private GBattleResultRewardGrid grp_item_1;
    private GBattleResultRewardGrid grp_item_2;
    private GBattleResultRewardGrid grp_item_3;
    private GBattleResultRewardGrid grp_item_4;
    /// <summary>
    /// Slots for the basic props; increaseProps uses them in order for exp, money and hunli,
    /// skipping any that are zero.
    /// </summary>
    private GameObject[] m_basicReward;
    private GameObject m_basicRewardObj;
    private GBasicReward grp_1;
    private GBasicReward grp_3;
    private GBasicReward grp_2;
    private GameObject m_click_continue;


    public SaodangPanel()
    {
    }

    /// <summary>
    /// Lets a click anywhere on the background reach OnClick, which acts according to mPhase.
    /// </summary>
    protected override void onInit()
    {
        layer = LAYER_DIALOG;

        UIEventListener.Get(m_bg).onClick = OnClick;
    }

    protected override void onDestroy()
    {

    }



    /// <summary>
    /// Fills the grids and the hero card before starting playback, because PlayPhase2 relies on
    /// mRewardCount and on the grids that fillRewards has prepared.
    /// </summary>
    protected override void onShow(System.Object param = null, System.Type childView = null)
    {
        mBattleResult = param as SSweep;
        

        fillRewards();

        fillRewardCard();

        // Play runs PlayPhase1 at once up to its first wait, so the sweep sound starts here; the
        // resets below only touch sounds that are started later.
        StartCoroutine(Play());

        mWinSoundInstanceId = 0;
        mExpSoundInstanceId = 0;
        mMoneySoundInstanceId = 0;

        //播放弹出声音
        Singleton<AudioMgr>.Instance.PlayUIAppear();

    }

    /// <summary>
    /// Stops the sounds this panel started and every running coroutine, so a hide during playback
    /// leaves no count-up or animation still running.
    /// </summary>
    protected override void onHide(System.Type childView = null)
    {
        mBattleResult = null;

        Singleton<AudioMgr>.Instance.StopWinSound(mWinSoundInstanceId);
        Singleton<AudioMgr>.Instance.StopExpMove(mExpSoundInstanceId);
        Singleton<AudioMgr>.Instance.StopMoney(mMoneySoundInstanceId);


        // The level-up panel is requested only when the result panel closes, so it appears after
        // the sweep result.
        Singleton<RoleMgr>.Instance.ShowLevelupPanel();

        StopAllCoroutines();
    }

    /// <summary>
    /// A click during BattleEffect skips the effect; a click during WaittingClick leaves the panel;
    /// a click in any other phase is ignored.
    /// </summary>
    private void OnClick(GameObject go)
    {
        switch (mPhase)
        {
            case Phase.BattleEffect:
                {
                    // 跳过并播放胜利
                    Singleton<AudioMgr>.Instance.StopSaodang(mSaodangSoundInstanceId);
                    // Stopping all coroutines ends both Play and PlayPhase1, so PlayPhase2 is not
                    // run twice when it is started directly here.
                    StopAllCoroutines();
                    StartCoroutine(PlayPhase2());
                }
                break;
            case Phase.WaittingClick:
                {
                    // When a main-panel redirect is pending, every view is hidden and MainPanel is
                    // opened; otherwise the battle type is reset to None and only this panel
                    // closes.
                    if (Singleton<MainPanelRedirectMgr>.Instance.IsRedirect())
                    {
                        ViewManager.GetInstance().HideAll();

                        ViewManager.GetInstance().ShowView<MainPanel>();
                    }
                    else
                    {
                        Singleton<BattleMgr>.Instance.Context.Type = BattleContext.BattleType.None;

                        Hide();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Packs the drops into consecutive grids: item ids first, then equips, then heroes, then the
    /// prop under key 2. Each block starts at the running mRewardCount. Example with 4 grids, 3
    /// item ids and 2 equip ids: items fill grids 0 to 2, grid 3 shows the first equip,
    /// mRewardCount reaches 5 and is then cut back to 4.
    /// </summary>
    private void fillRewards()
    {
        // With no drop detail or no item map, every grid is hidden and the method returns before
        // mRewardCount is set.
        if(mBattleResult.dropDetail == null || mBattleResult.dropDetail.dropItems == null )
        {
            foreach (GameObject grp_reward in m_rewards)
            {
                grp_reward.SetActive(false);
            }

            return;
        }

        mRewardCount = 0;

        #region 装备道具和材料掉落 dropitems
        // Grids past the id count are switched off here; later blocks only turn on grids from
        // their own start index.
        List<int> ids = new List<int>(mBattleResult.dropDetail.dropItems.Keys);
        for (int i = 0; i < m_rewards.Length; i++)
        {
            GBattleResultRewardGrid gBattleResultRewardGrid = m_rewards[i].GetComponent<GBattleResultRewardGrid>();
            gBattleResultRewardGrid.gameObject.SetActive((i < ids.Count));
            if (i < ids.Count)
            {
                fillReward(gBattleResultRewardGrid, ids[i], mBattleResult.dropDetail.dropItems[ids[i]], 5);
            }
        }
        mRewardCount += ids.Count;

        #endregion


        #region 装备掉落 //占用Material

        List<int> equids = new List<int>(mBattleResult.dropDetail.dropEquips.Keys);
        // Equip ids continue from the grid after the last item; the i - mRewardCount offset maps
        // the grid index back to an index in equids.
        for (int i = mRewardCount; i < m_rewards.Length; i++)
        {
            GBattleResultRewardGrid gBattleResultRewardGrid = m_rewards[i].GetComponent<GBattleResultRewardGrid>();
            gBattleResultRewardGrid.gameObject.SetActive((i < mRewardCount + equids.Count));
            if (i < mRewardCount + equids.Count)
            {
                fillReward(gBattleResultRewardGrid, equids[i - mRewardCount], mBattleResult.dropDetail.dropEquips[equids[i - mRewardCount]], 8);
            }
        }
        mRewardCount += equids.Count;

        #endregion

        #region 武将掉落

        List<int> ixds = new List<int>(mBattleResult.dropDetail.dropHeroes.Keys);
        int heroNum = 0;
        foreach (int num in mBattleResult.dropDetail.dropHeroes.Values)
        {
            heroNum += num;
        }
        // Hero grids are used only when the hero counts add up to more than 1; a single hero is
        // shown instead on the big card in PlayPhase2.
        if (heroNum > 1)
        {
            for (int i = mRewardCount; i < m_rewards.Length; i++)
            {
                GBattleResultRewardGrid gBattleResultRewardGrid = m_rewards[i].GetComponent<GBattleResultRewardGrid>();
                gBattleResultRewardGrid.gameObject.SetActive((i < mRewardCount + ixds.Count));
                if (i < mRewardCount + ixds.Count)
                {
                    fillReward(gBattleResultRewardGrid, ixds[i - mRewardCount], mBattleResult.dropDetail.dropHeroes[ixds[i - mRewardCount]], 3);
                }
            }
            mRewardCount += ixds.Count;
        }

        #endregion


        #region 钻石掉落


        // The key-2 prop gets one extra grid with id 0, and only if a free grid remains.
        if (mBattleResult.dropDetail.dropProps.ContainsKey(2) && mRewardCount < m_rewards.Length)
        {
            GBattleResultRewardGrid gBattleResultRewardGrid = m_rewards[mRewardCount].GetComponent<GBattleResultRewardGrid>();
            gBattleResultRewardGrid.gameObject.SetActive(true);

            // 掉落属性由服务器转换成游戏内使用的数值
            int itemCnt = (mBattleResult.dropDetail.dropProps[2]);
            //dropType 1 金币 2 钻石 3 武将 等类型 看Drop
            fillReward(gBattleResultRewardGrid, 0, itemCnt, 2);
            mRewardCount++;
        }
        #endregion

        // Keeps the PlayPhase2 reveal loop within the array, because the block counts above can
        // add up past the number of grids.
        if (mRewardCount > m_rewards.Length)
        {
            mRewardCount = m_rewards.Length;
        }
    }

    /// <summary>
    /// Sets up one grid: the count label, the icon and the frame chosen by dropType. Drop types
    /// with no matching branch keep only the count label and the click data.
    /// </summary>
    private void fillReward(GBattleResultRewardGrid gBattleResultRewardGrid, int id, int num, int dropType)
    {
        BattleRewardInfo battleRewardInfo = new BattleRewardInfo();
        battleRewardInfo.id = id;
        battleRewardInfo.dropType = dropType;
        // The BattleRewardInfo attached here is what OnClickRewardGrid reads back from the clicked
        // object.
        UIContext.Attach(gBattleResultRewardGrid.gameObject, battleRewardInfo);
        UIEventListener.Get(gBattleResultRewardGrid.gameObject).onClick = OnClickRewardGrid;

        SetLabelText(gBattleResultRewardGrid.txt_reward_num, num.ToString());
        if (dropType == DropType.Item)
        {
            ItemsCfg itemsCfg = ItemsCfg.Get(id);
            SetUISpriteName(gBattleResultRewardGrid.m_reward_icon, itemsCfg.iconAtlas, itemsCfg.iconSprite);
            SetUISpriteName(gBattleResultRewardGrid.m_reward_frame, ItemMgr.GetItemFrameSpriteName(id));
            // The fragment mask is shown only for item config types 1 and 3; its sprite is set
            // whatever the type.
            gBattleResultRewardGrid.m_frag_mask.SetActive(itemsCfg.type == 1 || itemsCfg.type == 3);
            SetUISpriteName(gBattleResultRewardGrid.m_frag_mask, ItemMgr.GetFragAtlasSprite(itemsCfg.type));
        }
        else if (dropType == DropType.Hero)
        {
            HeroCfg heroCfg = HeroCfg.Get(id);
            HeroModelCfg heroModelCfg = HeroModelCfg.Get(heroCfg.modelId);
            SetUISpriteName(gBattleResultRewardGrid.m_reward_icon, heroModelCfg.headAtlas, heroModelCfg.headSprite);
            SetUISpriteName(gBattleResultRewardGrid.m_reward_frame, HeroMgr.GetHeadFrameName(heroCfg.quality));
            gBattleResultRewardGrid.m_frag_mask.SetActive(false);
        }
        else if (dropType == DropType.Equip)
        {
            EquipmentCfg equipmentCfg = EquipmentCfg.Get(id);
            SetUISpriteName(gBattleResultRewardGrid.m_reward_icon, equipmentCfg.atlas, equipmentCfg.picPath);
            SetUISpriteName(gBattleResultRewardGrid.m_reward_frame, EquipmentMgr.GetEquipFrameAtlasSprite(equipmentCfg.quality));
            gBattleResultRewardGrid.m_frag_mask.SetActive(false);
        }
        else if (dropType == DropType.Yuanbao)
        {
            SetUISpriteName(gBattleResultRewardGrid.m_reward_icon, Consts.ICON_GEM);
            SetUISpriteName(gBattleResultRewardGrid.m_reward_frame, ItemMgr.GetItemFrameSpriteName(0));
            gBattleResultRewardGrid.m_frag_mask.SetActive(false);
        }
    }

    /// <summary>
    /// Opens a modal detail view matching the stored drop type; types without a case, such as the
    /// id-0 grid from fillRewards, do nothing on click.
    /// </summary>
    private void OnClickRewardGrid(GameObject go)
    {
        BattleRewardInfo battleRewardInfo = UIContext.Get<BattleRewardInfo>(go);

        switch (battleRewardInfo.dropType)
        {
            case DropType.Item:
                {
                    ViewManager.GetInstance().ShowModalView<ItemDescPanel>(-1, battleRewardInfo.id);
                }
                break;
            case DropType.Hero:
                {
                    ViewManager.GetInstance().ShowModalView<HeroInfoPanel>(-1, new HeroInfo(battleRewardInfo.id));
                }
                break;
            case DropType.Equip:
                {
                    EquipContext equipContext = new EquipContext();
                    equipContext.equipTypeId = battleRewardInfo.id;
                    ViewManager.GetInstance().ShowModalView<EquipmentInfoPanel>(-1, equipContext);
                }
                break;
        }
    }

    /// <summary>
    /// Fills the big hero card only when exactly one distinct hero id dropped; otherwise the card
    /// is hidden and the method returns.
    /// </summary>
    private void fillRewardCard()
    {
        if (mBattleResult.dropDetail.dropHeroes.Count == 0 || mBattleResult.dropDetail.dropHeroes.Count>1)
        {
            m_reward_card.gameObject.SetActive(false); return;
        }

        List<int> ids = new List<int>(mBattleResult.dropDetail.dropHeroes.Keys);
        int dropHeroTypeId = ids[0];
        HeroCfg heroCfg = HeroCfg.Get(dropHeroTypeId);
        HeroModelCfg heroModelCfg = HeroModelCfg.Get(heroCfg.modelId);

        // Star i is shown when quality is at least i, so quality 2 shows stars 0, 1 and 2.
        for (int i = 0; i < m_reward_card.m_stars.Length; i++)
        {
            m_reward_card.m_stars[i].SetActive((heroCfg.quality >= i));
        }
        SetLabelText(m_reward_card.txt_name, heroCfg.name);
        SetImagePath(m_reward_card.m_card_pic, heroModelCfg.card);
        SetImagePath(m_reward_card.m_card_bg, heroModelCfg.background); //预留
        BingZhongCfg bingZhongCfg = BingZhongCfg.Get(heroCfg.bingZhongCfgId);
        SetUISpriteName(m_reward_card.m_bingzhong, bingZhongCfg.iconAtlas, bingZhongCfg.iconSprite);
        SetUISpriteName(m_reward_card.m_frame, HeroMgr.GetCardFrameName(heroCfg.quality));
        SetLabelText(m_reward_card.txt_bingke_level, BingKeCfg.Get(heroCfg.bingKe).levelDesc);

        // The bingke level text is filled and then hidden, and the card level is always shown as
        // 1.
        m_reward_card.txt_bingke_level.SetActive(false);
        m_reward_card.m_silver_card_effect.SetActive(heroCfg.quality == 3);
        m_reward_card.m_gold_card_effect.SetActive(heroCfg.quality == 4);
        SetLabelText(m_reward_card.txt_level, "1");
    }

    /// <summary>
    /// Starts the sweep sound and effect with the result hidden, then waits 4 seconds; OnClick can
    /// cut this wait short.
    /// </summary>
    private IEnumerator PlayPhase1()
    {
        mSaodangSoundInstanceId = Singleton<AudioMgr>.Instance.PlaySaodang();

        mPhase = Phase.BattleEffect;

        m_result.SetActive(false);

        Utils.ResetEffect(m_effect);
        m_effect.SetActive(true);

        // Play's yield on this coroutine is what puts the 4-second delay before PlayPhase2.
        yield return new WaitForSeconds(4.0f);
    }

    /// <summary>
    /// Reveals the results step by step and ends by setting mPhase to WaittingClick, the only phase
    /// in which a click closes the panel.
    /// </summary>
    private IEnumerator PlayPhase2()
    {
        m_click_continue.SetActive(false);

        mWinSoundInstanceId = Singleton<AudioMgr>.Instance.PlayWinSound();

        // Hides all grids first, so only the first mRewardCount grids are shown again below.
        foreach (GameObject reward in m_rewards)
        {
            reward.SetActive(false);
        }

        mPhase = Phase.UIAnimation;

        m_effect.SetActive(false);
        m_result.SetActive(true);

        m_reward.SetActive(false);

        m_caption_win.transform.localScale = Vector3.one;

        // Waits for the shake to finish before the reward area appears.
        yield return StartCoroutine(Utils.Vibration(this.gameObject));

        m_reward.SetActive(true);

        m_reward_card_effect.SetActive(false);
        m_reward_card.gameObject.SetActive(false); //翻牌

        // Started without yield, so the prop count-up runs alongside the grid reveal.
        StartCoroutine(increaseProps());

        // Each grid appears 0.2 seconds after the one before; 3 grids take 0.6 seconds.
        for (int i = 0; i < mRewardCount; i++)
        {
            GameObject reward = m_rewards[i];
            reward.SetActive(true);
            reward.transform.localScale = Vector3.one;

            StartCoroutine(Utils.ScalePingpong(reward));

            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(0.1f);

        int heroNum = 0;
        foreach (int num in mBattleResult.dropDetail.dropHeroes.Values)
        {
            heroNum += num;
        }
        // Sums the hero counts; the card animation plays only when the total is exactly 1.
        if (heroNum == 1)
        {
            m_reward_card.gameObject.SetActive(true);

            m_reward_card_parent.transform.localScale = Vector3.one;

            yield return StartCoroutine(Utils.CastGameObject(m_reward_card_parent));

            m_reward_card_parent.transform.localScale = Vector3.one;

            m_reward_card_effect.SetActive(true);

            yield return StartCoroutine(Utils.Vibration(this.gameObject));
        }

        // Holds the continue prompt back until roughly the prop count-up time, less 0.5 seconds
        // and never under 0.5 seconds. A computed 1.1 seconds gives a 0.6-second wait.
        float duration = getPropDuration() - 0.5f;
        if (duration < 0.5f)
        {
            duration = 0.5f;
        }
        yield return new WaitForSeconds(duration);
        mPhase = Phase.WaittingClick;

        m_click_continue.SetActive(true);
    }

    private IEnumerator Play()
    {
        yield return StartCoroutine(PlayPhase1());

        yield return StartCoroutine(PlayPhase2());


    }

    /// <summary>
    /// Estimates the count-up time at 0.1 seconds per step for each prop greater than zero.
    /// Example: exp 1234 gives 246, rounded down to 240, which is 5 steps (0.5 seconds); money 30
    /// rounds to 0, is raised to 10 and gives 3 steps; hunli 7 gives a step of 2 and 3 steps. The
    /// total is 1.1 seconds.
    /// </summary>
    private float getPropDuration()
    {
        int exp = mBattleResult.dropDetail.dropProps.ContainsKey(6) ? mBattleResult.dropDetail.dropProps[6] : 0;
        int money = mBattleResult.dropDetail.dropProps.ContainsKey(0) ? mBattleResult.dropDetail.dropProps[0] : 0;
        int hunli = mBattleResult.dropDetail.dropProps.ContainsKey(11) ? mBattleResult.dropDetail.dropProps[11] : 0;

        // The step is a fifth of the total, rounded down to a multiple of 10 and at least 10, so
        // small totals count up in steps of 10.
        int expInterval = exp / EXP_INCREASE_TIMES;
        expInterval = ((int)(expInterval) / 10) * 10;
        if (expInterval < 10)
        {
            expInterval = 10;
        }
        int expCnt = exp / expInterval;

        int moneyInterval = money / MONEY_INCREASE_TIMES;
        moneyInterval = ((int)(moneyInterval) / 10) * 10;
        if (moneyInterval < 10)
        {
            moneyInterval = 10;
        }
        int moneyCnt = money / moneyInterval;

        int hunliInterval = hunli / HUNLI_INCREASE_TIMES;
        hunliInterval = ((int)(hunliInterval) / 2) * 2;
        if (hunliInterval < 2)
        {
            hunliInterval = 2;
        }
        int hunliCnt = hunli / hunliInterval;

        // Steps are found by integer division here, while increaseProps may add one more clamped
        // step.
        return (exp > 0 ? expCnt * 0.1f : 0) + (money > 0 ? moneyCnt * 0.1f : 0) + (hunli > 0 ? hunliCnt * 0.1f : 0);
    }

    /// <summary>
    /// Counts each nonzero basic prop up in its own slot, one after another, with 0.1 seconds per
    /// step. Exp and money play a looping sound while they count; the value for each prop comes
    /// from its dropProps key.
    /// </summary>
    private IEnumerator increaseProps()
    {
        int basicNum = 0;
        int exp = mBattleResult.dropDetail.dropProps.ContainsKey(6) ? mBattleResult.dropDetail.dropProps[6] : 0;
        if (exp > 0)
        {
            basicNum++;
        }

        int money = mBattleResult.dropDetail.dropProps.ContainsKey(0) ? mBattleResult.dropDetail.dropProps[0] : 0;
        if (money > 0)
        {
            basicNum++;
        }

        int hunli = mBattleResult.dropDetail.dropProps.ContainsKey(11) ? mBattleResult.dropDetail.dropProps[11] : 0;
        if (hunli > 0)
        {
            basicNum++;
        }

        // Hides all slots first, so a prop that is zero leaves its slot hidden rather than showing
        // an old value.
        for (int i = 0, size = m_basicReward.Length; i < size; ++i)
        {
            m_basicReward[i].SetActive(false);
        }

        // index packs the shown props into the first slots; with no exp, money uses slot 0.
        int index = 0;
        if (exp > 0)
        {
            GameObject go = m_basicReward[index++];
            GBasicReward gBasicReward = go.GetComponent<GBasicReward>();
            go.SetActive(true);
            SetLabelText(gBasicReward.txt_title, Utils.GetString(323));

            int curExp = 0;
            int expInterval = exp / EXP_INCREASE_TIMES;

            expInterval = ((int)(expInterval) / 10) * 10;
            if (expInterval < 10)
            {
                expInterval = 10;
            }

            mExpSoundInstanceId = Singleton<AudioMgr>.Instance.PlayExpMove();

            // Example: exp 25 gives a step of 10, so the label shows +10, +20 and then +25, with
            // Utils.Clamp keeping the value between 0 and exp. The loop ends once the value
            // reaches exp.
            while (curExp < exp)
            {
                curExp += expInterval;
                Utils.Clamp(ref curExp, 0, exp);
                SetLabelText(gBasicReward.txt_value, "+" + curExp);
                yield return new WaitForSeconds(0.1f);
            }
        }

        // Runs even when exp is zero, in which case the stored sound id is 0 or an older value.
        Singleton<AudioMgr>.Instance.StopExpMove(mExpSoundInstanceId);

        if (money > 0)
        {
            GameObject go = m_basicReward[index++];
            GBasicReward gBasicReward = go.GetComponent<GBasicReward>();
            go.SetActive(true);
            SetLabelText(gBasicReward.txt_title, Utils.GetString(324));

            int curMoney = 0;
            int moneyInterval = money / MONEY_INCREASE_TIMES;

            moneyInterval = ((int)(moneyInterval) / 10) * 10;
            if (moneyInterval < 10)
            {
                moneyInterval = 10;
            }

            mMoneySoundInstanceId = Singleton<AudioMgr>.Instance.PlayMoney();

            while (curMoney < money)
            {
                curMoney += moneyInterval;
                Utils.Clamp(ref curMoney, 0, money);
                SetLabelText(gBasicReward.txt_value, "+" + curMoney);
                yield return new WaitForSeconds(0.1f);
            }
        }

        // Hunli starts no sound of its own, so there is nothing to stop after its loop.
        Singleton<AudioMgr>.Instance.StopMoney(mMoneySoundInstanceId);

        if (hunli > 0)
        {
            GameObject go = m_basicReward[index++];
            GBasicReward gBasicReward = go.GetComponent<GBasicReward>();
            go.SetActive(true);
            SetLabelText(gBasicReward.txt_title, Utils.GetString(325));

            int curHunli = 0;
            int hunliInterval = hunli / HUNLI_INCREASE_TIMES;

            hunliInterval = ((int)(hunliInterval) / 2) * 2;
            if (hunliInterval < 2)
            {
                hunliInterval = 2;
            }

            while (curHunli < hunli)
            {
                curHunli += hunliInterval;
                Utils.Clamp(ref curHunli, 0, hunli);
                SetLabelText(gBasicReward.txt_value, "+" + curHunli);
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    /// <summary>
    /// Looks up child objects by their hierarchy paths and caches them in fields that onInit, the
    /// fill methods and playback use. It then registers the view with ViewManager.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        m_bg = transform.Find("m_bg").gameObject;
        m_effect = transform.Find("m_effect").gameObject;
        m_result = transform.Find("m_result").gameObject;
        m_caption_win = transform.Find("m_result/m_caption_win").gameObject;
        m_reward = transform.Find("m_result/m_reward").gameObject;
        m_reward_card_parent = transform.Find("m_result/m_reward/card/m_reward_card_parent").gameObject;
        m_reward_card = AddComponentIfNotExist<GBattleResultRewardCard>(transform.Find("m_result/m_reward/card/m_reward_card_parent/m_reward_card").gameObject);
        m_reward_card_effect = transform.Find("m_result/m_reward/card/m_reward_card_parent/m_reward_card_effect").gameObject;
        // The reward grids come from the list component in its order, which sets the order in
        // which grids fill and appear.
        m_rewards = transform.Find("m_result/m_reward/m_rewards").gameObject.GetComponent<UIGameObjectList>().objects;
        m_rewardsObj = transform.Find("m_result/m_reward/m_rewards").gameObject;
        grp_item_1 = AddComponentIfNotExist<GBattleResultRewardGrid>(transform.Find("m_result/m_reward/m_rewards/grp_item_1").gameObject);
        grp_item_2 = AddComponentIfNotExist<GBattleResultRewardGrid>(transform.Find("m_result/m_reward/m_rewards/grp_item_2").gameObject);
        grp_item_3 = AddComponentIfNotExist<GBattleResultRewardGrid>(transform.Find("m_result/m_reward/m_rewards/grp_item_3").gameObject);
        grp_item_4 = AddComponentIfNotExist<GBattleResultRewardGrid>(transform.Find("m_result/m_reward/m_rewards/grp_item_4").gameObject);
        m_basicReward = transform.Find("m_result/m_reward/m_basicReward").gameObject.GetComponent<UIGameObjectList>().objects;
        m_basicRewardObj = transform.Find("m_result/m_reward/m_basicReward").gameObject;
        grp_1 = AddComponentIfNotExist<GBasicReward>(transform.Find("m_result/m_reward/m_basicReward/grp_1").gameObject);
        grp_3 = AddComponentIfNotExist<GBasicReward>(transform.Find("m_result/m_reward/m_basicReward/grp_3").gameObject);
        grp_2 = AddComponentIfNotExist<GBasicReward>(transform.Find("m_result/m_reward/m_basicReward/grp_2").gameObject);
        m_click_continue = transform.Find("m_result/m_click_continue").gameObject;
        ViewManager.GetInstance().addView(this);
    }
}
