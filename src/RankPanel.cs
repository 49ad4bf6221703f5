/*
 * Ranking dialog with three tabs for level, zhanli and juntuan. Clicking a tab's off button
 * switches the button and panel visibility, clears that tab's scroll list and sends a request. The
 * matching reply (STopLevel, STopZhanli or STopJunTuan) is stored in a field, and the scroll list
 * is reset with its row count and a fill callback that reads rows by index from the stored
 * message. Reply handlers are subscribed in onShow and removed in onHide, and showing the panel
 * opens the level tab. Player rows share FillRankCell, which highlights the local role's row and
 * makes the hero head open that player's info.
 */
using System;
using rank.msg;
using cfg;
using battlelogic;

public class RankPanel : View {

	private UnityEngine.GameObject btn_close;

	private UnityEngine.GameObject btn_level_on;

	private UnityEngine.GameObject btn_zhanli_on;

	private UnityEngine.GameObject m_mask;

	private UnityEngine.GameObject m_level_panel;

	private UnityEngine.GameObject m_levelBasicInfo;

	private UnityEngine.GameObject txt_level;

	private UnityEngine.GameObject txt_levelRank;

	private UnityEngine.GameObject m_scrollLevel;

	private GRankCell m_cell;

	private UnityEngine.GameObject m_zhanliPanel;

	private UnityEngine.GameObject m_zhanliBasicInfo;

	private UnityEngine.GameObject txt_zhanli;

	private UnityEngine.GameObject txt_zhanliRank;

	private UnityEngine.GameObject m_scrollZhanli;

	private GRankCell m_cell_0;

	private UnityEngine.GameObject btn_level_off;

	private UnityEngine.GameObject btn_zhanli_off;

	private UnityEngine.GameObject btn_juntuanOff;

	private UnityEngine.GameObject btn_juntuanOn;

	private UnityEngine.GameObject m_juntuanPanel;

	private UnityEngine.GameObject m_scrollJunTuan;

	private GJunTuanRank m_cell_1;

	/// <summary>
	/// Last reply received for each tab, kept so the scroll fill callbacks can index rows; each new
	/// reply replaces it.
	/// </summary>
	private STopLevel sTopLevel;

	private STopZhanli sTopZhanli;

	private STopJunTuan sTopJunTuan;

	/// <summary>
	/// Scroll components are fetched once in onInit and reused by every Clear and Reset call.
	/// </summary>
	private UIScrollPanel2 scrollLevel;

	private UIScrollPanel2 scrollZhanli;

	private UIScrollPanel2 scrollJunTuan;

	protected override void onInit() {
		layer = LAYER_DIALOG;
		UIEventListener.Get(btn_close).onClick=OnClickClose;
		UIEventListener.Get(btn_level_off).onClick=OnClickLevelOff;
		UIEventListener.Get(btn_zhanli_off).onClick=OnClickZhanliOff;
		UIEventListener.Get(btn_juntuanOff).onClick=OnClickJunTuanOff;
		scrollLevel=m_scrollLevel.GetComponent<UIScrollPanel2>();
		scrollZhanli=m_scrollZhanli.GetComponent<UIScrollPanel2>();
		scrollJunTuan=m_scrollJunTuan.GetComponent<UIScrollPanel2>();
	}

	protected override void onDestroy() {
	}

	protected override void onShow(object param=null, System.Type childView=null) {
		// Opens the level tab and sends its request; the reply reaches OnSTopLevel through the
		// subscription just below.
		OnClickLevelOff(null);
		STopLevel.handler+=OnSTopLevel;
		STopZhanli.handler+=OnSTopZhanli;
		STopJunTuan.handler+=OnSTopJunTuan;
	}

	protected override void onHide(System.Type childView=null) {
		STopLevel.handler-=OnSTopLevel;
		STopZhanli.handler-=OnSTopZhanli;
		STopJunTuan.handler-=OnSTopJunTuan;
	}

	private void OnClickClose(UnityEngine.GameObject go) {
		Hide();
	}

