/*
 * Runs a two-spotlight tutorial. onShow spotlights hole 9 and waits for OnOpenTrial, which shows
 * the first dialog and marks the trial as opened. A click after the text finishes then spotlights
 * hole 14 and waits for OnOpenZhuanji. That handler reports the function finished to
 * FunctionActivateMgr and destroys the panel.
 */
using cfg;
using UnityEngine;

public class IntroLegendPanel : View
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

    private bool mOpenedTrial;

    protected override void onShow(object param = null, System.Type childView = null)
    {
        if (param == null)
            return;
        mOpenedTrial = false;
        mDialogIdx = 0;
        mFunctionActivateCfg = FunctionActivateCfg.Get((int)param);
        showHole(9);
        FunctionActivateEvent.OnOpenTrial = OnOpenTrial;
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
            // Before OnOpenTrial fires, a click does nothing beyond finishing the text.
            if (mOpenedTrial)
            {
                showHole(14);
                FunctionActivateEvent.OnOpenZhuanji = OnOpenZhuanji;
            }
        }
    }

    private void OnOpenTrial()
    {
        FunctionActivateEvent.OnOpenTrial = null;
        showDialog();
        // Set after showDialog; the dialog only becomes visible once this handler has run.
        mOpenedTrial = true;
    }

    private void OnOpenZhuanji()
    {
        FunctionActivateEvent.OnOpenZhuanji = null;
        destroyPanel();
    }

    private void showDialog()
    {
        // Hides only the spotlight; showHole would also hide the dialog being shown.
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
