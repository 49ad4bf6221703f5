/// <summary>
/// Layers of modal menus opened over a full screen.
/// </summary>
public enum ModalLayer
{
    /// <summary>
    /// Above the screen it is opened from, below the dialogs it opens itself
    /// (View.LAYER_TOP_DIALOG).
    /// </summary>
    CLOLR_LAYER = View.LAYER_DIALOG,
}
