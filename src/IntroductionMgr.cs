/*
 * Tracks which introductions the player has completed and answers which ones should be displayed.
 * Init maps each configured introduction type to its id and subscribes to two server messages. A
 * progress message replaces dic with the full set of completed ids, and UpdateStatus recomputes
 * every finish flag from it. A finish message adds one id. The Finish methods set a flag locally,
 * send CFinishIntroduction with the matching id, and most of them also close the
 * IntroductionPanel. The Start methods open that panel with a new flow controller.
 */
using System;
using System.Collections.Generic;
using cfg;
using introduction.msg;

public class IntroductionMgr : Singleton<IntroductionMgr> {


    /// <summary>
    /// Each id is filled by Init from the config entry of the matching type. If no entry has that
    /// type, the id stays at its default.
    /// </summary>
    private int searchIntroductionId;

    private int formIntroductionId;

    private int stageIntroductionId;

    private int upgradeIntroductionId;
    
    private int awardIntroductionId;

    private int equipIntroducitonId;

    private int evolveIntroducitonId;

    private int jiBanIntroductionId;

    private int openHeroChapterId;

    private int xiuLianIntroductionId;

    private int jiaSuIntroductionId;

    private int tuoGuanIntroductionId;

    /// <summary>
    /// While enable is true, UpdateStatus overwrites these flags on every server message. A flag
    /// set locally by a Finish method therefore holds only until the next message, unless the
    /// server's set of completed ids contains that id.
    /// </summary>
    private bool searchIntroductionFinish;

    private bool formIntroductionFinish;

    private bool stageIntroductionFinish;
    
    private bool upgradeIntroductionFinish;
    
    private bool awardIntroductionFinish;

    private bool equipIntroductionFinish;

    private bool evolveIntroductionFinish;

    private bool jiBanIntroductionFinish;

    private bool openHeroChapterFinish;

    private bool xiuLianIntroductionFinish;

    private bool jiaSuIntroductionFinish;

    private bool tuoGuanIntroductionFinish;

    /// <summary>
    /// Keys are completed introduction ids. The shown code reads only whether a key is present,
    /// never its value.
    /// </summary>
    private Dictionary<int, int> dic = new Dictionary<int, int>();

    /// <summary>
    /// When false, progress messages mark every introduction finished instead of reading dic, and
    /// finish messages skip the recomputation.
    /// </summary>
    private bool enable = true;

    public bool XiuLianIntroductionFinish
    {
        get { return xiuLianIntroductionFinish; }

        set { xiuLianIntroductionFinish = value; }
    }

    private bool SearchIntroductionFinish
    {
        get
        {
            return searchIntroductionFinish;
        }
        set
        {
            searchIntroductionFinish = value;
        }
    }

    private bool FormationIntroductionFinish
    {
        get
        {
            return formIntroductionFinish;
        }
        set
        {
            formIntroductionFinish = value;
        }
    }

    private bool StageIntroductionFinish
    {
        get
        {
            return stageIntroductionFinish;
        }
        set
        {
            stageIntroductionFinish = value;
        }
    }

    private bool UpgradeIntroductionFinish
    {
        get
        {
            return upgradeIntroductionFinish;
        }
        set
        {
            upgradeIntroductionFinish = value;
        }
    }

    public bool AwardIntroductionFinish
    {
        get
        {
            return awardIntroductionFinish;
        }
        set
        {
            awardIntroductionFinish = value;
        }
    }

    public bool EquipIntroductionFinish
    {
        get
        {
            return equipIntroductionFinish;
        }
        set
        {
            equipIntroductionFinish = value;
        }
    }

    public bool EvolveIntroductionFinish
    {
        get
        {
            return evolveIntroductionFinish;
        }
        set
        {
            evolveIntroductionFinish = value;
        }
    }

    public bool JiBanIntroductionFinish
    {
        get
        {
            return jiBanIntroductionFinish;
        }
        set
        {
            jiBanIntroductionFinish = value;
        }
    }

    public bool OpenHeroChapterIntroductionFinish
    {
        get
        {
            return openHeroChapterFinish;
        }
        set
        {
            openHeroChapterFinish = value;
        }
    }

    public bool JiaSuIntroductionFinish
    {
        get
        {
            return jiaSuIntroductionFinish;
        }
        set
        {
            jiaSuIntroductionFinish = value;
        }
    }

    public bool TuoGuanIntroductionFinish
    {
        get
        {
            return tuoGuanIntroductionFinish;
        }
        set
        {
            tuoGuanIntroductionFinish = value;
        }
    }

    #region ------------------------------------ msg ---------------------------------


