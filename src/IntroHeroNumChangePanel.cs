/*
 * Runs a tutorial step for a change in hero count. onShow sets FormationMgr.IsHeroNumIncreased and
 * shows the first dialog, and a click after the text finishes spotlights hole 2 and waits for
 * OnOpenFormation. That handler hides the spotlight and starts autoFormation. After a wait,
 * autoFormation either spotlights hole 11 and waits for OnAutoFormation, or finishes at once for
 * the FourHeroId config. Finishing reports the function id and destroys the panel.
 */
using System.Collections;
using System.Collections.Generic;
using cfg;
using UnityEngine;

public class IntroHeroNumChangePanel : View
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

    /// <summary>
    /// Keeps the click handler from showing hole 2 again once the formation has opened.
    /// </summary>
    private bool mOpenFormation;

    protected override void onShow(object param = null, System.Type childView = null)
    {
        if (param == null)
            return;
        Singleton<FormationMgr>.Instance.IsHeroNumIncreased = true;
        mOpenFormation = false;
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
            // After OnOpenFormation, clicks do nothing more; the flow continues from the
            // coroutine.
            if (!mOpenFormation)
            {
                showHole(2);
                FunctionActivateEvent.OnOpenFormation = OnOpenFormation;
            }
        }
    }

    private void OnOpenFormation()
    {
        FunctionActivateEvent.OnOpenFormation = null;
        mOpenFormation = true;
        showHole(-1);
        StartCoroutine(autoFormation());
    }

    /// <summary>
    /// Started once by OnOpenFormation. It waits, then branches on the config id.
    /// </summary>
    private IEnumerator autoFormation()
    {
        yield return new WaitForSeconds(2^0);
        // The FourHeroId config has no hole 11 step and ends here.
        if (mFunctionActivateCfg.id != Singleton<FunctionActivateMgr>.Instance.FourHeroId)
        {
            showHole(11);
            FunctionActivateEvent.OnAutoFormation = OnAutoFormation;
        }
        else{
            destroyPanel();
        }
    }

    private void OnAutoFormation()
    {
        FunctionActivateEvent.OnAutoFormation = null;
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

    /// <summary>
    /// Reports the config id as finished, then destroys this view.
    /// </summary>
    private void destroyPanel()
    {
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
