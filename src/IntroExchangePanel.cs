/*
 * Runs a short tutorial step. onShow spotlights hole 8 at once and waits for
 * FunctionActivateEvent.OnOpenExchange. When that event fires, the handler clears itself, shows
 * the first dialog line and marks the exchange as opened. The next click after the text finishes
 * reports the function finished to FunctionActivateMgr and destroys the panel.
 */
using cfg;
using UnityEngine;

public class IntroExchangePanel : View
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

    private bool mOpenedExchange;

    protected override void onShow(object param = null, System.Type childView = null)
    {
        // With no config id, the panel shows nothing and binds no event.
        if (param == null)
            return;
        mOpenedExchange = false;
        mDialogIdx = 0;
        mFunctionActivateCfg = FunctionActivateCfg.Get((int)param);
        showHole(8);
        FunctionActivateEvent.OnOpenExchange = OnOpenExchange;
    }

    protected override void onHide(System.Type childView = null)
    {
        View.ReleaseHole();
    }

    private void OnClickDialog(GameObject go)
    {
        // A click while the text is typing only completes it; before OnOpenExchange fires, a
        // finished-text click does nothing.
        if (mDisplayText.IsPlaying)
        {
            mDisplayText.Finish();
        }
        else
        {
            if (mOpenedExchange)
            {
                destroyPanel();
            }
        }
    }

    private void OnOpenExchange()
    {
        FunctionActivateEvent.OnOpenExchange = null;
        showDialog();
        // Set after showDialog, so the first click on that dialog can end the flow once the text
        // is done.
        mOpenedExchange = true;
    }

    private void showDialog()
    {
        // Hides only the spotlight; showHole would also hide the dialog that is about to appear.
        m_hole.gameObject.SetActive(false);
        View.SetLabelText(txt_dialog, Utils.GetString(mFunctionActivateCfg.dialogs[mDialogIdx++]));
        m_dialog.SetActive(true);
        mDisplayText.Reset();
    }

    private void destroyPanel()
    {
        Singleton<FunctionActivateMgr>.Instance.ActivateFunctionFinished(mFunctionActivateCfg.id);
        Destroy();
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