    private void OnSIntroductionProgress(SIntroductionProgress msg)
    {
        // Clearing first makes each progress message the complete state, so an id missing from it
        // turns its flag back to false.
        dic.Clear();
        foreach (var pair in msg.progress)
        {
            // Indexer assignment, so a repeated key overwrites the earlier value instead of
            // throwing.
            dic[pair.Key] = pair.Value;
        }

        if (enable)
        {
            UpdateStatus();
        }
        else
        {
            // After this, every Display method returns false, because each one requires its own
            // flag to be false.
            SearchIntroductionFinish = true;
            FormationIntroductionFinish = true;
            stageIntroductionFinish = true;
            upgradeIntroductionFinish = true;
            awardIntroductionFinish = true;
            equipIntroductionFinish = true;
            evolveIntroductionFinish = true;
            jiBanIntroductionFinish = true;
            openHeroChapterFinish = true;
            xiuLianIntroductionFinish = true;
            jiaSuIntroductionFinish = true;
            tuoGuanIntroductionFinish = true;
        }
    }

    private void OnFinishIntroduction(SFinishIntroduction msg)
    {
        // The id is stored as its own value, since only the key's presence matters. UpdateStatus
        // then recomputes all flags from dic. A flag set locally, for example by
        // FinishJiaSuIntroduction, reverts to false if its id is not yet in dic.
        dic[msg.introductionId] = msg.introductionId;

        if (enable)
        {
            UpdateStatus();
        }

        // The evolve event fires on the server's confirmation whether or not enable is set.
        if(msg.introductionId == evolveIntroducitonId)
        {
            if(IntroductionEvent.onFinishEvolveIntroduction != null)
            {
                IntroductionEvent.onFinishEvolveIntroduction();
            }
        }
    }

    #endregion --------------------------------- msg end -------------------------------

    public bool DisplaySearchIntroduction() {
        return !SearchIntroductionFinish;
    }

    /// <summary>
    /// Search, formation, stage and upgrade form a chain, where each one displays only after the
    /// previous one is finished. Example: with search finished and formation not,
    /// DisplayFormationIntroduction is true and DisplayStageIntroduction is false.
    /// </summary>
    public bool DisplayFormationIntroduction() {
        return SearchIntroductionFinish && !formIntroductionFinish;
    }

    public bool DisplayStageIntroduction() {
        return formIntroductionFinish && !StageIntroductionFinish;
    }

    public bool DisplayUpgrade() {
        return StageIntroductionFinish && !UpgradeIntroductionFinish;
    }

    /// <summary>
    /// Equip also requires EquipmentMgr to report an equipment, and jiban requires HeroMgr to
    /// report a suitable hero. Otherwise these stay hidden even when unfinished.
    /// </summary>
    public bool DisplayEquip() {
        return !equipIntroductionFinish && Singleton<EquipmentMgr>.Instance.HasEquip();
    }

    public bool DisplayJiBan()
    {
        return !jiBanIntroductionFinish && Singleton<HeroMgr>.Instance.HasHeroForJiBan();
    }

    /// <summary>
    /// These three have no prerequisite and depend only on their own flag.
    /// </summary>
    public bool DisplayOpenHeroChapter() {
        return !openHeroChapterFinish;
    }

    public bool DisplayJiaSu() {
        return !JiaSuIntroductionFinish;
    }

    public bool DisplayTuoGuan() {
        return !TuoGuanIntroductionFinish;
    }

    #region ----------------------------- finish ----------------------------




    /// <summary>
    /// Formation, jiasu and tuoguan finish without closing the IntroductionPanel. The other Finish
    /// methods close it after sending.
    /// </summary>
    public void FinishFormationIntroduction()
    {
        FormationIntroductionFinish = true;
        // Tells the server the id is complete. The reply SFinishIntroduction, if any, reaches
        // OnFinishIntroduction.
        CFinishIntroduction msg = new CFinishIntroduction();
        msg.introductionId = formIntroductionId;
        OnlineMgr.Ins.Send(msg);
    }

    public void FinishEquipIntroduction()
    {
        equipIntroductionFinish = true;
        CFinishIntroduction msg = new CFinishIntroduction();
        msg.introductionId = equipIntroducitonId;
        OnlineMgr.Ins.Send(msg);

        ViewManager.GetInstance().HideView<IntroductionPanel>();
    }

    public void FinishStageRewardIntroduction() {
        awardIntroductionFinish = true;
        CFinishIntroduction msg = new CFinishIntroduction();
        msg.introductionId = awardIntroductionId;
        OnlineMgr.Ins.Send(msg);

        ViewManager.GetInstance().HideView<IntroductionPanel>();
    }

    public void FinishEvolveIntroduction() {
        evolveIntroductionFinish = true;
        CFinishIntroduction msg = new CFinishIntroduction();
        msg.introductionId = evolveIntroducitonId;
        OnlineMgr.Ins.Send(msg);

        ViewManager.GetInstance().HideView<IntroductionPanel>();
    }

    public void FinishJiBanIntroduction()
    {
        jiBanIntroductionFinish = true;
        CFinishIntroduction msg = new CFinishIntroduction();
        msg.introductionId = jiBanIntroductionId;
        OnlineMgr.Ins.Send(msg);

        ViewManager.GetInstance().HideView<IntroductionPanel>();
    }

