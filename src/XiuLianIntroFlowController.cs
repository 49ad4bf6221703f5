/// <summary>
/// Guides the player to the xiulian option. The first click highlights back hole 25 and waits for
/// HeroPanel, whose opening highlights hole 33. The onClickXiuLian event sets FINISH_CLICK_XIULIAN
/// and shows the next dialog. The following click reports the introduction finished, which closes
/// the IntroductionPanel.
/// </summary>
public class XiuLianIntroFlowController : IntroFlowController
{
    private int index;

    private readonly int DEFAULT = 0;

    private readonly int FINISH_CLICK_XIULIAN = 1;

    private readonly int BACK_HOLE_ID = 25;
    
    private readonly int XIULIAN_HOLE_ID = 33;

    protected override void onInit()
    {
        foreach (var introCfg in cfg.IntroductionCfg.GetAllList())
        {
            if (introCfg.type == cfg.IntroductionType.XiuLian)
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
        IntroductionEvent.onClickXiuLian = OnClickXiuLian;
    }

    protected override void onShowView()
    {

    }

    private void OnClickXiuLian()
    {
        index = FINISH_CLICK_XIULIAN;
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
        else if (index == FINISH_CLICK_XIULIAN)
        {
            // Dialog and hole are not hidden here, because FinishXiuLianIntroduction closes the
            // whole panel.
            Singleton<IntroductionMgr>.Instance.FinishXiuLianIntroduction();
        }
    }

    private void OnShowHeroPanel(System.Type type)
    {
        // Removed on first use, so later HeroPanel openings leave the highlight unchanged.
        ViewManager.Ins.RemoveOnShowEvent(type, OnShowHeroPanel);
        SetHole(XIULIAN_HOLE_ID);
    }
}
