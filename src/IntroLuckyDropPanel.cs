/*
 * Runs a tutorial with two spotlights between dialogs. The first dialog leads to hole 34, which
 * stays until OnOpenLuckyDrop shows the second dialog. The next click after the text finishes
 * spotlights hole 41 until OnDrawLuckyDrop fires, which resets HasNewForm, reports completion and
 * destroys the panel. mOpenedLuckyDrop decides which of the two holes a click leads to.
 */
using cfg;
using UnityEngine;

public class IntroLuckyDropPanel : View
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

    private bool mOpenedLuckyDrop;

    protected override void onShow(object param = null, System.Type childView = null)
    {
        if (param == null)
            return;
        mOpenedLuckyDrop = false;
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
            // Before the lucky drop opens, a click leads to hole 34; after it opens, a click leads
            // to hole 41.
            if (!mOpenedLuckyDrop)
            {
                FunctionActivateEvent.OnOpenLuckyDrop = OnOpenLuckyDrop;
                showHole(34);
            }
            else
            {
                FunctionActivateEvent.OnDrawLuckyDrop = OnDrawLuckyDrop;
                showHole(41);
            }
        }
    }

    private void OnOpenLuckyDrop()
    {
        // Set before showDialog, so the click on the second dialog takes the hole 41 branch.
        mOpenedLuckyDrop = true;
        FunctionActivateEvent.OnOpenLuckyDrop = null;
        showDialog();
    }

    private void OnDrawLuckyDrop()
    {
        FunctionActivateEvent.OnDrawLuckyDrop = null;
        destroyPanel();
    }

    /// <summary>
    /// Reads the dialog at mDialogIdx and advances the index. This flow reads entries 0 then 1, so
    /// the config needs at least two dialogs or the array index throws.
    /// </summary>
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

    /// <summary>
    /// Resets FormationMgr.HasNewForm, then reports the config id as finished and destroys the
    /// view.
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
