/*
 * Guides a formation tutorial. onShow sets FormationMgr.HasNewForm and shows the first dialog. A
 * click after the text finishes spotlights hole 2 and waits for OnOpenFormation, which moves to
 * hole 15 and waits for OnOpenForm. For the config whose id equals FirstFormId, a second dialog
 * follows and the next click ends the step; any other config ends at once. Ending clears
 * HasNewForm, reports completion and destroys the panel.
 */
using cfg;
using UnityEngine;

public class IntroFormPanel : View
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

    private bool mOpenedFormation;
    private bool mOpenedForm;

    protected override void onShow(object param = null, System.Type childView = null)
    {
        if (param == null)
            return;
        mOpenedFormation = false;
        mOpenedForm = false;
        mDialogIdx = 0;
        mFunctionActivateCfg = FunctionActivateCfg.Get((int)param);
        // Set here and cleared only in destroyPanel.
        Singleton<FormationMgr>.Instance.HasNewForm = true;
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
            // Before the formation opens, a click shows hole 2 again and binds the handler. After
            // OnOpenForm shows the final dialog, the next click ends the flow.
            if (!mOpenedFormation)
            {
                showHole(2);
                FunctionActivateEvent.OnOpenFormation = OnOpenFormation;
            }
            if (mOpenedForm)
            {
                destroyPanel();
            }
        }
    }

    private void OnOpenFormation()
    {
        mOpenedFormation = true;
        FunctionActivateEvent.OnOpenFormation = null;
        showHole(15);
        FunctionActivateEvent.OnOpenForm = OnOpenForm;
    }

    private void OnOpenForm()
    {
        FunctionActivateEvent.OnOpenForm = null;

        // Only the FirstFormId config reads a second dialog line; any other id finishes without
        // it.
        if (mFunctionActivateCfg.id == Singleton<FunctionActivateMgr>.Instance.FirstFormId)
        {
            showDialog();
            // Set after showDialog, so the click on that second dialog reaches destroyPanel.
            mOpenedForm = true;
        }
        else
        {
            destroyPanel();
        }
    }

    private void showDialog()
    {
        showHole(-1);
        View.SetLabelText(txt_dialog, Utils.GetString(mFunctionActivateCfg.dialogs[mDialogIdx++]));
        m_dialog.SetActive(true);
        mDisplayText.Reset();
    }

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

    /// <summary>
    /// Clears HasNewForm before reporting the config id as finished.
    /// </summary>
    private void destroyPanel()
    {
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