	private void OnClickLevelOff(UnityEngine.GameObject go) {
		FillLevel();
	}

	private void OnClickZhanliOff(UnityEngine.GameObject go) {
		FillZhanli();
	}

	private void OnClickJunTuanOff(UnityEngine.GameObject go) {
		FillJunTuan();
	}

	private void FillLevelCell(UnityEngine.GameObject cell, int index) {
		// A negative index leaves the cell as it is.
		if (index < 0) {
			return;
		}
		GRankCell gRankCell = cell.GetComponent<GRankCell>();
		// The index stays below topPlayers.Count because the list was reset with that count in
		// OnSTopLevel.
		RoleBasicInfo roleBasicInfo=sTopLevel.topPlayers[index];
		FillRankCell(gRankCell, roleBasicInfo, index, true);
	}

	private void FillZhanliCell(UnityEngine.GameObject cell, int index) {
		if (index < 0) {
			return;
		}
		GRankCell gRankCell = cell.GetComponent<GRankCell>();
		RoleBasicInfo roleBasicInfo=sTopZhanli.topPlayers[index];
		FillRankCell(gRankCell, roleBasicInfo, index, false);
	}

	private void FillRankCell(GRankCell gRankCell, RoleBasicInfo roleBasicInfo, int index, bool isLevel) {
		SetLabelText(gRankCell.txt_level, roleBasicInfo.level.ToString());
		SetLabelText(gRankCell.txt_name, roleBasicInfo.name);
		// Shown rank is position plus one, so index 0 shows "1". Both labels are filled, but only
		// one is shown further down.
		SetLabelText(gRankCell.txt_rank, (index+1).ToString());
		SetLabelText(gRankCell.txt_top_rank, (index+1).ToString());
		SetLabelText(gRankCell.txt_zhanli, roleBasicInfo.zhanli.ToString());
		// The row whose roleId matches the local role gets the "my" background; every other row
		// gets the other background.
		bool activeSelf=(roleBasicInfo.roleId == Singleton<RoleMgr>.Instance.RoleId);
		gRankCell.m_myBg.SetActive(activeSelf);
		gRankCell.m_otherBg.SetActive(!activeSelf);
		VipCfg vipCfg = VipCfg.Get(roleBasicInfo.vip);
		SetUISpriteName(gRankCell.m_vipPic, vipCfg.iconAtlas, vipCfg.iconSprite, false);
		// A HeroInfo is built from the main hero type id to reach its config's model id and
		// quality.
		HeroInfo heroInfo = new HeroInfo(roleBasicInfo.mainHeroTypeId);
		HeroModelCfg heroModelCfg = HeroModelCfg.Get(heroInfo.Cfg.modelId);
		SetUISpriteName(gRankCell.m_heroPic, heroModelCfg.headAtlas, heroModelCfg.headSprite, false);
		SetUISpriteName(gRankCell.m_heroFrame, HeroMgr.GetHeadFrameName(heroInfo.Cfg.quality), false);
		// The roleId is attached to the head object so OnClickHead can read it back. Assigning
		// onClick with = keeps one handler per head however often the cell is filled.
		UIContext.Attach(gRankCell.m_heroPic, roleBasicInfo.roleId);
		UIEventListener.Get(gRankCell.m_heroPic).onClick=OnClickHead;
		// Positions 0 to 2 use the top-rank label; index 3 shows "4" in the plain label.
		bool flag = index < 3;
		gRankCell.txt_top_rank.SetActive(flag);
		gRankCell.txt_rank.SetActive(!flag);
	}

	private void OnClickHead(UnityEngine.GameObject go) {
		long roleId=UIContext.Get<long>(go);
		// Opens the clicked player's info as a modal view.
		ViewManager.Ins.ShowModalView<FriendInfoPanel>(-1, roleId);
	}

