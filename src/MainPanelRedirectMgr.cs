/*
 * Decides where the player goes each time MainPanel is shown. Server fail messages set failTime
 * and the displayFail flag. CheckRedirect then shows any pending battle-fail flow, and unless
 * FunctionActivateMgr takes over, either starts an introduction or reopens the screen for the mode
 * of the last battle. When the fail flow's IntroductionPanel hides, a reward panel for that fail
 * count follows. IsRedirect reports whether any of these redirects is pending without showing
 * anything.
 */
using System.Collections.Generic;
using battlelogic;
using cfg;

public class MainPanelRedirectMgr : Singleton<MainPanelRedirectMgr>
{
    /// <summary>
    /// This is the fail count from the server. It is the key into BattleFailCfg and is passed to
    /// the fail flow and the reward panel.
    /// </summary>
    int failTime;
    /// <summary>
    /// This is the pending flag for the fail flow. Server messages set it, and DisplayFail clears
    /// it when it shows the flow.
    /// </summary>
    bool displayFail;

    public void Init()
    {
        ViewManager.GetInstance().AddOnShowEvent<MainPanel>(OnShowMainPanel);
    }

    public void InitEvent()
    {
        // These handlers are assigned with "=", which replaces any handler already set for these
        // messages.
        chapter.msg.SDisplayFail.handler = OnSDisplayFail;
        chapter.msg.SGetFailReward.handler = OnSGetFailReward;
        chapter.msg.SFailInfo.handler = OnSFailInfo;

    }

    void OnSFailInfo(chapter.msg.SFailInfo msg)
    {
        failTime = msg.failTime;
        // The fail flow is shown only if a config row exists for this count and its reward has not
        // been claimed. For example, failTime 3 with 3 in rewardedFailTime gives false.
        if (BattleFailCfg.Get(failTime) != null && !msg.rewardedFailTime.Contains(failTime))
        {
            displayFail = true;
        }
        else
        {
            displayFail = false;
        }
    }

    void OnSDisplayFail(chapter.msg.SDisplayFail msg)
    {
        displayFail = true;
        failTime = msg.failTime;
    }

    void OnSGetFailReward(chapter.msg.SGetFailReward msg)
    {
        BattleFailCfg cfg = BattleFailCfg.Get(msg.failTime);
        int dropId = cfg.dropId;
    }

    void OnShowMainPanel(System.Type type)
    {

        CheckRedirect();

    }


    void CheckRedirect()
    {
        // The flag is captured before DisplayFail clears it, so an introduction is not started in
        // the same show in which the fail flow just opened the IntroductionPanel.
        bool failShown = displayFail;
        DisplayFail();

        // When CheckFunctionActivate returns true, neither the introductions nor the battle
        // redirect run on this show.
        if (!Singleton<FunctionActivateMgr>.Instance.CheckFunctionActivate())
        {
            if (NeedDisplayIntroduction())
            {
                if (!failShown)
                {
                    DisplayIntroduction();
                }
            }
            else
            {
                OpenBattleRelatedView();
            }
        }

        // Raised after the redirect choices on every MainPanel show, whichever branch was taken.
        if (BattleEvent.OnChangeSceneFinished != null)
        {
            BattleEvent.OnChangeSceneFinished();
        }


    }


    /// <summary>
    /// Checks the same conditions as CheckRedirect but only reports them. Any one of a pending fail
    /// flow, a new function or a due introduction returns true.
    /// </summary>
    public bool IsRedirect()
    {
        if (displayFail)
        {
            return true;
        }

        if (Singleton<FunctionActivateMgr>.Instance.IsNewFunctionActivate())
        {
            return true;
        }
        if (NeedDisplayIntroduction())
        {
            return true;
        }
        return false;
    }

    bool OpenBattleRelatedView()
    {
        bool redirect = false;
        // Each listed battle type hides MainPanel and opens that mode's screen. Any other type
        // leaves redirect false.
        switch (Singleton<BattleMgr>.Instance.Context.Type)
        {
            case BattleContext.BattleType.Chapter:
                ViewManager.GetInstance().HideView<MainPanel>();
                ChapterBattleContext chapterBattleContext = (ChapterBattleContext)Singleton<BattleMgr>.Instance.Context.userData;
                // A chapter battle that opened a new chapter goes to the last fightable chapter of
                // the same chapter type. Otherwise it reopens the stage's own chapter, with
                // TrialPanel as parent for trial chapters.
                if (chapterBattleContext.openedNewChapter)
                {
                    StageCfg stageCfg = StageCfg.Get(chapterBattleContext.stageId);
                    ChapterCfg chapterCfg = ChapterCfg.Get(stageCfg.chapterId);
                    OpenStageContext info = new OpenStageContext();
                    info.chapterId = Singleton<ChapterMgr>.Instance.GetLastCanFightChapter(chapterCfg.type);
                    ViewManager.GetInstance().ShowChildView<ZhanyiPanel>(typeof(MainPanel),-1,info);
                }
                else
                {
                    StageCfg stageCfg = StageCfg.Get(chapterBattleContext.stageId);
                    OpenStageContext info = new OpenStageContext();
                    info.chapterId = stageCfg.chapterId;
                    if (Singleton<ChapterMgr>.Instance.IsTrialChapter(stageCfg.chapterId))
                    {
                        ViewManager.GetInstance().ShowChildView<ZhanyiPanel>(typeof(TrialPanel), -1, info);
                    }
                    else
                    {
                        ViewManager.GetInstance().ShowChildView<ZhanyiPanel>(typeof(MainPanel), -1, info);
                    }
                }
                AfterBattleScenario();
                redirect = true;
                break;
            case BattleContext.BattleType.JJC:
                ViewManager.GetInstance().HideView<MainPanel>();
                redirect = true;
                ViewManager.GetInstance().ShowChildView<JJCPanel>(typeof(ArenaPanel));
                break;
            case BattleContext.BattleType.Biwu:
                ViewManager.GetInstance().HideView<MainPanel>();
                redirect = true;
                ViewManager.GetInstance().ShowChildView<BiwuPanel>(typeof(ArenaPanel));
                break;
            case BattleContext.BattleType.Rob:
                ViewManager.GetInstance().HideView<MainPanel>();
                redirect = true;
                ViewManager.GetInstance().ShowChildView<MinePanel>(typeof(MainPanel));
                break;
            case BattleContext.BattleType.JTZ:
                ViewManager.GetInstance().HideView<MainPanel>();
                redirect = true;
                Singleton<JunTuanZhanMgr>.Instance.ReShowDuizhanPanel();
                break;
        }

        // Resetting the type to None means a later MainPanel show with no new battle falls through
        // the switch and does not redirect again.
        Singleton<BattleMgr>.Instance.Context.Type = BattleContext.BattleType.None;
        return redirect;
    }

