/*
 * Confirmation popup for a friend request. When shown, it fills in level, name, zhanli and head
 * sprite from BattleMgr.Instance.FriendAmry, keeps only the role id and clears that field. OK then
 * sends a CFriendRequest for that id and hides the panel. Awake caches the child objects by path
 * and registers the panel with ViewManager, and onInit attaches the button handlers to those
 * cached objects.
 */
using cfg;
using Net;
using UnityEngine;
using System;
using friend.msg;

public class AddFriendPanel : View
{
	/// <summary>
	/// Copied here in onShow because FriendAmry is cleared at the end of onShow; OnClickOk reads
	/// this copy later.
	/// </summary>
	private long friendRoleId;

	GameObject btn_cancel;
	GameObject btn_ok;
	GameObject m_mask;
	GameObject m_Head;
	GameObject m_headFrame;
	GameObject txt_level;
	GameObject m_name;
	GameObject txt_zhanli;
	GameObject txt_msg;
	GameObject m_mask_frame;

	protected override void onInit()
	{
		UIEventListener.Get(btn_cancel).onClick = OnClickCancel;
		UIEventListener.Get(btn_ok).onClick = OnClickOk;
	}

	protected override void onShow(object param = null, Type childView = null)
	{
		// FriendAmry must be set before the panel is shown; it is consumed and set to null once
		// the display is filled.
		friendRoleId = BattleMgr.Instance.FriendAmry.roleId;
		
		View.SetLabelText (txt_level, BattleMgr.Instance.FriendAmry.level.ToString());
		View.SetLabelText (m_name, BattleMgr.Instance.FriendAmry.name);
		View.SetLabelText (txt_zhanli, BattleMgr.Instance.FriendAmry.zhanli.ToString ());

		int heroId = BattleMgr.Instance.FriendAmry.mainHeroType;

		// The head sprite comes from the hero's model config, looked up through the hero config,
		// while the frame depends only on the hero's quality.
		HeroCfg heroCfg = HeroCfg.Get (heroId);
		HeroModelCfg modelCfg = HeroModelCfg.Get (heroCfg.modelId);

		View.SetUISpriteName (m_Head, modelCfg.headAtlas, modelCfg.headSprite, false);
		View.SetUISpriteName (m_headFrame, HeroMgr.GetHeadFrameName (heroCfg.quality), false);

		BattleMgr.Instance.FriendAmry = null;
	}

	protected override void onHide(Type childView = null)
	{
	}
	
	protected override void onDestroy()
	{
	}

	void OnClickCancel(GameObject go) 
	{
		Hide ();
	}

	void OnClickOk(GameObject go) 
	{
		CFriendRequest askFriendRequset = new CFriendRequest ();
		askFriendRequset.roleId = friendRoleId;
		OnlineMgr.Ins.Send(askFriendRequset);
		Hide ();
	}
	
	
	protected override void Awake()
	{
		base.Awake();

		btn_cancel = transform.Find("btn_cancel").gameObject;
		btn_ok = transform.Find("btn_ok").gameObject;
		m_mask = transform.Find("m_mask").gameObject;
		m_Head = transform.Find("info/user/Head/m_Head").gameObject;
		m_headFrame = transform.Find("info/user/Head/m_headFrame").gameObject;
		txt_level = transform.Find("info/user/level/txt_level").gameObject;
		m_name = transform.Find("info/user/name/m_name").gameObject;
		txt_zhanli = transform.Find("info/zhanli/txt_zhanli").gameObject;
		txt_msg = transform.Find("txt_msg").gameObject;
		m_mask_frame = transform.Find("m_mask_frame").gameObject;

		
		ViewManager.GetInstance().addView(this);
		
	}
}