	/// <summary>
	/// FillZhanli, FillJunTuan and FillLevel each set all nine tab objects, each showing only its
	/// own on button and panel; adding a tab means updating all three.
	/// </summary>
	private void FillZhanli() {
		btn_level_on.SetActive(false);
		btn_level_off.SetActive(true);
		btn_zhanli_on.SetActive(true);
		btn_zhanli_off.SetActive(false);
		btn_juntuanOff.SetActive(true);
		btn_juntuanOn.SetActive(false);
		m_level_panel.SetActive(false);
		m_zhanliPanel.SetActive(true);
		m_juntuanPanel.SetActive(false);
		// Clearing before the request leaves the list empty, rather than stale, while the reply is
		// pending.
		scrollZhanli.Clear();
		CTopZhanli cTopZhanli = new CTopZhanli();
		OnlineMgr.Ins.Send(cTopZhanli, typeof(STopZhanli));
	}

	private void FillJunTuanCell(UnityEngine.GameObject go, int index) {
		if (index < 0) {
			return;
		}
		JunTuanInfo junTuanInfo=sTopJunTuan.topJunTuans[index];
		GJunTuanRank gJunTuanRank = go.GetComponent<GJunTuanRank>();
		SetLabelText(gJunTuanRank.txt_name, junTuanInfo.name);
		// The juntuan rank comes from the server field; the top-three test still uses the position
		// in the sorted list.
		SetLabelText(gJunTuanRank.txt_rank, junTuanInfo.rank.ToString());
		SetLabelText(gJunTuanRank.txt_top_rank, junTuanInfo.rank.ToString());
		SetLabelText(gJunTuanRank.txt_zhanli, junTuanInfo.zhanli.ToString());
		bool flag = index < 3;
		gJunTuanRank.txt_top_rank.SetActive(flag);
		gJunTuanRank.txt_rank.SetActive(!flag);
		return;
	}

	private void FillJunTuan() {
		btn_level_on.SetActive(false);
		btn_level_off.SetActive(true);
		btn_zhanli_on.SetActive(false);
		btn_zhanli_off.SetActive(true);
		btn_juntuanOff.SetActive(false);
		btn_juntuanOn.SetActive(true);
		m_level_panel.SetActive(false);
		m_zhanliPanel.SetActive(false);
		m_juntuanPanel.SetActive(true);
		scrollJunTuan.Clear();
		CTopJunTuan cTopJunTuan = new CTopJunTuan();
		OnlineMgr.Ins.Send(cTopJunTuan, typeof(STopJunTuan));
	}

	private void FillLevel() {
		btn_level_on.SetActive(true);
		btn_level_off.SetActive(false);
		btn_zhanli_on.SetActive(false);
		btn_zhanli_off.SetActive(true);
		btn_juntuanOff.SetActive(true);
		btn_juntuanOn.SetActive(false);
		m_level_panel.SetActive(true);
		m_zhanliPanel.SetActive(false);
		m_juntuanPanel.SetActive(false);
		scrollLevel.Clear();
		CTopLevel cTopLevel = new CTopLevel();
		OnlineMgr.Ins.Send(cTopLevel, typeof(STopLevel));
	}

	private void OnSTopLevel(STopLevel msg) {
		sTopLevel=msg;
		// Clear followed by Reset rebuilds the list with the new count and fill callback.
		scrollLevel.Clear();
		scrollLevel.Reset(sTopLevel.topPlayers.Count, FillLevelCell , null);
		string noRank = Consts.NO_RANK;
		// A rank of 0 or less shows Consts.NO_RANK. Example: rank 12 shows "12" and rank 0 shows
		// NO_RANK.
		if (sTopLevel.rank > 0) {
			noRank = sTopLevel.rank.ToString();
		}
		// The level shown comes from the local RoleMgr, not from the reply.
		SetLabelText(txt_level, Singleton<RoleMgr>.Instance.Level.ToString());
		SetLabelText(txt_levelRank, noRank);
	}