    public void FinishXiuLianIntroduction()
    {
        xiuLianIntroductionFinish = true;
        CFinishIntroduction msg = new CFinishIntroduction();
        msg.introductionId = xiuLianIntroductionId;
        OnlineMgr.Ins.Send(msg);

        ViewManager.GetInstance().HideView<IntroductionPanel>();
    }

    public void FinishOpenHeroChapterIntroduction() {
        openHeroChapterFinish = true;
        CFinishIntroduction msg = new CFinishIntroduction();
        msg.introductionId = openHeroChapterId;
        OnlineMgr.Ins.Send(msg);

        ViewManager.Ins.HideView<IntroductionPanel>();
    }

    public void FinishJiaSuIntroduction() {
        jiaSuIntroductionFinish = true;
        CFinishIntroduction msg = new CFinishIntroduction();
        msg.introductionId = jiaSuIntroductionId;
        OnlineMgr.Ins.Send(msg);
    }

    public void FinishTuoGuanIntroduction() {
        tuoGuanIntroductionFinish = true;
        CFinishIntroduction msg = new CFinishIntroduction();
        msg.introductionId = tuoGuanIntroductionId;
        OnlineMgr.Ins.Send(msg);
    }

    #endregion --------------------- finish end ------------------------

    #region ------------------------ start ----------------------

    

    public void StartEvolveIntroduction() {
        // Each Start creates a fresh controller, so its step index and dialog position begin at
        // zero, and its onInit runs on the first OnShowView.
        ViewManager.Ins.ShowView<IntroductionPanel>(-1, new EvolveIntroFlowController());
    }

    public void StartJiBanIntroduction() {
        ViewManager.Ins.ShowView<IntroductionPanel>(-1, new JiBanIntroFlowController());
    }

    public void StartOpenHeroChapterIntroduction() {
        ViewManager.Ins.ShowView<IntroductionPanel>(-1, new OpenHeroChapterIntroFlowController());
    }

    public void StartXiuLianIntroduction() {
        ViewManager.Ins.ShowView<IntroductionPanel>(-1, new XiuLianIntroFlowController());
    }

    #endregion --------------------- start end ------------------------



    /// <summary>
    /// A flag is true exactly when its id is a key in dic. Ids that share the default value all
    /// read the same key.
    /// </summary>
    private void UpdateStatus() {
        SearchIntroductionFinish = dic.ContainsKey(searchIntroductionId);
        FormationIntroductionFinish = dic.ContainsKey(formIntroductionId);
        stageIntroductionFinish = dic.ContainsKey(stageIntroductionId);
        upgradeIntroductionFinish = dic.ContainsKey(upgradeIntroductionId);
        awardIntroductionFinish = dic.ContainsKey(awardIntroductionId);
        equipIntroductionFinish = dic.ContainsKey(equipIntroducitonId);
        evolveIntroductionFinish = dic.ContainsKey(evolveIntroducitonId);
        jiBanIntroductionFinish = dic.ContainsKey(jiBanIntroductionId);
        openHeroChapterFinish = dic.ContainsKey(openHeroChapterId);
        xiuLianIntroductionFinish = dic.ContainsKey(xiuLianIntroductionId);
        jiaSuIntroductionFinish = dic.ContainsKey(jiaSuIntroductionId);
        tuoGuanIntroductionFinish = dic.ContainsKey(tuoGuanIntroductionId);
    }

    /// <summary>
    /// Subscribes with +=, so a second call would add a second handler and each message would be
    /// processed twice.
    /// </summary>
    public void Init() {
        SIntroductionProgress.handler += OnSIntroductionProgress;
        SFinishIntroduction.handler += OnFinishIntroduction;

        // If two config entries share a type, the one enumerated later sets the id. Types not
        // listed fall to default and are ignored.
        foreach (IntroductionCfg cfg in IntroductionCfg.GetAll().Values) {
            switch (cfg.type) {
                case IntroductionType.Search:
                    searchIntroductionId = cfg.id;
                    break;
                case IntroductionType.Formation:
                    formIntroductionId = cfg.id;
                    break;
                case IntroductionType.Stage:
                    stageIntroductionId = cfg.id;
                    break;
                case IntroductionType.Upgrade:
                    upgradeIntroductionId = cfg.id;
                    break;
                case IntroductionType.Award:
                    awardIntroductionId = cfg.id;
                    break;
                case IntroductionType.GetEquip:
                    equipIntroducitonId = cfg.id;
                    break;
                case IntroductionType.EvolveHero:
                    evolveIntroducitonId = cfg.id;
                    break;
                case IntroductionType.OpenJiBan:
                    jiBanIntroductionId = cfg.id;
                    break;
                case IntroductionType.OpenHeroChapter:
                    openHeroChapterId = cfg.id;
                    break;
                case IntroductionType.XiuLian:
                    xiuLianIntroductionId = cfg.id;
                    break;
                case IntroductionType.JiaSu:
                    jiaSuIntroductionId = cfg.id;
                    break;
                case IntroductionType.TuoGuan:
                    tuoGuanIntroductionId = cfg.id;
                    break;
                default:
                    break;
            }
        }
    }

}
