/*
 * Runs a single-step tutorial. onShow shows the config's first dialog line. A click after the text
 * finishes binds FunctionActivateEvent.OnOpenJuntuanMain and spotlights hole 35. When that event
 * fires, it clears the binding, resets FormationMgr.HasNewForm, reports the function finished and
 * destroys the panel.
 */
using cfg;
using UnityEngine;

public class IntroJuntuanJoinPanel : View
{
    #region UI Define
    private GHole m_hole;
    private GameObject m_dialog;
    private GameObject txt_dialog;
    #endregion

    protected override void onInit()
    {
        layer = LAYER_ALERT;
        UIEventListener.Get(m_dialog).onClick = OnClickDialog;
        mDisplayText = txt_dialog.GetComponent<DisplayText>();
    }

    protected override void onDestroy()
    {
    }

    private FunctionActivateCfg mFunctionActivateCfg;
    private DisplayText mDisplayText;
    private int mDialogIdx;

    protected override void onShow(object param = null, System.Type childView = null)
    {
        // With no config id, nothing is shown and mDialogIdx keeps its previous value.
        if (param == null)
            return;
        mDialogIdx = 0;
        mFunctionActivateCfg = FunctionActivateCfg.Get((int)param);
        showDialog();
    }

    protected override void onHide(System.Type childView = null)
    {
        View.ReleaseHole();
    }

    private void OnClickDialog(GameObject go)
    {
        if (mDisplayText.IsPlaying)
        {
            mDisplayText.Finish();
        }
        else
        {
            // Binds the handler before showing the hole. showHole also hides the dialog, so no
            // further dialog clicks arrive.
            FunctionActivateEvent.OnOpenJuntuanMain = OnOpenJuntuanMain;
            showHole(35);
        }
    }

    /// <summary>
    /// Clears the static slot first, so a later event does not call into a destroyed panel.
    /// </summary>
    private void OnOpenJuntuanMain()
    {
        FunctionActivateEvent.OnOpenJuntuanMain = null;
        destroyPanel();
    }
    private void showDialog()
    {
        showHole(-1);
        View.SetLabelText(txt_dialog, Utils.GetString(mFunctionActivateCfg.dialogs[mDialogIdx++]));
        m_dialog.SetActive(true);
        mDisplayText.Reset();
    }

    /// <summary>
    /// Hides the dialog, then shows hole holeId, or no hole when holeId is zero or below.
    /// </summary>
    private void showHole(int holeId)
    {
        m_dialog.SetActive(false);
        if (holeId <= 0)
        {
            m_hole.gameObject.SetActive(false);
        }
        else
        {
            m_hole.gameObject.SetActive(true);
            View.SetHole(m_hole, holeId);
        }
    }

    private void destroyPanel()
    {
        // Resets HasNewForm, then reports the config id as finished before destroying the view.
        Singleton<FormationMgr>.Instance.HasNewForm = false;
        Singleton<FunctionActivateMgr>.Instance.ActivateFunctionFinished(mFunctionActivateCfg.id);
        Destroy();
    }

    #region autoFlag
    protected override void Awake()
    {
        base.Awake();
        m_hole = View.AddComponentIfNotExist<GHole>(transform.Find("m_hole").gameObject);
        m_dialog = transform.Find("m_dialog").gameObject;
        txt_dialog = transform.Find("m_dialog/txt_dialog").gameObject;
        ViewManager.GetInstance().addView(this);
    }
    #endregion
}
