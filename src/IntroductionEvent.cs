/*
 * Static delegate slots that connect game screens to the introduction flow running at the moment.
 * The flow controllers here assign their handlers with =, replacing whatever was there before.
 * Several of them reset a slot to null after one use. IntroductionMgr checks a slot for null
 * before invoking it.
 */
using UnityEngine;

public class IntroductionEvent {

    #region --------------------- event -----------------------------

    public static Utils.VoidDelegate continueBattle = null;

    public static Utils.VoidDelegate showStartSearchView = null;

    public static Utils.VoidDelegate showAwardView = null;

    public static Utils.VoidDelegate onSelectFriendAmry = null;

    public static Utils.VoidDelegate onSelectCard = null;

    public static Utils.VoidDelegate onSelectConfirm = null;

    public static Utils.VoidDelegate onPopUpStageInfo = null;

    public static Utils.VoidDelegate onClickAutoPut = null;

    /// <summary>
    /// The only slot that carries a value. StageIntroFlowController reads the friend army count
    /// from it to choose which hole its next click highlights.
    /// </summary>
    public static Utils.IntDelegate friendAmrySize = null;

    public static Utils.VoidDelegate onClickEquip = null;

    public static Utils.VoidDelegate onClickEvolve = null;

    public static Utils.VoidDelegate onClickJiban = null;

    public static Utils.VoidDelegate onClickXiuLian = null;

    public static Utils.VoidDelegate onFinishEvolveIntroduction = null;

    public static Utils.VoidDelegate onClickSearch = null;

    public static Utils.VoidDelegate onCloseSearch = null;

    public static Utils.VoidDelegate onShowCloseSearch = null;

    public static Utils.VoidDelegate changeFormEnd = null;

    public static Utils.VoidDelegate clickMainHero = null;

    public static Utils.VoidDelegate setMainHeroEnd = null;

    public static Utils.VoidDelegate onClickAutoEquip = null;

    public static Utils.VoidDelegate onClickHeroChapter = null;

    #endregion ------------------ event end -------------------------

}
