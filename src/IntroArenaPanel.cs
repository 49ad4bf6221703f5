/*
 * Runs a tutorial step for an arena-type function. It first shows a dialog line, and a click after
 * the text finishes spotlights hole 4 and waits for FunctionActivateEvent.OnOpenArena. That event
 * moves the spotlight to hole 12 or 13, depending on the config type, and waits for OnOpenTianti
 * or OnOpenBiwu, which show the next dialog line. The click after that reports the function
 * finished and destroys the panel. Each handler clears its own static event slot when it fires.
 */
using cfg;
using UnityEngine;

public class IntroArenaPanel : View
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
    /// <summary>
    /// Index of the next config dialog. Each showDialog reads and advances it, so this flow reads
    /// entries 0 and 1.
    /// </summary>
    private int mDialogIdx;

    private bool mOpenedArena;
    private bool mEnteredTianti;
    private bool mEnteredBiwu;

    protected override void onShow(object param = null, System.Type childView = null)
    {
        // With no config id, nothing is reset or shown.
        if (param == null)
            return;
        mOpenedArena = false;
        mEnteredTianti = false;
        mEnteredBiwu = false;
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
        // A click while the text is still typing only completes the text.
        if (mDisplayText.IsPlaying)
        {
            mDisplayText.Finish();
        }
        else
        {
            // Until OnOpenArena fires, each click after the text finishes shows hole 4 again and
            // binds the handler.
            if (!mOpenedArena)
            {
                showHole(4);
                FunctionActivateEvent.OnOpenArena = OnOpenArena;
            }
            if (mEnteredTianti)
            {
                destroyPanel();
            }
            if (mEnteredBiwu)
            {
                destroyPanel();
            }
        }
    }

    /// <summary>
    /// Always hides the dialog. A holeId of zero or below also hides the spotlight, which
    /// showDialog relies on by passing -1.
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

    private void OnOpenArena()
    {
        mOpenedArena = true;
        FunctionActivateEvent.OnOpenArena = null;
        // Config type 6 leads to hole 12 and the Tianti event, and type 7 leads to hole 13 and the
        // Biwu event.
        if (mFunctionActivateCfg.type == 6)
        {
            FunctionActivateEvent.OnOpenTianti = OnOpenTianti;
            showHole(12);
        }
        else if (mFunctionActivateCfg.type == 7)
        {
            FunctionActivateEvent.OnOpenBiwu = OnOpenBiwu;
            showHole(13);
        }
    }

    private void OnOpenTianti()
    {
        mEnteredTianti = true;
        FunctionActivateEvent.OnOpenTianti = null;
        showDialog();
    }

    private void OnOpenBiwu()
    {
        mEnteredBiwu = true;
        FunctionActivateEvent.OnOpenBiwu = null;
        showDialog();
    }

    private void showDialog()
    {
        showHole(-1);
        View.SetLabelText(txt_dialog, Utils.GetString(mFunctionActivateCfg.dialogs[mDialogIdx++]));
        m_dialog.SetActive(true);
        mDisplayText.Reset();
    }

    private void destroyPanel()
    {
        // Reports the config id as finished before the view is destroyed.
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
