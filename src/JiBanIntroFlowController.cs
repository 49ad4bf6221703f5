/*
 * Guides the player to the jiban button in two steps. At DEFAULT a click hides the dialog and
 * highlights hole 30. When the game raises onClickJiban, the next dialog appears and index moves
 * to FINISH_CLICK_JIBAN. The click after that clears the dialog and hole and reports the
 * introduction finished, which closes the panel.
 */
using UnityEngine;

public class JiBanIntroFlowController : IntroFlowController
{
    private int index;

    private readonly int DEFAULT = 0;

    private readonly int FINISH_CLICK_JIBAN = 1;
    
    private readonly int JIBAN_HOLE_ID = 30;
    
    protected override void onInit()
    {
        // The first config entry of type OpenJiBan supplies the dialog ids, and each id is turned
        // into text with Utils.GetString.
        foreach (var introCfg in cfg.IntroductionCfg.GetAllList())
        {
            if (introCfg.type == cfg.IntroductionType.OpenJiBan)
            {
                var list = new System.Collections.Generic.List<string>();
                foreach (var id in introCfg.dialogs)
                {
                    list.Add(Utils.GetString(id));
                }
                SetDialogs(list);
                break;
            }
        }

        HideHole();
        ShowDialog();
        IntroductionEvent.onClickJiban = OnClickJiban;
    }

    protected override void onShowView()
    {

    }

    private void OnClickJiban()
    {
        HideHole();
        ShowDialog();
        index = FINISH_CLICK_JIBAN;
    }

    protected override void onViewClicked()
    {
        if (index == DEFAULT)
        {
            HideDialog();
            SetHole(JIBAN_HOLE_ID);
        }
        else if (index == FINISH_CLICK_JIBAN)
        {
            HideDialog();
            HideHole();
            Singleton<IntroductionMgr>.Instance.FinishJiBanIntroduction();
        }
    }
}
