/*
 * Runs the evolve tutorial in two steps kept in index. First, a view click highlights hole 25 and
 * waits for HeroPanel to show, which moves the highlight to hole 26. Once the evolve click fires,
 * the dialog shows again. The next view click finishes the tutorial and, when the config gives a
 * drop id, opens the reward panel and hides the intro panel.
 */
using System.Collections.Generic;
using UnityEngine;
using cfg;


public class EvolveIntroFlowController : IntroFlowController
{
    private int index;
    private readonly int DEFAULT;
    private readonly int FINISH_CLICK_EVOLVE = 1;
    private readonly int BACK_HOLE_ID = 25;
    private readonly int EVOLVE_HOLE_ID = 26;
    private int dropId;

    protected override void onInit()
    {
        foreach (var intro in IntroductionCfg.GetAllList())
        {
            if (intro.type == 7)
            {
                List<string> dialogList = new List<string>();
                // dropId comes from the same type 7 entry; it stays 0 if no entry matches, and 0
                // skips the reward panel.
                dropId = intro.dropId;
                foreach (int dialog in intro.dialogs)
                {
                    dialogList.Add(Utils.GetString(dialog));
                }
                SetDialogs(dialogList);
                break;
            }
        }

        HideHole();
        ShowDialog();

        IntroductionEvent.onClickEvolve = OnClickEvolve;
    }

    protected override void onShowView() { }

    private void OnClickEvolve()
    {
        // Moves to the second step, so the next view click takes the finish branch instead of
        // placing hole 25 again.
        index = FINISH_CLICK_EVOLVE;
        HideHole();
        ShowDialog();
    }

    protected override void onViewClicked()
    {
        if (index == DEFAULT)
        {
            HideDialog();
            SetHole(BACK_HOLE_ID);
            ViewManager.Ins.AddOnShowEvent<HeroPanel>(OnShowHeroPanel);
        }
        else if (index == FINISH_CLICK_EVOLVE)
        {
            Singleton<IntroductionMgr>.Instance.FinishEvolveIntroduction();
            if(dropId > 0)
            {
                GeneralRewardPanel.RewardContext context = new GeneralRewardPanel.RewardContext();
                context.dropId = dropId;
                ViewManager.GetInstance().ShowView<GeneralRewardPanel>(-1, context, false);
                ViewManager.GetInstance().HideView<IntroductionPanel>();
            }
        }
    }

    private void OnShowHeroPanel(System.Type type)
    { 
        ViewManager.Ins.RemoveOnShowEvent(type, OnShowHeroPanel);
        SetHole(EVOLVE_HOLE_ID);
    }
}
