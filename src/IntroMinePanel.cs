/*
 * Guide panel that highlights a hole on screen until the mine-open event fires, then hides it and
 * types out one dialog line from a FunctionActivateCfg. Awake binds the child objects, onInit
 * wires the dialog click, and onShow resets state from an int config id and registers OnOpenMine
 * on the static hook. A dialog click first completes any running typewriter text; a later click
 * reports the function finished and destroys the panel.
 */
using System;
using UnityEngine;

using cfg;

//引导界面
public class IntroMinePanel : View
{
	private GHole m_hole;
	private GameObject m_dialog;
	private GameObject txt_dialog;
	private FunctionActivateCfg mFunctionActivateCfg;
	//打字机效果
	private DisplayText mDisplayText;
	private int mDialogIdx;
	private bool mOpenedMine;
	//重写的方法
	protected override void onInit()
	{
		layer = LAYER_ALERT;

		//设置事件
		UIEventListener.Get(m_dialog).onClick = OnClickDialog;

		mDisplayText = txt_dialog.GetComponent<DisplayText>();
	}
	protected override void onDestroy()
	{
	}

	protected override void onShow(object param = null, Type childView = null)
	{
		// Without a config id nothing is reset or registered, so the panel keeps whatever state it
		// had.
		if (param == null) {
			return;
		}
		//初始化
		mOpenedMine = false;
		mDialogIdx = 0;

		mFunctionActivateCfg = FunctionActivateCfg.Get((int)param);
		// The dialog stays hidden here; it only appears after OnOpenMine runs.
		showHole(46);
		FunctionActivateEvent.OnOpenMine = OnOpenMine;
	}
	protected override void onHide(Type childView = null)
	{
		ReleaseHole();
	}

	private void OnClickDialog(GameObject go)
	{
		if (mDisplayText.IsPlaying) {
			mDisplayText.Finish();
		} else {
			destroyPanel();
		}
	}

	private void OnOpenMine()
	{
		mOpenedMine = true;
		// Clearing the static hook stops later mine-open events from reaching this panel after it
		// is gone.
		FunctionActivateEvent.OnOpenMine = null;

		showDialog();
	}

	private void showDialog()
	{
		// A non-positive id hides the hole.
		showHole(-1);
		SetLabelText(txt_dialog, Utils.GetString(mFunctionActivateCfg.dialogs[mDialogIdx++]));
		m_dialog.SetActive(true);

		mDisplayText.Reset();
	}

	private void showHole(int holeId)
	{
		m_dialog.SetActive(false);
		if (holeId <= 0) {
			m_hole.gameObject.SetActive(false);
		} else {
			m_hole.gameObject.SetActive(true);
			SetHole(m_hole, holeId);
		}
	}

	private void destroyPanel()
	{
		FunctionActivateMgr.Instance.ActivateFunctionFinished(mFunctionActivateCfg.id);
		Destroy();
	}

	protected override void Awake()
	{
		base.Awake();

		m_hole = AddComponentIfNotExist<GHole>(transform.Find("m_hole").gameObject);
		m_dialog = transform.Find("m_dialog").gameObject;
		txt_dialog = transform.Find("m_dialog/txt_dialog").gameObject;

		ViewManager.GetInstance().addView(this);
	}
}
