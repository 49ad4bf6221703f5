/*
 * Static delegate fields that broadcast mail changes: a general refresh, a reward claim or
 * deletion by single id, and bulk reward claims or deletions given a set or list of ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class MailEvent
{
    public delegate void OnRefreshMail();
    public static OnRefreshMail onRefreshMail;

    public delegate void OnGetMailReward(int mailId);
    public static OnGetMailReward onGetMailReward;

    public delegate void OnDeleteMail(int mailId);
    public static OnDeleteMail onDeleteMail;

    public delegate void OnGetAllMailReward(HashSet<int> ids);
    public static OnGetAllMailReward onGetAllMailReward;

    public delegate void OnDeleteAllMail(List<int> ids);
    public static OnDeleteAllMail onDeleteAllMail;
}
