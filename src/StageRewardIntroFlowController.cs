/*
 * Shows the stage reward dialogs from the Award config. On each click it hides the dialog and
 * highlights reward hole 27. The class never reports the introduction finished itself.
 */
using System.Collections.Generic;
using cfg;

public class StageRewardIntroFlowController : IntroFlowController {

    private readonly int REWARD_HOLE_ID = 27;

    protected override void onInit() {
        foreach (var introCfg in cfg.IntroductionCfg.GetAllList()) {
            if (introCfg.type == cfg.IntroductionType.Award) {
                var list = new System.Collections.Generic.List<string>();
                foreach (var id in introCfg.dialogs) {
                    list.Add(Utils.GetString(id));
                }
                SetDialogs(list);
                break;
            }
        }
        HideHole();
        ShowDialog();
    }

    protected override void onShowView() {

    }

    protected override void onViewClicked() {
        HideDialog();
        SetHole(REWARD_HOLE_ID);
    }
}
