/*
 * Decides when story scenarios play and records which ones have finished. Init groups every
 * ScenarioCfg by its trigger condition, and the server's SScenarioProgress message supplies, for
 * each flag, the id of the last finished scenario. IsTriggerScenario checks a trigger against that
 * map, PlayScenario preloads the speakers' card art and opens DialogPanel, and FinishScenario
 * reports completion and updates the map locally. Closing the session clears the progress.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using cfg;
using scenario.msg;

public class ScenarioEvent
{
    public static Utils.VoidDelegate OnScenarioEnd;
}

public class ScenarioMgr : Singleton<ScenarioMgr>
{
    /// <summary>
    /// Maps each condition to its configs, in the order ScenarioCfg.GetAll yields them; that order
    /// decides which config matches first in IsTriggerScenario.
    /// </summary>
    private readonly Dictionary<int, List<ScenarioCfg>> mDicScenarioCfg = new Dictionary<int, List<ScenarioCfg>>();
    /// <summary>
    /// Maps each flag to the id of the last finished scenario. It stays null until the first
    /// SScenarioProgress arrives.
    /// </summary>
    private Dictionary<int, int> mDicScenarioProgress;

    public void Init()
    {
        SScenarioProgress.handler += OnSScenarioProgress;
        OnlineEvent.OnCloseSession += OnCloseSession;
        foreach (ScenarioCfg cfg in ScenarioCfg.GetAll().Values)
        {
            int key = cfg.condition;
            if (!mDicScenarioCfg.ContainsKey(key))
            {
                mDicScenarioCfg[key] = new List<ScenarioCfg>();
            }

            mDicScenarioCfg[key].Add(cfg);
        }
    }

    private void OnCloseSession()
    {
        if (mDicScenarioProgress != null)
        {
            mDicScenarioProgress.Clear();
        }
    }

    /// <summary>
    /// Only firstInChapter, beforeBattle and afterBattle set a scenario id; any other condition returns
    /// false. The first config whose param[0] matches wins.
    /// </summary>
    public bool IsTriggerScenario(int scenarioCondition, List<int> listParams, out int scenarioId)
    {
        scenarioId = 0;
        if (!mDicScenarioCfg.ContainsKey(scenarioCondition))
        {
            return false;
        }

        if (scenarioCondition == ScenarioCondition.firstInChapter)
        {
            // listParams[0] is compared with each config's param[0], so both branches need at
            // least one entry in listParams.
            int chapter = listParams[0];
            foreach (ScenarioCfg cfg in mDicScenarioCfg[scenarioCondition])
            {
                if (cfg.param[0] == chapter)
                {
                    scenarioId = cfg.id;
                    break;
                }
            }
        }

        if (scenarioCondition == ScenarioCondition.beforeBattle || scenarioCondition == ScenarioCondition.afterBattle)
        {
            int chapterId = listParams[0];
            foreach (ScenarioCfg cfg in mDicScenarioCfg[scenarioCondition])
            {
                if (cfg.param[0] == chapterId)
                {
                    scenarioId = cfg.id;
                    break;
                }
            }
        }

        // A scenario triggers when its flag has no recorded progress or its id is greater than the
        // recorded one. Example: with the flag recorded at 105, id 106 triggers, while 104 or 105
        // does not.
        if (scenarioId != 0)
        {
            ScenarioCfg scenarioCfg = ScenarioCfg.Get(scenarioId);
            if (!mDicScenarioProgress.ContainsKey(scenarioCfg.flag))
            {
                return true;
            }
            else if (scenarioId > mDicScenarioProgress[scenarioCfg.flag])
            {
                return true;
            }
        }

        return false;
    }

    public void PlayScenario(int scenarioId, Type type)
    {
        // The set keeps each card path once, so dialogs by the same speaker load their art only
        // once. Main-hero lines use the type of the current formation's main hero.
        HashSet<string> hashset = new HashSet<string>();
        ScenarioCfg sceanrioCfg = ScenarioCfg.Get(scenarioId);
        foreach (ScenarioDialog dialog in sceanrioCfg.dialogs)
        {
            int heroTypeId = dialog.isMainHero ? HeroMgr.Instance.GetHero(FormationMgr.Instance.GetMainHeroId()).TypeId : dialog.heroTypeId;

            HeroCfg heroCfg = HeroCfg.Get(heroTypeId);
            HeroModelCfg heroModelCfg = HeroModelCfg.Get(heroCfg.modelId);
            hashset.Add(heroModelCfg.card);
        }

        foreach (string card in hashset)
        {
            LoadTask loadTask = new LoadTask();
            loadTask.resource = card;
            loadTask.type = LoadTask.ResType.AssetBundle;
            loadTask.cache = true;
            Singleton<LoadMgr>.Instance.Load(loadTask);
        }

        // A non-null type opens DialogPanel as a child view of that type; otherwise it opens as a
        // standalone view.
        if (type != null)
        {
            ViewManager.GetInstance().ShowChildView<DialogPanel>(type, -1, scenarioId, true);
        }
        else
        {
            ViewManager.GetInstance().ShowView<DialogPanel>(-1, scenarioId, true);
        }
    }

    public void FinishScenario(int scenarioId)
    {
        // Demo battles skip the server message but still update local progress and raise
        // OnScenarioEnd.
        if (!Singleton<BattleMgr>.Instance.IsDemoBattle())
        {
            CFinishScenario msg = new CFinishScenario();
            msg.scenarioId = scenarioId;
            OnlineMgr.Ins.Send(msg);
        }

        if (mDicScenarioProgress != null)
        {
            ScenarioCfg cfg = ScenarioCfg.Get(scenarioId);
            // Stores this id as the flag's progress, so IsTriggerScenario returns false for it and
            // for lower ids under the same flag until new progress arrives.
            mDicScenarioProgress[cfg.flag] = scenarioId;
        }

        if (ScenarioEvent.OnScenarioEnd != null)
        {
            ScenarioEvent.OnScenarioEnd();
        }
    }

    private void OnSScenarioProgress(SScenarioProgress msg)
    {
        // Replaces the whole map with a copy of the message's progress rather than merging into
        // it.
        mDicScenarioProgress = new Dictionary<int, int>(msg.progress);
    }
}
