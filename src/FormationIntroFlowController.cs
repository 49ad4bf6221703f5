/*
 * Guides the formation tutorial with a step counter and IntroductionEvent subscriptions. View
 * clicks act by index: step 0 highlights hole 2 and waits for FormationPanel, step 1 highlights
 * hole 11, step 2 highlights hole 18. Showing FormationPanel sets step 1, and the formation change
 * event sets step 2. The main hero click picks a hole from the troop order, and setting the main
 * hero finishes the tutorial and highlights hole 42. Each event handler unsubscribes itself, so it
 * runs once.
 */
using System.Collections.Generic;
using UnityEngine;
using formation.msg;
using cfg;
using battlelogic;


public class FormationIntroFlowController : IntroFlowController
{
    private int index;
    /// <summary>
    /// DEFAULT has no initializer, so it is 0, which is also the value index starts with.
    /// </summary>
    private readonly int DEFAULT;
    private readonly int ENTER_FORMATION = 1;
    private readonly int FINISH_AUTO_FORMATION = 2;

    private readonly int ENTER_FORMATION_HOLE_ID = 2;
    private readonly int AUTO_FORMATION_HOLE_ID = 11;
    private readonly int SET_MAIN_HOLE_ID = 18;
    private readonly int CLICK_MAIN_HOLE_ID_2 = 36;
    private readonly int CLICK_MAIN_HOLE_ID_1 = 40;
    private readonly int BACK_HOLE_ID = 42;

    protected override void onInit()
    {
        foreach (var intro in IntroductionCfg.GetAllList())
        {
            if (intro.type == 2)
            {
                List<string> dialogList = new List<string>();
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

        IntroductionEvent.changeFormEnd += OnChangeFormEnd;
        IntroductionEvent.clickMainHero += OnClickMainHero;
        IntroductionEvent.setMainHeroEnd += OnSetMainHero;
    }

    protected override void onShowView() { }

    protected override void onViewClicked()
    {
        if (index == DEFAULT)
        {
            ViewManager.Ins.AddOnShowEvent<FormationPanel>(OnShowFormationPanel);
            HideDialog();
            SetHole(ENTER_FORMATION_HOLE_ID);
        }
        else if (index == ENTER_FORMATION)
        {
            HideDialog();
            SetHole(AUTO_FORMATION_HOLE_ID);
        }
        else if (index == FINISH_AUTO_FORMATION)
        {
            HideDialog();
            SetHole(SET_MAIN_HOLE_ID);
        }
    }

    private void OnShowFormationPanel(System.Type type)
    {
        ViewManager.Ins.RemoveOnShowEvent(type, OnShowFormationPanel);
        index = ENTER_FORMATION;
        HideHole();
        ShowDialog();
    }

    private void OnChangeFormEnd()
    {
        IntroductionEvent.changeFormEnd -= OnChangeFormEnd;
        HideHole();
        ShowDialog();
        // From here the next view click hides the dialog and highlights hole 18.
        index = FINISH_AUTO_FORMATION;
    }

    private void OnClickMainHero()
    {
        IntroductionEvent.clickMainHero -= OnClickMainHero;
        HideDialog();
        // Sorts the troops in place by TroopPositionCompare so that i follows that order.
        Singleton<FormationMgr>.Instance.GetFormation().troops.Sort(
            new TroopPositionCompare());
        for (int i = 0; i < Singleton<FormationMgr>.Instance.GetFormation().troops.Count; i++)
        {
            HeroInfo heroInfo =
                Singleton<HeroMgr>.Instance.GetHero(
                    Singleton<FormationMgr>.Instance.GetFormation().troops[i].heroId);
            // Only the first two positions choose a hole: a hero with a main skill at i 0 gives
            // hole 40, at i 1 gives hole 36. Example: if main skills exist only at i 2 and beyond,
            // or nowhere, the loop ends and hole 36 is used.
            if (heroInfo.GetMainSkill() != null)
            {
                if (i == 0)
                {
                    SetHole(CLICK_MAIN_HOLE_ID_1);
                    return;
                }
                else if (i == 1)
                {
                    SetHole(CLICK_MAIN_HOLE_ID_2);
                    return;
                }
            }
        }
        SetHole(CLICK_MAIN_HOLE_ID_2);
    }

    private void OnSetMainHero()
    {
        IntroductionEvent.setMainHeroEnd -= OnSetMainHero;
        // Completion is reported as soon as the main hero is set; hole 42 is highlighted after
        // that.
        Singleton<IntroductionMgr>.Instance.FinishFormationIntroduction();
        SetHole(BACK_HOLE_ID);
    }
}
