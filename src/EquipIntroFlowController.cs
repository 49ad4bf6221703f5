/*
 * Drives the equip tutorial through callbacks. onInit loads dialogs from the first intro entry of
 * type 9, hooks the equip clicks and shows the dialog. A view click highlights hole 5 and waits
 * for HeroPanel to show, which moves the highlight to hole 31. The equip click then moves it to
 * hole 32, and the auto-equip click reports the tutorial finished to IntroductionMgr.
 */
using System.Collections.Generic;
using UnityEngine;
using cfg;

public class EquipIntroFlowController : IntroFlowController
{
    private readonly int ENTER_HERO_HOLE_ID = 5;
    private readonly int SELECT_MAIN_HERO_HOLE_ID = 23;
    private readonly int CHANGE_EQUIP_HOLE_ID = 31;
    private readonly int AUTO_EQUIP_HOLE_ID = 32;

    protected override void onInit()
    {
        foreach(var intro in IntroductionCfg.GetAllList())
        {
            if(intro.type == 9)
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
        // Plain assignment, not +=, so these replace any handler set on the same fields before.
        IntroductionEvent.onClickEquip = OnClickEquip;
        IntroductionEvent.onClickAutoEquip = OnClickAutoEquip;

        HideHole();
        ShowDialog();
    }

    private void OnClickEquip()
    {
        SetHole(AUTO_EQUIP_HOLE_ID);
    }

    protected override void onShowView() { }

    protected override void onViewClicked()
    {
        HideDialog();
        SetHole(ENTER_HERO_HOLE_ID);
        ViewManager.Ins.AddOnShowEvent<HeroPanel>(OnShowHeroPanel);
    }

    private void OnShowHeroPanel(System.Type type)
    {
        ViewManager.Ins.RemoveOnShowEvent(type, OnShowHeroPanel);
        HideDialog();
        SetHole(CHANGE_EQUIP_HOLE_ID);
    }

    private void OnClickAutoEquip()
    {
        Singleton<IntroductionMgr>.Instance.FinishEquipIntroduction();
    }
}
