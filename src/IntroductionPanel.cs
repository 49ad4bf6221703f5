/*
 * Shows guide dialogs and a highlight hole for an IntroFlowController, which drives the flow. The
 * controller arrives as the onShow parameter and is handed this panel. It then calls ShowDialog,
 * SetHole, HideHole and the text checks, and each click on the dialog's collider is passed back
 * through OnViewClicked. Hiding clears the text and releases the hole.
 */
using UnityEngine;
using packages.msg;
using System;

//引导界面
public class IntroductionPanel : View
{
	private readonly Vector3 size = new Vector3(10000, 10000, 0);
	private readonly Vector3 center = new Vector3(0, 0, -50);

	private IntroFlowController controller;

	private BoxCollider bc;
	private DisplayText displayText;
	private GHole gHole;

	private GameObject m_dialog;
	private GameObject txt_dialog;
	private GHole m_hole;

	protected override void onInit()
	{
		layer = LAYER_ALERT;
		
		SetLabelText(txt_dialog, string.Empty);
        displayText = txt_dialog.GetComponent<DisplayText>();
        gHole = m_hole.GetComponent<GHole>();
	}
	
	protected override void onDestroy()
	{
	}
	
	protected override void onPrepare(object param = null)
	{
	}

    protected override void onShow(object param = null, Type childView = null)
    {
        // A null param keeps whichever controller was set on an earlier show.
        if (param != null)
        {
            controller = param as IntroFlowController;
            controller.OnShowView(this);
        }
    }
	
	protected override void onHide(Type childView= null)
	{
		SetLabelText(txt_dialog, string.Empty);
		ReleaseHole();
	}

	/// <summary>
	/// Adds the large collider on first use only. onClick is assigned rather than added to, so
	/// repeated calls leave one handler.
	/// </summary>
	public void EnableBoxCollidar()
	{
        bc = m_dialog.GetComponent<BoxCollider>();
        if (bc == null)
        {
            bc = m_dialog.AddComponent<BoxCollider>();
            bc.size = size;
            bc.center = center;
        }
        bc.enabled = true;
        UIEventListener.Get(m_dialog).onClick = OnClickPanel;

	}

    /// <summary>
    /// Does nothing if EnableBoxCollidar has never run.
    /// </summary>
    public void DisableBoxCollidar()
    {
        if (bc != null)
        {
            bc.enabled = false;
        }
    }

	public void HideDialog()
	{
		m_dialog.SetActive (false);
	}

    public bool IsDisplayText()
    {
        return displayText.IsPlaying;
    }

    public void FinishDisplayText()
    {
        displayText.Finish() ;
    }

	/// <summary>
	/// Each new dialog re-enables clicks, so a collider turned off by DisableBoxCollidar comes back
	/// here.
	/// </summary>
	public void ShowDialog(string text)
	{
		m_dialog.SetActive (true);
		SetLabelText(txt_dialog, text);
        displayText.Reset();
        EnableBoxCollidar();
	}

	public void SetHole(int holeId)
	{
        gHole.m_arrow.SetActive(true);
        gHole.m_hole_mask.SetActive(true);
        SetHole(gHole, holeId);
    }

   public void HideHole() 
   {
      gHole.m_arrow.SetActive(false);
      gHole.m_hole_mask.SetActive(false);
   }

   private void OnClickPanel(GameObject go)
   {
       if (controller != null)
       {
           controller.OnViewClicked();
       }
   }

    protected override void Awake() 
	{
		base.Awake();
		this.m_dialog = base.transform.Find ("m_dialog").gameObject;
		this.txt_dialog = base.transform.Find ("m_dialog/txt_dialog").gameObject;
		// Makes sure m_hole carries a GHole component before onInit reads it.
		this.m_hole = View.AddComponentIfNotExist<GHole> (base.transform.Find ("m_hole").gameObject);
		ViewManager.GetInstance().addView(this);
	}
}
