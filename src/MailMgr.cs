/*
 * Keeps the client's copy of the player's mail list and a count of mails that still need
 * attention, and updates both from server messages. Init hooks the message handlers; after each
 * change the handlers re-send the mail hint flag and raise the matching MailEvent callback for the
 * panel. Remaining lifetimes are kept as seconds counted from the last full sync, so
 * GetMailTimeLeft subtracts the time elapsed since that sync.
 */
using UnityEngine;
using System.Collections.Generic;
using mail.msg;
using packages.msg;
using cfg;

public class MailMgr : Singleton<MailMgr>
{
	/// <summary>
	/// 86400 seconds (one day): once a mail's reward is claimed, its remaining lifetime is capped
	/// to this.
	/// </summary>
	public static readonly int REWARDED_MAIL_DURATION = 60 * 60 * 24;

	/// <summary>
	/// Count of mails that are either plain and unread or carry an unclaimed reward; it drives the
	/// mail hint and GetUnReadMailCount.
	/// </summary>
	List<MailInfo> allMails = new List<MailInfo>();
	int count = 0;

	/// <summary>
	/// RealTime.time at the last full SMailInfo sync, the baseline from which every mail's time
	/// field counts down.
	/// </summary>
	float mSyncDataTime = 0;

	/// <summary>
	/// Each += adds another delegate, so a second call would run every handler twice per message.
	/// </summary>
	public void Init()
	{
		SMailInfo.handler += OnSMailInfo;
		SDeleteMail.handler += OnSDeleteMail;
		SGetMailReward.handler += OnSGetMailReward;
		OnlineEvent.OnCloseSession += OnCloseSession;
		SAddmail.handler += OnSAddmail;
		SGetAllMailReward.handler += OnSGetAllMailReward;
		SDeletaAllMail.handler += OnSDeleteAllMail;
	}

	void OnCloseSession()
	{
		allMails.Clear();
	}

	/// <summary>
	/// Appends unsorted and counts the mail as new; GetAllMails sorts before handing the list out.
	/// </summary>
	void OnSAddmail(SAddmail msg)
	{
		allMails.Add( msg.mailInfo );
		count++;
		UpdateHint();
	}

	/// <summary>
	/// Replaces the whole list and recomputes count from scratch, so it also resets any earlier
	/// drift in the counter.
	/// </summary>
	void OnSMailInfo(SMailInfo sMailInfo)
	{
		mSyncDataTime = RealTime.time;	
		allMails.Clear();
		count = 0;
		foreach(MailInfo mailInfo in sMailInfo.info)
		{
			allMails.Add(mailInfo);
			if( (!mailInfo.canAccept && ! mailInfo.read) ||
				(mailInfo.canAccept && ! mailInfo.rewarded) )
			{
				count ++;
			}
		}
		UpdateHint();
		if(MailEvent.onRefreshMail != null)
			MailEvent.onRefreshMail();
	}

	/// <summary>
	/// Orders mails that are neither read nor rewarded first, and within each group puts higher ids
	/// first: for ids 5 and 9 in the same group, 9 - 5 = 4 &gt; 0, so 5 sorts after 9.
	/// </summary>
	public sealed class MailCompare : IComparer<MailInfo>
	{
		public int Compare(MailInfo x, MailInfo y)
		{
			bool xCanDelete =  x.read || x.rewarded;
			bool yCanDelete =  y.read || y.rewarded;

			if( xCanDelete && ! yCanDelete)
			{
				return 1;
			}
			if( ! xCanDelete && yCanDelete)
			{
				return -1;
			}
			return y.id - x.id;
		}
	}

	/// <summary>
	/// Sorts in place and returns the internal list itself, not a copy, so callers see later
	/// changes made by the handlers.
	/// </summary>
	public List<MailInfo> GetAllMails()
	{
		allMails.Sort(new MailCompare());
		return allMails;
	}

	/// <summary>
	/// Linear search by id; returns null when no mail has that id.
	/// </summary>
	public MailInfo GetMail(int mailId)
	{
		foreach(MailInfo mailInfo in allMails)
		{
			if(mailId == mailInfo.id)
			{
				return mailInfo;
			}
		}
		return null;
	}

