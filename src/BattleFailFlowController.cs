/*
 * Plays a failure narration: the config row picked by failTime supplies dialog string ids, onInit
 * turns them into text and shows them with no hole, and one view click closes both the dialog and
 * the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using cfg;

public class BattleFailFlowController : IntroFlowController
{
    private BattleFailCfg battleFailCfg;
    private int dialogIndex;

    public BattleFailFlowController(int failTime)
    {
        dialogIndex = 0;
        battleFailCfg = BattleFailCfg.Get(failTime);
    }

    protected override void onInit()
    {
        List<string> dialogList = new List<string>();
        foreach(int dialogId in battleFailCfg.dialogs)
        {
            dialogList.Add(Utils.GetString(dialogId));
        }
        SetDialogs(dialogList);

        HideHole();
        ShowDialog();
    }

    protected override void onShowView()
    {
    }

    protected override void onViewClicked()
    {
        HideDialog();
        HidePanel();
    }
}
