/*
 * Lets a legion manager pick one member from a scrolling list and, after a confirmation box, ask
 * the server to remove that member. onShow loads the members under the current player only when
 * JunTuanMgr reports a manager; otherwise the list stays cleared. memberId holds the selection,
 * and cell clicks toggle it and redraw only the selection markers. The OnKickOffMember event
 * reloads the list when the removed role is the selected one.
 */
using UnityEngine;
using System.Collections.Generic;
using juntuan.msg;
using cfg;

/// <summary>
/// 军团踢人
/// </summary>
public class JunTuanKickMemberPanel : View {

	/// <summary>
	/// Text ids shown through AlertBox.Show or Utils.GetString.
	/// </summary>
	private const int NOT_MANAGER_TIP = 1206;
	private const int EMPTY_MEMBER_TIP = 1212;
	private const int KICK_TIP = 1210;

	private UIScrollPanel2 uiScrollPanel2;
	private List<JunTuanMember> list;
	/// <summary>
	/// roleId of the selected member; 0 means nothing is selected.
	/// </summary>
	private long memberId;

	//按钮
	private GameObject btn_close;
	private GameObject btn_kick;
	private GameObject m_mask;
	private GameObject m_scroll;
	private GKickMember m_cell;

	public JunTuanKickMemberPanel() {
	}
	
	protected override void onInit() {
		layer = LAYER_TOP_DIALOG;
		
		UIEventListener.Get(btn_close).onClick = OnClickClose;
		UIEventListener.Get(btn_kick).onClick = OnClickKick;
		
		uiScrollPanel2 = m_scroll.GetComponent<UIScrollPanel2>();
	}
	
	protected override void onDestroy() {
		
	}
	
	protected override void onShow(object param=null, System.Type childView=null) {
		JunTuanEvent.OnKickOffMember += OnKickOffMember;
		memberId = 0;
		uiScrollPanel2.Clear();
		if (Singleton<JunTuanMgr>.Instance.IsManager()) {
			list = Singleton<JunTuanMgr>.Instance.GetJunTuanMemberUnderMe();
			// FillCell is used for full redraws; UpdateCell is used only when the selection
			// changes.
			uiScrollPanel2.Reset(list.Count, FillCell, null);
		}
	}

	private void UpdateCell(GameObject go, int index) {
		if (index < 0) {
			return;
		}
		JunTuanMember member = list[index];
		GKickMember ui = go.GetComponent<GKickMember>();
		ui.m_selected.SetActive(memberId == member.roleId);
	}

	private void FillCell(GameObject go, int index) {
		if (index < 0) {
			return;
		}
		JunTuanMember member = list[index];
		GKickMember ui = go.GetComponent<GKickMember>();

		int job = member.job;
		// Job values 2, 1 and 0 each show one rank label; any other value shows none.
		ui.txt_fuTuan.SetActive(job == 2);
		ui.txt_jingYing.SetActive(job == 1);
		ui.txt_tuanYuan.SetActive(job == 0);

		HeroCfg heroDefine = HeroCfg.Get(member.mainHeroTypeId);
		HeroModelCfg modelDefine = HeroModelCfg.Get(heroDefine.modelId);
		View.SetUISpriteName(ui.m_headFrame, HeroMgr.GetHeadFrameName(heroDefine.quality), false);
		View.SetUISpriteName(ui.m_headPic, modelDefine.headAtlas, modelDefine.headSprite, false);
		View.SetLabelText(ui.txt_name, member.name);
		View.SetLabelText(ui.txt_level, "Lv " + member.level);
		View.SetLabelText(ui.txt_zhanli, member.zhanli.ToString());
		View.SetLabelText(ui.txt_login, Utils.GetLoginTime(member.lastLoginTime));
		
		// The roleId is attached to the cell so OnClickCell can read it back without indexing the
		// list.
		UIContext.Attach(go, member.roleId);
		UIEventListener.Get(go).onClick = OnClickCell;
		ui.m_selected.SetActive(memberId == member.roleId);
	}

	protected override void onHide(System.Type childView=null) {
		JunTuanEvent.OnKickOffMember -= OnKickOffMember;
	}

	
	/// <summary>
	/// 关闭按钮事件
	/// </summary>
	private void OnClickClose(GameObject go) {
		Hide();
	}

	private void OnClickCell(GameObject go) {
		long id = UIContext.Get<long>(go);
		// Clicking the selected member again clears the selection.
		if (id == memberId) {
			//再点取消选择
			memberId = 0;
		} else {
			memberId = id;
		}
		uiScrollPanel2.UpdateAllCell(UpdateCell);
	}

	private void OnClickKick(GameObject go) {
		if (!Singleton<JunTuanMgr>.Instance.IsManager()) {
			AlertBox.Show(NOT_MANAGER_TIP);
			return;
		}
		
		if (memberId <= 0) {
			AlertBox.Show(EMPTY_MEMBER_TIP);
			return;
		}

		// KickOff runs only if the player confirms the box.
		MessageBox.Show(Utils.GetString(KICK_TIP), KickOff, null, null);
	}

	private void KickOff() {
		//告诉服务器
		CKickOffMember req = new CKickOffMember();
		req.memberId = memberId;
		// The request carries the selected memberId; the list is rebuilt only when the matching
		// event arrives.
		OnlineMgr.Ins.Send(req, typeof(SKickOffMember));
	}

	private void OnKickOffMember(long roleId) {
		// Events for any other role leave the list and the selection unchanged.
		if (memberId == roleId) {
			list = Singleton<JunTuanMgr>.Instance.GetJunTuanMemberUnderMe();
			memberId = 0;
			uiScrollPanel2.Reset(list.Count, FillCell, null);
		}
	}

	protected override void Awake() {
		base.Awake();
		this.btn_close = transform.Find("btn_close").gameObject;
		this.btn_kick = transform.Find("btn_kick").gameObject;
		this.m_mask = transform.Find("m_mask").gameObject;
		this.m_scroll = transform.Find("m_scroll").gameObject;
		this.m_cell = View.AddComponentIfNotExist<GKickMember>(transform.Find("m_scroll/panel/m_cell").gameObject);
		ViewManager.GetInstance().addView(this);
	}
	
}