	/// <summary>
	/// The break after Remove matters because continuing a foreach over a modified List throws
	/// InvalidOperationException.
	/// </summary>
	void OnSDeleteMail(SDeleteMail msg)
	{
		foreach(MailInfo mailInfo in allMails)
		{
			if(mailInfo.id == msg.id)
			{
				if( (!mailInfo.canAccept && ! mailInfo.read) ||
					(mailInfo.canAccept && ! mailInfo.rewarded) )
				{
					count -- ;
				}
				allMails.Remove(mailInfo);
				break;
			}
		}

		if(MailEvent.onDeleteMail != null)
			MailEvent.onDeleteMail(msg.id);

		UpdateHint();
	}

	/// <summary>
	/// Removal is done in two passes, matching mails first into a set and then removing them,
	/// because removing inside the foreach would throw. The collected ids go to onDeleteAllMail.
	/// </summary>
	void OnSDeleteAllMail(SDeletaAllMail msg)
	{
		allMails.Sort(new MailCompare());
		List<int> list = new List<int>();

		HashSet<MailInfo> set = new HashSet<MailInfo>();
		foreach(MailInfo mailInfo in allMails)
		{
			if(msg.ids.Contains (mailInfo.id) )
			{
				if( (!mailInfo.canAccept && ! mailInfo.read) ||
					(mailInfo.canAccept && ! mailInfo.rewarded) )
				{
					count -- ;
				}
				set.Add(mailInfo);
				list.Add(mailInfo.id);
			}
		}
		foreach(MailInfo mailInfo in set)
		{
			allMails.Remove (mailInfo);
		}
		if(MailEvent.onDeleteAllMail != null)
			MailEvent.onDeleteAllMail(list);
		UpdateHint();
		return ;
	}

	void OnSGetAllMailReward(SGetAllMailReward msg)
	{
		foreach(MailInfo mailInfo in allMails)
		{
			if(msg.ids.Contains (mailInfo.id) )
			{ 
				mailInfo.rewarded = true;
				mailInfo.read = true;
				// Remaining seconds right now. When more than a day remains, the stored time
				// becomes 86400, which is later read against the same sync baseline.
				float timeLeft = mailInfo.time - (RealTime.time - mSyncDataTime);
				if(timeLeft > REWARDED_MAIL_DURATION)
				{
					mailInfo.time = REWARDED_MAIL_DURATION;
				}
				count--;
			}
		}

		if(MailEvent.onGetAllMailReward != null)
			MailEvent.onGetAllMailReward(msg.ids);

		UpdateHint();
		return ;
	}
    
	void OnSGetMailReward(SGetMailReward msg)
	{
		foreach(MailInfo mailInfo in allMails)
		{
			if(mailInfo.id == msg.id)
			{ 
				mailInfo.rewarded = true;
				mailInfo.read = true;
				float timeLeft = mailInfo.time - (RealTime.time - mSyncDataTime);
				if(timeLeft > REWARDED_MAIL_DURATION)
				{
					mailInfo.time = REWARDED_MAIL_DURATION;
				}
				count--;
				break;
			}
		}              

		if(MailEvent.onGetMailReward != null)
			MailEvent.onGetMailReward(msg.id);

		UpdateHint();
	}

	/// <summary>
	/// Lowers count only when the mail was unread, so repeated calls for one mail decrement once.
	/// </summary>
	public void SetMailReaded(int mailId)
	{
		foreach(MailInfo mailInfo in allMails)
		{
			if(mailInfo.id == mailId)
			{
				if(! mailInfo.read)
				{
					count--;
				}
				mailInfo.read = true;
				break;
			}
		}

		UpdateHint();
	}

	/// <summary>
	/// Pushes true to the mail hint while count is positive, otherwise false; nothing happens if no
	/// listener is attached.
	/// </summary>
	void UpdateHint()
	{

		if(count > 0)
		{
			if(RoleEvent.updateHint != null)
			    RoleEvent.updateHint(MainPanel.HintType.MailHint, true);
		}
		else
		{
			if(RoleEvent.updateHint != null)
			    RoleEvent.updateHint(MainPanel.HintType.MailHint, false);
		}
	}

	public int GetUnReadMailCount()
	{
		return count;
	}
	
	/// <summary>
	/// Example: time 3600 at sync and 600 seconds elapsed gives 3000. Negative results become 0,
	/// and unknown ids also give 0.
	/// </summary>
	public int GetMailTimeLeft(int mailId)
	{
		foreach(MailInfo mailInfo in allMails)
		{
			if(mailInfo.id == mailId)
			{
				float timeLeft = mailInfo.time - (RealTime.time - mSyncDataTime);
				return timeLeft < 0 ? 0 : (int)timeLeft;
			}
		}
		
		return 0;
	}
}