    void AfterBattleScenario(System.Type type =null)
    {
        int scenarioId;
        // This runs only after a won battle with a nonzero BattleId. Zeroing BattleId afterwards
        // makes the BattleEnd scenario check happen once per battle.
        if (Singleton<BattleMgr>.Instance.BattleId != 0 && Singleton<BattleMgr>.Instance.Win)
        {
            if (Singleton<ScenarioMgr>.Instance.IsTriggerScenario(ScenarioTriggerCfg.Trigger.BattleEnd, new List<int>(){Singleton<BattleMgr>.Instance.BattleId},out scenarioId))
            {
                Singleton<ScenarioMgr>.Instance.PlayScenario(scenarioId,type);
            }
            Singleton<BattleMgr>.Instance.BattleId = 0;
        }
       
    }

    bool NeedDisplayIntroduction()
    {
        // The order of these checks matches the if-chain in DisplayIntroduction, so the first true
        // check decides which flow is shown.
        return Singleton<IntroductionMgr>.Instance.DisplaySearchIntroduction() ||
        Singleton<IntroductionMgr>.Instance.DisplayFormationIntroduction() ||
        Singleton<IntroductionMgr>.Instance.DisplayStageIntroduction() ||
        Singleton<IntroductionMgr>.Instance.DisplayUpgrade() ||
        Singleton<IntroductionMgr>.Instance.DisplayEquip();

    }

    void DisplayIntroduction()
    {
        if (ViewManager.Ins.IsShow<IntroductionPanel>())
        {
            ViewManager.Ins.HideView<IntroductionPanel>();
        }
        // A RoleId of 0 means no role exists yet, so a demo battle starts instead of any
        // introduction.
        if (Singleton<RoleMgr>.Instance.RoleId == 0)
        {
            battlelogic.Battle.StartDemoBattle();
        }
        else if (Singleton<IntroductionMgr>.Instance.DisplaySearchIntroduction())
        {
            ViewManager.GetInstance().ShowView<IntroductionPanel>(-1, new SearchIntroFlowController());
        }
        else if (Singleton<IntroductionMgr>.Instance.DisplayFormationIntroduction())
        {

            ViewManager.GetInstance().ShowView<IntroductionPanel>(-1, new FormationIntroFlowController());
        }
        else if ( Singleton<IntroductionMgr>.Instance.DisplayStageIntroduction())
        {
            // The bottom menu is hidden only for the stage introduction.
            MainPanel.SetBottomMenuVisible(false);
            ViewManager.GetInstance().ShowView<IntroductionPanel>(-1, new StageIntroFlowController());
        }
        else if (Singleton<IntroductionMgr>.Instance.DisplayUpgrade())
        {
            ViewManager.GetInstance().ShowView<IntroductionPanel>(-1, new UpgradeIntroFlowController());
        }
        else if (Singleton<IntroductionMgr>.Instance.DisplayEquip())
        {
            ViewManager.GetInstance().ShowView<IntroductionPanel>(-1, new EquipIntroFlowController());
        }
    }

    void DisplayFail()
    {
        if (displayFail)
        {
            displayFail = false;
            // The hide handler is registered just before the fail flow opens, and it removes
            // itself on its first call.
            ViewManager.GetInstance().AddOnHideEvent<IntroductionPanel>(OnBattleFailPanelHide);
            ViewManager.GetInstance().ShowView<IntroductionPanel>(-1, new BattleFailFlowController(failTime));
        }
    }

    void OnBattleFailPanelHide(System.Type type)
    {
        // Unhooking first keeps later hides of IntroductionPanel, such as introductions, from
        // opening the fail reward again.
        ViewManager.GetInstance().RemoveOnHideEvent(type, OnBattleFailPanelHide);
        GeneralRewardPanel.RewardContext context = new GeneralRewardPanel.RewardContext();
        BattleFailCfg cfg = BattleFailCfg.Get(failTime);
        context.dropId = cfg.dropId;
        context.rewardFrom = GeneralRewardPanel.RewardContext.RewardFrom.LoseBattle;
        // failTime goes in userData so the reward panel knows which fail count the drop belongs
        // to.
        context.userData = failTime;
        ViewManager.GetInstance().ShowView<GeneralRewardPanel>(-1, context);
    }
}