	private void OnSTopJunTuan(STopJunTuan msg) {
		sTopJunTuan=msg;
		// Sorts the reply's list in place by ascending rank before the list is built, so
		// FillJunTuanCell's index order follows rank. Example: ranks 3, 1, 2 become 1, 2, 3.
		sTopJunTuan.topJunTuans.Sort(CompareJunTuanInfo);
		scrollJunTuan.Clear();
		scrollJunTuan.Reset(sTopJunTuan.topJunTuans.Count, FillJunTuanCell , null);
	}

	private void OnSTopZhanli(STopZhanli msg) {
		sTopZhanli=msg;
		scrollZhanli.Clear();
		scrollZhanli.Reset(sTopZhanli.topPlayers.Count, FillZhanliCell , null);
		string noRank = Consts.NO_RANK;
		if (sTopZhanli.rank > 0) {
			noRank = sTopZhanli.rank.ToString();
		}
		// The zhanli tab header shows the reply's maxZhanli together with the player's rank.
		SetLabelText(txt_zhanli, sTopZhanli.maxZhanli.ToString());
		SetLabelText(txt_zhanliRank, noRank);
	}

	private static int CompareJunTuanInfo(JunTuanInfo junTuanInfo1, JunTuanInfo junTuanInfo2) {
		// The rank difference is cast to int; a negative result puts the first entry earlier.
		// Example: ranks 2 and 5 give -3.
		return (int)(junTuanInfo1.rank - junTuanInfo2.rank);
	}

	protected override void Awake() {
		base.Awake();
		btn_close = base.transform.Find("btn_close").gameObject;
		btn_level_on = base.transform.Find("btn_level_on").gameObject;
		btn_zhanli_on = base.transform.Find("btn_zhanli_on").gameObject;
		m_mask = base.transform.Find("m_mask").gameObject;
		m_level_panel = base.transform.Find("m_level_panel").gameObject;
		m_levelBasicInfo = base.transform.Find("m_level_panel/m_levelBasicInfo").gameObject;
		txt_level = base.transform.Find("m_level_panel/m_levelBasicInfo/txt_level").gameObject;
		txt_levelRank = base.transform.Find("m_level_panel/m_levelBasicInfo/txt_levelRank").gameObject;
		m_scrollLevel = base.transform.Find("m_level_panel/m_scrollLevel").gameObject;
		// Ensures the template cells carry the GRankCell and GJunTuanRank components that the fill
		// callbacks read with GetComponent.
		m_cell = View.AddComponentIfNotExist<GRankCell>(base.transform.Find("m_level_panel/m_scrollLevel/panel/m_cell").gameObject);
		m_zhanliPanel = base.transform.Find("m_zhanliPanel").gameObject;
		m_zhanliBasicInfo = base.transform.Find("m_zhanliPanel/m_zhanliBasicInfo").gameObject;
		txt_zhanli = base.transform.Find("m_zhanliPanel/m_zhanliBasicInfo/txt_zhanli").gameObject;
		txt_zhanliRank = base.transform.Find("m_zhanliPanel/m_zhanliBasicInfo/txt_zhanliRank").gameObject;
		m_scrollZhanli = base.transform.Find("m_zhanliPanel/m_scrollZhanli").gameObject;
		m_cell_0 = View.AddComponentIfNotExist<GRankCell>(base.transform.Find("m_zhanliPanel/m_scrollZhanli/panel/m_cell").gameObject);
		btn_level_off = base.transform.Find("btn_level_off").gameObject;
		btn_zhanli_off = base.transform.Find("btn_zhanli_off").gameObject;
		btn_juntuanOff = base.transform.Find("btn_juntuanOff").gameObject;
		btn_juntuanOn = base.transform.Find("btn_juntuanOn").gameObject;
		m_juntuanPanel = base.transform.Find("m_juntuanPanel").gameObject;
		m_scrollJunTuan = base.transform.Find("m_juntuanPanel/m_scrollJunTuan").gameObject;
		m_cell_1 = View.AddComponentIfNotExist<GJunTuanRank>(base.transform.Find("m_juntuanPanel/m_scrollJunTuan/panel/m_cell").gameObject);
		ViewManager.GetInstance().addView(this);
	}

}
