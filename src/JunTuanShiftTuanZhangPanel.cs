/*
 * Lets a member whose job is TUANZHANG pick one entry from the list returned by GetFuTuanZhang
 * and, after a confirmation box, send a CShiftTuanZhang request for it. onShow subscribes to
 * OnSShiftTuanZhang and fills the scroll panel, and onHide unsubscribes, so the handler only runs
 * while the panel is shown. The selection is held in memberId, where 0 means none. Clicking a cell
 * toggles it and repaints every cell's highlight. The panel hides itself when the reply event
 * fires.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using juntuan.msg;

public class JunTuanShiftTuanZhangPanel : View {

	private const int NOT_TUANZHANG_TIP = 1213;
	private const int SHIFT_TIP = 1211;
	private const int EMPTY_MEMBER_TIP = 1209;

	/// <summary>
	/// Role id of the selected cell; 0 means nothing is selected, and OnClickShift refuses to go on
	/// in that case.
	/// </summary>
	private long memberId = 0;

	private UIScrollPanel2 uiScrollPanel2;
	/// <summary>
	/// Filled only when the viewer's job is TUANZHANG; FillCell and UpdateCell both index into it.
	/// </summary>
	private List<JunTuanMember> list;
	
	//! autogen begin
	private GameObject btn_close;
	private GameObject m_mask;
	private GameObject btn_shift;
	private GameObject m_scroll;

	//! member variables defined as GameObject & scripts

	private GShiftTuanZhang m_cell;

	//! autogen end
	
	public JunTuanShiftTuanZhangPanel()
	{}

	protected override void onInit() {
		layer = View.LAYER_TOP_DIALOG;
		uiScrollPanel2 = m_scroll.GetComponent<UIScrollPanel2>();

		UIEventListener.Get(btn_close).onClick = OnClickClose;
		UIEventListener.Get(btn_shift).onClick = OnClickShift;
	}

	protected override void onDestroy() {
		
	}

	protected override void onShow (object param, Type childView)
	{
		JunTuanEvent.OnSShiftTuanZhang += OnSShiftTuanZhang;

		// Reset before filling so that a selection from an earlier showing does not carry over.
		memberId = 0;
		uiScrollPanel2.Clear();
		// For any other job the panel stays empty and list keeps whatever it held before.
		if (JunTuanMgr.Instance.Job == (int)JunTuanJob.TUANZHANG) {
			list = JunTuanMgr.Instance.GetFuTuanZhang();
			uiScrollPanel2.Reset(list.Count, FillCell);
		}
	}

	protected override void onHide (Type childView)
	{
		JunTuanEvent.OnSShiftTuanZhang -= OnSShiftTuanZhang;
	}
	
	void OnClickClose(GameObject go) {
		Hide ();
	}

	void OnClickShift(GameObject go) {
		if (JunTuanMgr.Instance.Job != (int)JunTuanJob.TUANZHANG) {
			AlertBox.Show(NOT_TUANZHANG_TIP);
			return;
		}
		if (memberId <= 0) {
			AlertBox.Show(EMPTY_MEMBER_TIP);
			return;
		}

		// ShiftTuanZhang runs only if the box is confirmed, and it reads memberId at that moment,
		// not now.
		MessageBox.Show(Utils.GetString(SHIFT_TIP), ShiftTuanZhang);
	}

	void ShiftTuanZhang() {
		CShiftTuanZhang msg = new CShiftTuanZhang();
		msg.memberId = memberId;
		OnlineMgr.Ins.Send(msg, typeof(SShiftTuanZhang));
	}

	/// <summary>
	/// Only refreshes the selection highlight, leaving the text and sprites that FillCell set.
	/// </summary>
	void UpdateCell(GameObject go, int index) {
		if (index < 0) {
			return;
		}
		var item = list [index];
		var cell = go.GetComponent<GShiftTuanZhang> ();

		cell.m_selected.SetActive (memberId == item.roleId);
	}

	void FillCell(GameObject go, int index) {
		if (index < 0) {
			return;
		}
		var item = list [index];
		var cell = go.GetComponent<GShiftTuanZhang> ();
		var heroCfg = cfg.HeroCfg.Get (item.mainHeroTypeId);
		var modelCfg = cfg.HeroModelCfg.Get (heroCfg.modelId);
		SetUISpriteName (cell.m_headFrame, HeroMgr.GetHeadFrameName (heroCfg.quality), false);
		SetUISpriteName (cell.m_headPic, modelCfg.headAtlas, modelCfg.headSprite, false);
		SetLabelText (cell.txt_name, item.name);
		SetLabelText (cell.txt_level, "Lv " + item.level);
		SetLabelText (cell.txt_zhanli, item.zhanli.ToString());
		SetLabelText (cell.txt_login, Utils.GetLoginTime(item.lastLoginTime));

		// OnClickCell reads this role id back from the cell, so a reused cell reports the item it
		// currently shows.
		UIContext.Attach (go, item.roleId);
		UIEventListener.Get (go).onClick = OnClickCell;
		cell.m_selected.SetActive (memberId == item.roleId);
	}


	void OnClickCell(GameObject go) {
		long roleId = UIContext.Get<long> (go);
		// Clicking the selected cell again clears the selection, e.g. clicking role 42 twice sets
		// memberId to 42 and then back to 0.
		if (roleId == memberId) {
			memberId = 0;
		} 
		else {
			memberId = roleId;
		}
		uiScrollPanel2.UpdateAllCell (UpdateCell);
	}

	void OnSShiftTuanZhang() {
		Hide ();
	}

	protected override void Awake ()
	{
		base.Awake ();

		//! autogen begin
		btn_close = transform.Find ("btn_close").gameObject;
		m_mask = transform.Find ("m_mask").gameObject;
		btn_shift = transform.Find ("btn_shift").gameObject;
		m_scroll = transform.Find ("m_scroll").gameObject;
		m_cell = View.AddComponentIfNotExist<GShiftTuanZhang>(transform.Find ("m_scroll/panel/m_cell").gameObject);
		//! autogen end
		
		ViewManager.GetInstance().addView(this);
	}
	
}
