/*
 * Shows the mail list as one scroll cell per mail from MailMgr, with expand, read, claim and
 * delete actions. Button clicks send requests to the server; visible changes happen only when
 * MailMgr raises MailEvent callbacks after the replies, which onShow subscribes to and onHide
 * removes. Each cell's buttons carry the mail id through UIContext, and two dictionaries map ids
 * back to cells for those callbacks. A one-second repeating timer refreshes every cell's countdown
 * label while the panel is shown.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using packages.msg;
using mail.msg;
using hero.msg;
using equipment.msg;
using cfg;
using battlelogic;

public class MailPanel : View
{
	/// <summary>
	/// Text ids resolved through Utils.GetString and AlertBox.Show.
	/// </summary>
	const int DELETE_MAIL_TIP_ID = 808;
	const int NO_MAIL_TO_REWARD = 857;
	const int NO_MAIL_TO_DELETE = 858;

	GameObject btn_deleteAll;

	GameObject btn_getAll;

	GameObject btn_back;

	GameObject txt_mailNum;

	GameObject m_mail_list;

	GameObject scp_mail;
    GMailInfo m_cell;

	UIScrollPanel uiScrollPanel;

    /// <summary>
    /// Mail id to cell GameObject, used to find the cell to slide out when a delete reply arrives.
    /// </summary>
    Dictionary<int, GameObject> mDicToCell = new Dictionary<int, GameObject>();
	/// <summary>
	/// Holds the id between OnClickDelete and the confirm callback RemoveMail(), which sends it.
	/// </summary>
	int deleteMailId;
	GameObject selectedCell;
	/// <summary>
	/// Zero means no repeating timer is active; onHide cancels only a non-zero id.
	/// </summary>
	int mTimerId = 0;
	protected override void onInit()
	{

		UIEventListener.Get(btn_back).onClick = OnClickBack;
		UIEventListener.Get(btn_deleteAll).onClick = OnClickDeleteAll;
		UIEventListener.Get(btn_getAll).onClick = OnClickGetAll;

		uiScrollPanel = scp_mail.GetComponent<UIScrollPanel>();
		uiScrollPanel.Clear();
	}

	protected override void onDestroy()
	{
	}

	/// <summary>
	/// Unix epoch, the base TimeStr adds server seconds to.
	/// </summary>
	static readonly DateTime date_1970= new DateTime(1970,1,1);

	readonly int SECONDS_OF_DAY = 24 * 60 * 60;
	readonly int SECONDS_OF_HOUR = 60 * 60;
	readonly int SECONDS_OF_MINUTE = 60;

	/// <summary>
	/// Mail id to GMailInfo component, used to switch icons and buttons when read or reward replies
	/// arrive.
	/// </summary>
	readonly Dictionary<int, GMailInfo> mDicCell = new Dictionary<int, GMailInfo>();

	protected override void onShow(object param = null, Type childView = null)
	{
		Singleton<AudioMgr>.Instance.PlayUIAppear();
		m_mail_list.SetActive(true);
		MailEvent.onDeleteMail += OnDeleteMail;
		MailEvent.onGetMailReward += OnGetMailReward;
		MailEvent.onRefreshMail += OnRefreshMail;
		MailEvent.onDeleteAllMail += OnDeleteAllMail;
		MailEvent.onGetAllMailReward += OnGetAllMailRewad;
		FillMailList();

		View.SetLabelText(txt_mailNum, Singleton<MailMgr>.Instance.GetAllMails().Count.ToString());

		// The returned id is kept so onHide can cancel the repeating UpdateTime call.
		mTimerId = TimeUtil.RepeatCall(0, 1, UpdateTime, null);
	}

	/// <summary>
	/// Reads the mail id attached to each cell's get-item button and relabels the cell with
	/// MailMgr's current remaining time.
	/// </summary>
	void UpdateTime(object[] args)
	{
		foreach(GameObject cellObj in uiScrollPanel.ListCell)
		{
			GMailInfo cell = cellObj.GetComponent<GMailInfo>();
			int id = UIContext.Get<int>(cell.btn_get_item);
			int time = Singleton<MailMgr>.Instance.GetMailTimeLeft(id);
			View.SetLabelText(cell.txt_time, this.GetTime(time));
		}
	}

	/// <summary>
	/// Unsubscribing here keeps MailMgr callbacks from reaching the panel while it is hidden; both
	/// maps are cleared because FillMailList rebuilds them on the next show.
	/// </summary>
	protected override void onHide(Type childView = null)
	{
		MailEvent.onDeleteMail -= OnDeleteMail;
		MailEvent.onGetMailReward -= OnGetMailReward;
        MailEvent.onRefreshMail -= OnRefreshMail;
		MailEvent.onDeleteAllMail -= OnDeleteAllMail;
		MailEvent.onGetAllMailReward -= OnGetAllMailRewad;
		mDicCell.Clear();
		mDicToCell.Clear();
		if (mTimerId != 0)
		{
			TimeUtil.CancelCall(mTimerId);
			mTimerId = 0;
		}
	}

	void OnClickBack(GameObject _go)
	{
		PlayClick();
		Hide();
	}

	void OnRefreshMail()
	{
		FillMailList();
		View.SetLabelText(txt_mailNum, Singleton<MailMgr>.Instance.GetAllMails().Count.ToString());
	}

	/// <summary>
	/// Heights for a collapsed cell and for the one expanded cell; OnClickCaption applies them when
	/// a cell opens.
	/// </summary>
	Vector2 normalCellSize = new Vector2(0, 85);

	Vector2 expandedCellSize = new Vector2(0, 366);

	/// <summary>
	/// Clears the cells and both maps first, since Dictionary.Add throws ArgumentException on a
	/// repeated mail id. Cells follow the sorted order from GetAllMails and start collapsed.
	/// </summary>
	void FillMailList ()
	{
        mDicToCell.Clear();
        uiScrollPanel.Clear();
		mDicCell.Clear();

		uiScrollPanel.fixedCellSize = true;
		List<MailInfo> allMails = Singleton<MailMgr>.Instance.GetAllMails();
		foreach (MailInfo mailInfo in allMails)
		{
			GameObject go = uiScrollPanel.MakeCell();
			uiScrollPanel.AddCell(go);
			GMailInfo cell = go.GetComponent<GMailInfo> ();
			if(cell == null)
			{
				Debug.LogError("GMailInfo is null");
				continue;
			}
			View.SetLabelText(cell.txt_subject, mailInfo.subject);
			View.SetLabelText(cell.txt_name, mailInfo.from);

            mDicToCell.Add(mailInfo.id, go);

			int time = Singleton<MailMgr>.Instance.GetMailTimeLeft(mailInfo.id);
			View.SetLabelText(cell.txt_time, GetTime(time));
		    View.SetLabelText (cell.txt_receive_time, TimeStr (mailInfo.generateTime));

			UIContext.Attach(cell.m_caption, mailInfo);
			UIEventListener.Get(cell.m_caption).onClick = OnClickCaption;

			UIContext.Attach(cell.btn_get_item, mailInfo.id);
			UIEventListener.Get(cell.btn_get_item).onClick = OnClickGetReward;

			UIContext.Attach(cell.btn_delete, mailInfo.id);
			UIEventListener.Get(cell.btn_delete).onClick = OnClickDelete;

			// A mail counts as new unless it is plain and read, or carries a reward that was
			// already claimed.
			bool isNew = true;
			if( (!mailInfo.canAccept && mailInfo.read) ||
				(mailInfo.canAccept && mailInfo.rewarded))
			{
				isNew = false;
			}

			cell.m_rewardInfo.SetActive(mailInfo.canAccept);
			cell.m_icon_new.SetActive(isNew);
			cell.m_icon_old.SetActive(! isNew);

			mDicCell.Add(mailInfo.id, cell);
			cell.m_content.SetActive(false);
		}

		uiScrollPanel.ReRange();
	}

	/// <summary>
	/// Finds the cell that owns the clicked caption, then toggles its content. A plain unread mail
	/// sends CReadMail and is marked read locally at once, without waiting for a reply. Opening a
	/// reward mail fills its reward slots; then every cell is resized and the list scrolls to the
	/// selected one.
	/// </summary>
	private void OnClickCaption(GameObject go)
	{
		foreach(GameObject cellObj in uiScrollPanel.ListCell)
		{
			GMailInfo mailCell = cellObj.GetComponent<GMailInfo>();
			if(mailCell.m_caption == go)
			{
				selectedCell = cellObj;
				break;
			}
		}

		PlayClick();
		MailInfo mailInfo = UIContext.Get<MailInfo>(go);
		GMailInfo cell = selectedCell.GetComponent<GMailInfo> ();
		View.SetLabelText(cell.txt_content, mailInfo.content);

		if(!mailInfo.canAccept && ! mailInfo.read)
		{
			CReadMail sMailInfo = new CReadMail();
			sMailInfo.id = mailInfo.id;
			OnlineMgr.Ins.Send(sMailInfo, null);

			Singleton<MailMgr>.Instance.SetMailReaded(mailInfo.id);
			SetMailRead(mailInfo.id);
		}

		// Captured before the toggle, so true means this click opens the content.
		bool shouldShow = cell.m_content.activeSelf == false;
		
		cell.m_content.SetActive(!cell.m_content.activeSelf);

		if(shouldShow)
		{
			if(mailInfo.canAccept)
			{
				cell.m_rewardInfo.SetActive(true);
				cell.txt_received.SetActive(mailInfo.rewarded);
				cell.btn_get_item.SetActive(! mailInfo.rewarded);
				cell.btn_delete.SetActive(mailInfo.rewarded);
				// Copies the four drop tables into a new DropDetail for ItemMgr to describe.
				DropDetail detail = new DropDetail();
				foreach(KeyValuePair<int,int> kvp in mailInfo.dropDetail.dropHeroes)
				{
					detail.dropHeroes.Add(kvp.Key, kvp.Value);
				}
				foreach(KeyValuePair<int,int> kvp in mailInfo.dropDetail.dropItems)
				{
					detail.dropItems.Add(kvp.Key, kvp.Value);
				}
				foreach(KeyValuePair<int,int> kvp in mailInfo.dropDetail.dropProps)
				{
					detail.dropProps.Add(kvp.Key, kvp.Value);
				}
				foreach(KeyValuePair<int,int> kvp in mailInfo.dropDetail.dropEquips)
				{
					detail.dropEquips.Add(kvp.Key, kvp.Value);
				}
				List<ItemMgr.ItemDescInfo> rewardList = Singleton<ItemMgr>.Instance.GetDropDetailInfo(detail);
				int index = 0;
				// Fills at most as many slots as both lists allow: with 3 rewards and 5 slots,
				// slots 0 to 2 are shown and the loop below hides 3 and 4.
				for(; index < cell.m_items.Length && index < rewardList.Count; index ++)
				{
					cell.m_items[index].SetActive(true);
					GMailReward grid = cell.m_items[index].GetComponent<GMailReward>();
					ItemMgr.ItemDescInfo info = rewardList[index];

					if(info.type != (int)Const.PackageType.HERO)
					{
						View.SetUISpriteName(grid.m_reward_icon, info.icon, false);
						if(info.type == (int)Const.PackageType.ITEM)
						{
							ItemsCfg item = ItemsCfg.Get((int)info.extra);
							grid.m_frag_mask.SetActive(item.type == (int)Const.ItemType.CHARACTER_FRAG || item.type == (int)Const.ItemType.EQUIP_FRAG);
							View.SetUISpriteName(grid.m_frag_mask, ItemMgr.GetFragAtlasSprite(item.type), false);
						}
						else
						{
							grid.m_frag_mask.SetActive(false);
							if(info.type == (int)Const.PackageType.EQUIP)
							{
								EquipmentCfg equip = EquipmentCfg.Get((int)info.extra);
								View.SetUISpriteName(grid.m_reward_frame, EquipmentMgr.GetEquipFrameAtlasSprite(equip.quality), false);
							}
						}
					}
					else
					{
						HeroCfg hero = HeroCfg.Get((int)info.extra);
                        HeroModelCfg model = HeroModelCfg.Get(hero.modelId);
						View.SetUISpriteName(grid.m_reward_icon, model.headAtlas, model.headSprite, false);
						View.SetUISpriteName(grid.m_reward_frame, HeroMgr.GetHeadFrameName(hero.quality), false);
					}
					View.SetLabelText(grid.txt_reward_amount, info.num.ToString());
					UIContext.Attach(grid.gameObject, info);
					UIEventListener.Get(grid.gameObject).onClick = OnClickRewardGrid;

					if(info.type == (int)Const.PackageType.ITEM)
					{
						int type = (int)info.extra;
						ItemsCfg item = ItemsCfg.Get(type);
						grid.m_frag_mask.SetActive(item.type == (int)Const.ItemType.CHARACTER_FRAG || item.type == (int)Const.ItemType.EQUIP_FRAG);
						View.SetUISpriteName(grid.m_frag_mask, ItemMgr.GetFragAtlasSprite(item.type), false);
					}
					else
					{
						grid.m_frag_mask.SetActive(false);					
					}
				}
				
				for(int i = index; i < cell.m_items.Length; i ++)
				{
					cell.m_items[i].SetActive(false);
				}
			}
			else
			{
				cell.m_rewardInfo.SetActive(false);
			}
		}

		// An open cell gets expanded height and all others normal height; closing returns the
		// panel to fixed cell sizes.
		if(shouldShow)
		{
			uiScrollPanel.fixedCellSize = false;
			foreach(GameObject ui in uiScrollPanel.ListCell)
			{
				if(ui.Equals(selectedCell))
				{
					uiScrollPanel.SetCellSize(ui, expandedCellSize);
				}
				else
				{
					uiScrollPanel.SetCellSize(ui, normalCellSize);
				}
			}
		}
		else
		{
			uiScrollPanel.fixedCellSize = true;
		}

		// Adds colliders, moves each collider center to z = -1, collapses every cell but the
		// selected one and records its index; if it is not found the index stays 0.
		int i2 = 0;
		int selectedIndex = 0;
		foreach(GameObject cellGo in uiScrollPanel.ListCell)
		{
            NGUITools.AddWidgetCollider(cellGo);
            var box = cellGo.GetComponent<BoxCollider>();
            box.center = new Vector3(box.center.x, box.center.y, -1);
			if(cellGo.Equals(selectedCell))
			{
				selectedIndex = i2;
			}
			else
			{
				cellGo.GetComponent<GMailInfo>().m_content.SetActive(false);
			}
			i2++;
		}
		
		uiScrollPanel.ReRange();
		uiScrollPanel.MoveTo(selectedIndex);
	}

	/// <summary>
	/// Opens the detail view matching the reward's type; other types do nothing.
	/// </summary>
	private void OnClickRewardGrid(GameObject go)
	{
		ItemMgr.ItemDescInfo info = UIContext.Get<ItemMgr.ItemDescInfo>(go);
		switch(info.type)
		{
		case (int)Const.PackageType.ITEM:
			ViewManager.GetInstance().ShowModalView<ItemDescPanel>(-1, (int)info.extra);
			break;
		case (int)Const.PackageType.HERO:
			ViewManager.GetInstance().ShowModalView<HeroInfoPanel>(-1, new HeroInfo((int)info.extra));
			break;
		case (int)Const.PackageType.EQUIP:
			EquipContext context = new EquipContext();
			context.equipTypeId = (int)info.extra;
			ViewManager.GetInstance().ShowModalView<EquipmentInfoPanel>(-1, context);
			break;
		}
	}

	/// <summary>
	/// Only sends the request; the cell changes in OnGetMailReward once SGetMailReward arrives.
	/// </summary>
	void OnClickGetReward(GameObject go)
	{
		PlayClick();
		int mailId = UIContext.Get<int>(go);
		CGetMailReward sGetMailReward = new CGetMailReward();
		sGetMailReward.id = mailId;
		OnlineMgr.Ins.Send(sGetMailReward, typeof(SGetMailReward));
	}

	/// <summary>
	/// Asks for confirmation; the id is stored because the callback takes no arguments.
	/// </summary>
	void OnClickDelete(GameObject go)
	{
		PlayClick();
		deleteMailId = UIContext.Get<int>(go);

		MessageBox.Show(Utils.GetString(DELETE_MAIL_TIP_ID), RemoveMail, null);
	}

	/// <summary>
	/// Stops running coroutines, including unfinished slide-outs and showReward, before starting
	/// one slide per deleted id still mapped to a cell.
	/// </summary>
	void OnDeleteAllMail(List<int> list)
	{
		base.StopAllCoroutines();
		foreach(int idToRemove in list)
		{
			GameObject cell = null;
			if(mDicToCell.TryGetValue(idToRemove, out cell))
			{
				base.StartCoroutine(RemoveMail(cell));
			}
		}
		View.SetLabelText(txt_mailNum, Singleton<MailMgr>.Instance.GetAllMails().Count.ToString());

	}
	void OnDeleteMail(int mailId)
	{
		GameObject cell = null;
		if(mDicToCell.TryGetValue(mailId, out cell))
		{
			base.StopAllCoroutines();
			base.StartCoroutine(RemoveMail(cell));
		}
		View.SetLabelText(txt_mailNum, Singleton<MailMgr>.Instance.GetAllMails().Count.ToString());
	}

	void RemoveMail()
	{
		CDeleteMail sDeleteMail = new CDeleteMail();
		sDeleteMail.id = deleteMailId;
		OnlineMgr.Ins.Send(sDeleteMail, null);
	}



	/// <summary>
	/// Slides the cell right at 10 units per second for about 0.5 seconds (about 5 units), then
	/// removes it and re-lays out the list.
	/// </summary>
	IEnumerator RemoveMail (GameObject cell)
	{
		float fTime = 0;
		while(fTime < 0.5f)
		{
			cell.transform.position += Time.deltaTime * new Vector3(10, 0, 0);
			fTime += Time.deltaTime;
			yield return true;
		}
        uiScrollPanel.RemoveCell(cell, true);
		uiScrollPanel.ReRange();
		yield break;
	}

	/// <summary>
	/// Under an hour shows minutes with a minimum of 1 (45 s gives 1, 1800 s gives 30); a day or
	/// more shows whole days (90000 s gives 1); otherwise whole hours (7200 s gives 2).
	/// </summary>
	string GetTime(int time)
	{
		if(time < SECONDS_OF_HOUR)
		{
			int value = time / SECONDS_OF_MINUTE;
			if (value == 0)
			{
				value = 1;
			}

			return value + cfg.Consts.MINUTE;
		}
		else if( time >= SECONDS_OF_DAY)
		{
			return time / SECONDS_OF_DAY + cfg.Consts.DAY;
		}
		
		return time / SECONDS_OF_HOUR + cfg.Consts.HOUR;
	}

	/// <summary>
	/// Switches every claimed cell to its received state, then shows the reward tips.
	/// </summary>
	void OnGetAllMailRewad(HashSet<int> ids)
	{
		foreach(int id in ids)
		{
			GMailInfo cell = null;
			if(mDicCell.TryGetValue(id, out cell))
			{
				cell.btn_get_item.SetActive(false);
				cell.btn_delete.SetActive(true);
				cell.txt_received.SetActive(true);
				cell.m_icon_new.SetActive(false);
				cell.m_icon_old.SetActive(true);
			}
		}

		base.StartCoroutine(showReward(ids));
	}


	/// <summary>
	/// One reward tip per mail that MailMgr still holds, half a second apart.
	/// </summary>
	IEnumerator showReward(HashSet<int> set)
	{
		foreach(int mailId in set)
		{
			MailInfo mailInfo = Singleton<MailMgr>.Instance.GetMail(mailId);
			if(mailInfo != null)
			{
				DropDetail detail = new DropDetail();
				detail.dropHeroes = new Dictionary<int, int>(mailInfo.dropDetail.dropHeroes);
				detail.dropItems = new Dictionary<int, int>(mailInfo.dropDetail.dropItems);
				detail.dropProps = new Dictionary<int, int>(mailInfo.dropDetail.dropProps);
				detail.dropEquips = new Dictionary<int, int>(mailInfo.dropDetail.dropEquips);
				List<ItemMgr.ItemDescInfo> rewardList = Singleton<ItemMgr>.Instance.GetDropDetailInfo(detail);
				Utils.ShowRewardTip(rewardList);
				yield return new UnityEngine.WaitForSeconds(0.5f);
			}
		}
		yield return 0;
	}

	void OnGetMailReward (int mailId)
	{
		GMailInfo cell = null;
		if(mDicCell.TryGetValue(mailId, out cell))
		{
			cell.m_icon_new.SetActive(false);
			cell.m_icon_old.SetActive(true);

			// Swaps the buttons only when the id attached to this cell's button matches the
			// claimed mail.
			int mailIdCell = UIContext.Get<int>(cell.btn_get_item);
			if(mailIdCell == mailId)
			{
				cell.btn_get_item.SetActive(false);
				cell.btn_delete.SetActive(true);
				cell.txt_received.SetActive(true);
			}
		}
		MailInfo mailInfo = Singleton<MailMgr>.Instance.GetMail(mailId);
		if(mailInfo != null)
		{
			DropDetail detail = new DropDetail();
			detail.dropHeroes = new Dictionary<int, int>(mailInfo.dropDetail.dropHeroes);
			detail.dropItems = new Dictionary<int, int>(mailInfo.dropDetail.dropItems);
			detail.dropProps = new Dictionary<int, int>(mailInfo.dropDetail.dropProps);
			detail.dropEquips = new Dictionary<int, int>(mailInfo.dropDetail.dropEquips);

			// Shows the claimed rewards in a modal GeneralRewardPanel built from copies of the
			// drop tables.
			GeneralRewardPanel.RewardContext context = new GeneralRewardPanel.RewardContext();
			context.dropDetail = detail;
			ViewManager.GetInstance().ShowModalView<GeneralRewardPanel>(-1, context);
		}
	}

	/// <summary>
	/// Changes only the icons; MailMgr's read state is set separately by the caller.
	/// </summary>
	void SetMailRead(int mailId)
	{
		GMailInfo cell = null;
		if(mDicCell.TryGetValue(mailId, out cell))
		{
			cell.m_icon_new.SetActive(false);
			cell.m_icon_old.SetActive(true);
		}
	}

	void PlayClick()
	{
		Singleton<AudioMgr>.Instance.PlayClickButton();
	}

	/// <summary>
	/// Converts server seconds to ticks: seconds × 1000 ms × 10000 ticks per ms, added to the
	/// epoch's ticks. 86400 gives 1970-01-02 00:00, shown as "01/02 00:00"; no time zone conversion
	/// is applied.
	/// </summary>
	string TimeStr (int javaTime)
	{
		long javaTimeMill = javaTime * 1000L;
		long JAVA_TO_DOTNET_OFFSET = date_1970.Ticks;
		long dotnetTime = JAVA_TO_DOTNET_OFFSET + javaTimeMill * 10000;
		DateTime dateTime = new DateTime (dotnetTime);
		return string.Format ("{0:MM/dd HH:mm}", dateTime);
	}

	/// <summary>
	/// Requests every reward not yet claimed in one message; with none, shows an alert and sends
	/// nothing.
	/// </summary>
	void OnClickGetAll(GameObject go)
	{
		HashSet<int> set = new HashSet<int>();
		foreach(MailInfo mailInfo in Singleton<MailMgr>.Instance.GetAllMails())
		{
			if(mailInfo.canAccept && ! mailInfo.rewarded)
			{
				set.Add(mailInfo.id);
			}
		}

		if(set.Count == 0)
		{
			AlertBox.Show(NO_MAIL_TO_REWARD);
			return;
		}

		CGetAllMailReward msg = new CGetAllMailReward();
		msg.ids = new HashSet<int>(set);
		OnlineMgr.Ins.Send(msg, typeof(SGetAllMailReward));
	}

	/// <summary>
	/// Mails with an unclaimed reward are skipped; every other read mail is deleted, which includes
	/// claimed ones, since claiming also marks them read.
	/// </summary>
	void OnClickDeleteAll(GameObject go)
	{
		HashSet<int> set = new HashSet<int>();
		foreach(MailInfo mailInfo in Singleton<MailMgr>.Instance.GetAllMails())
		{
			if(mailInfo.canAccept && ! mailInfo.rewarded)
			{
				continue;
			}
			
			if(mailInfo.read)
			{
				set.Add(mailInfo.id);
			}
		}

		if(set.Count == 0)
		{
			AlertBox.Show(NO_MAIL_TO_DELETE);
			return;
		}
		CDeletaAllMail msg = new CDeletaAllMail();
		msg.ids = new HashSet<int>(set);
		OnlineMgr.Ins.Send(msg, typeof(SDeletaAllMail));
	}

	#region View
	/// <summary>
	/// Looks up child objects by path; Transform.Find returns null for a missing path, so
	/// .gameObject would throw here.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		btn_deleteAll = transform.Find("btn_deleteAll").gameObject;
		btn_getAll = transform.Find("btn_getAll").gameObject;
		btn_back = transform.Find("btn_back").gameObject;
		txt_mailNum = transform.Find("GameObject/txt_mailNum").gameObject;
		m_mail_list = transform.Find("m_mail_list").gameObject;
		scp_mail = transform.Find("m_mail_list/scp_mail").gameObject;
		m_cell = View.AddComponentIfNotExist<GMailInfo>(transform.Find("m_mail_list/scp_mail/panel/m_cell").gameObject);

		ViewManager.GetInstance().addView(this);
	}
	#endregion
}
