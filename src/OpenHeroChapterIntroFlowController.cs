/// <summary>
/// Leads the player to the hero chapter entry. After the opening dialog, a click highlights hole
/// 10. When the game raises onClickHeroChapter, the next dialog shows and the introduction is
/// reported finished, which closes the IntroductionPanel.
/// </summary>
public class OpenHeroChapterIntroFlowController : IntroFlowController
{
    private int HERO_CHAPTER_HOLE_ID = 10;

    protected override void onInit() {
        foreach (var introCfg in cfg.IntroductionCfg.GetAllList()) {
            if (introCfg.type == cfg.IntroductionType.OpenHeroChapter) {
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
        IntroductionEvent.onClickHeroChapter = OnClickHeroChapter;
    }

    protected override void onShowView() {
        
    }

    /// <summary>
    /// There is no step index here, so every click reaching this method repeats the same highlight.
    /// </summary>
    protected override void onViewClicked() {
        HideDialog();
        SetHole(HERO_CHAPTER_HOLE_ID);
    }

    private void OnClickHeroChapter()
    {
        ShowDialog();
        HideHole();
        Singleton<IntroductionMgr>.Instance.FinishOpenHeroChapterIntroduction();
    }
}
