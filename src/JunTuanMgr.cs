/*
 * Holds the client-side JunTuan state and the JunTuan war state, both driven by server messages.
 * JunTuanMgr.Init registers a handler for each server message. Each handler updates cached fields
 * (name, job, members, appliers, keji, fuli, records) and then raises the matching static delegate
 * in JunTuanEvent so views can refresh. The public request methods send C* messages through
 * OnlineMgr.Ins.Send and change no local state; the state changes only when the reply reaches its
 * handler. JunTuanZhanMgr.Init installs handlers that store phase, round and buy-count data and
 * derive a countdown from an absolute end time.
 */
using juntuan.msg;
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// Static hooks raised by JunTuanMgr after it has applied a server message. Every raise is guarded
/// by a null check, so a hook with no subscribers is skipped.
/// </summary>
public class JunTuanEvent
{
    /// <summary>
    /// Receives the entries carried by one SGetJunTuanList reply and the total count from the same
    /// message.
    /// </summary>
    public delegate void ShowJunTuanList(List<JunTuanInfo> list, int total);

    public static Utils.StringDelegate OnCreateJunTuan;

    public static ShowJunTuanList showJunTuanList;

    public static Utils.LongDelegate OnKickOffMember;

    public static Utils.VoidDelegate OnSetAutoApply;

    public static Utils.VoidDelegate OnReviewMember;

    public static Utils.LongDelegate OnSChangeMemberJob;

    public static Utils.StringDelegate OnSApplyJunTuan;

    public static Utils.StringDelegate OnSCancelApply;

    public static Utils.IntDelegate OnGetFuli;

    public static Utils.IntDelegate OnWuziChanged;

    public static Utils.IntDelegate OnUpgradeKeji;

    public static Utils.VoidDelegate OnQuit;

    public static Utils.VoidDelegate OnSetGonggao;

    public static Utils.VoidDelegate OnJoinJunTuan;

    public static Utils.VoidDelegate OnSShiftTuanZhang;

    public static Utils.VoidDelegate RefreshMemberList;

    public static Utils.VoidDelegate RefreshApplyHint;

    public static Utils.VoidDelegate OnGetFuliRecord;

    public static Utils.VoidDelegate OnGetJiansheRecord;

    public static Utils.VoidDelegate OnClearFuli;
}

/// <summary>
/// Singleton cache of the local role's JunTuan data, kept in step with the server only through the
/// handlers registered in Init.
/// </summary>
public class JunTuanMgr : Singleton<JunTuanMgr>
{
    /// <summary>
    /// Tip ids passed to AlertBox.Show by HideJunTuanRelatePanel. KICKED_TIP is used when
    /// SLeaveMember names the local role, and QUIT_TIP after SQuitJunTuan.
    /// </summary>
    private const int KICKED_TIP = 1238;
    private const int QUIT_TIP = 1239;

    private bool isInJunTuan = false;
    private bool autoApply = false;
    private int job = 0;

    /// <summary>
    /// Server-reported totals from SJunTuanInfo. MemberSize and Zhanli return them only while
    /// junTuanMembers is empty.
    /// </summary>
    private int mMemberSize = 0;
    private int mZhanli = 0;

	private string junTuanName = string.Empty;

    public int WuziAmount { get; protected set; }

    /// <summary>
    /// Jobs 2 and 3 count as manager, so for any other job the setter stores false even when given
    /// true.
    /// </summary>
    public bool ShowApplyHint
    {
        get
        {
            return showApplyHint;
        }

        protected set
        {
            // This reads the current job, so callers must update job before assigning
            // ShowApplyHint; OnSJunTuanInfo follows that order.
            if (value && IsManager())
            {
                showApplyHint = true;
            }
            else
            {
                showApplyHint = false;
            }
        }
    }

    private bool showApplyHint;

    /// <summary>
    /// Kept in CompareJunTuanMember order: every handler that adds members or changes a job
    /// re-sorts the list afterwards.
    /// </summary>
    private List<JunTuanMember> junTuanMembers = new List<JunTuanMember>();

    /// <summary>
    /// Names the local role has applied to. ExceedApplyLimit compares its count with the config
    /// limit.
    /// </summary>
    private HashSet<string> appliedJunTuanNames = new HashSet<string>();

    /// <summary>
    /// Keyed by keji type. MemberMax reads type 0 and WuziMax reads type 5.
    /// </summary>
    private Dictionary<int, JunTuanKeJi> mDicJunTuanKeJi = new Dictionary<int, JunTuanKeJi>();
    /// <summary>
    /// Keyed by fuli type. After OnSJunTuanInfo or OnSGetFuli, FuliInfo.time is on the
    /// Time.realtimeSinceStartup scale, in whole seconds.
    /// </summary>
    private Dictionary<int, FuliInfo> mDicFuliInfo = new Dictionary<int, FuliInfo>();

    /// <summary>
    /// Role ids waiting for review. Its count alone decides ShowApplyHint.
    /// </summary>
    private HashSet<long> appliers = new HashSet<long>();

    /// <summary>
    /// Per-type limit copied from config in Init. OnSClearFuli indexes it directly, so a fuli type
    /// missing here makes that handler throw KeyNotFoundException.
    /// </summary>
    private Dictionary<int, int> mDicFuliTypeNum = new Dictionary<int, int>();

    public bool IsInJunTuan
    {
        // The getter ignores isInJunTuan and returns true whenever junTuanName is non-empty. Only
        // changes to the name, through JunTuanName or ResetJunTuanInfo, change its result.
        get
        {
            return junTuanName.Length > 0;
        }
        set
        {
            isInJunTuan = value;
        }
    }

    public bool AutoApply
    {
        get
        {
            return autoApply;
        }
        set
        {
            autoApply = value;
        }
    }

    public int Job
    {
        get
        {
            return job;
        }
        set
        {
            job = value;
        }
    }

	public string JunTuanName
    {
        get
        {
            return junTuanName;
        }
        // A null value would throw on Length. Clearing the name is the way to leave.
        set
        {
            junTuanName = value;
            if (junTuanName.Length == 0)
            {
                isInJunTuan = false;
            }
            else
            {
                IsInJunTuan = true;
            }
        }
    }

    /// <summary>
    /// Returns the live list rather than a copy, so edits made by a caller change the manager's
    /// state.
    /// </summary>
    public List<JunTuanMember> GetJunTuanMember
    {
        get
        {
            return junTuanMembers;
        }
    }

    /// <summary>
    /// Collects members whose job is exactly 2, in the list's sorted order.
    /// </summary>
    public List<JunTuanMember> GetFuTuanZhang()
    {
        List<JunTuanMember> list = new List<JunTuanMember>();
        foreach (JunTuanMember member in junTuanMembers)
        {
            if (member.job == 2)
            {
                list.Add(member);
            }
        }
        return list;
    }

    public List<JunTuanFuliRecord> ListFuliRecord { get; protected set; }

    public List<JunTuanJianSheRecord> ListJiansheRecord { get; protected set; }

    /// <summary>
    /// Excludes jobs 2 and 3, the same jobs IsManager treats as manager.
    /// </summary>
    public List<JunTuanMember> GetNonManager()
    {
        List<JunTuanMember> result = new List<JunTuanMember>();
        foreach (JunTuanMember member in junTuanMembers)
        {
            if (member.job == 2 || member.job == 3)
            {
                continue;
            }
            result.Add(member);
        }
        return result;
    }

    /// <summary>
    /// Uses a strict comparison: a local job of 3 returns members with jobs 2, 1 and 0, while a
    /// local job of 0 returns an empty list.
    /// </summary>
    public List<JunTuanMember> GetJunTuanMemberUnderMe()
    {
        List<JunTuanMember> list = new List<JunTuanMember>();
        foreach (JunTuanMember member in junTuanMembers)
        {
            if (member.job < job)
            {
                list.Add(member);
            }
        }
        return list;
    }

    public int Rank { get; protected set; }

    public bool IsManager()
    {
        return job == 3 || job == 2;
    }

    /// <summary>
    /// Must run before any JunTuan message arrives. The handlers are added with +=, so calling Init
    /// twice would run each handler twice per message.
    /// </summary>
    public void Init()
    {

        SJunTuanInfo.handler += OnSJunTuanInfo;
        SCreateJunTuan.handler += OnSCreateJunTuan;
        SGetJunTuanList.handler += OnSGetJunTuanList;
        SKickOffMember.handler += OnSKickOffMember;
        SSetAutoApply.handler += OnSSetAutoApply;
        SChangeMemberJob.handler += OnSChangeMemberJob;
        SReviewJunTuanMember.handler += OnSReviewJunTuanMember;
        SApplyJunTuan.handler += OnSApplyJunTuan;
        SCancelApply.handler += OnSCancelApply;
        SGetFuli.handler += OnSGetFuli;
        SWuZiChanged.handler += OnSWuziChanged;
        SUpgradeKeji.handler += OnSUpgradeKeji;
        SQuitJunTuan.handler += OnSQuitJunTuan;
        SSetGongGao.handler += OnSSetGonggao;
        SJoinJunTuanMember.handler += OnSJoinJunTuanMember;
        SLeaveMember.handler += OnSLeaveMember;
        SShiftTuanZhang.handler += OnSShiftTuanZhang;
        SReviewApplyInfo.handler += OnSReviewApplyInfo;
        SNewApplier.handler += OnSNewApplier;
        SDenyApply.handler += OnSDenyApply;
        SConfirmApply.handler += OnSConfirmApply;
        SGetFuliRecord.handler += OnSGetFuliRecord;
        SGetJianSheRecord.handler += OnSGetJianSheRecord;
        SClearFuli.handler += OnSClearFuli;

        junTuanMembers.Clear();
        appliedJunTuanNames.Clear();

        // If two config rows share a type, the limit from the later row wins.
        foreach (var d in cfg.JunTuanFuliCfg.GetAllList())
        {
            mDicFuliTypeNum[d.type] = d.limit;
        }

    }

    /// <summary>
    /// Removing an id that is not in the set does nothing, but the hint is still recomputed and
    /// RefreshApplyHint still fires.
    /// </summary>
    void OnSDenyApply(SDenyApply msg)
    {
        appliers.Remove(msg.memberId);
        NotifyApplyHint();
    }

    void OnSConfirmApply(SConfirmApply msg)
    {
        appliers.Remove(msg.memberId);
        NotifyApplyHint();
    }

    /// <summary>
    /// Applies a full snapshot of the local role's JunTuan. It replaces collections with copies of
    /// the message data instead of merging into them.
    /// </summary>
    void OnSJunTuanInfo(SJunTuanInfo msg)
    {

        // Computed before JunTuanName is assigned, so it is true only when the name goes from
        // empty to non-empty. A repeated snapshot therefore does not raise OnJoinJunTuan again.
        bool joined = this.junTuanName.Length == 0 && msg.name.Length != 0;

        this.AutoApply = msg.autoApply;
        // The backing field is assigned before ShowApplyHint below, so the manager check there
        // sees the new job.
        this.job = msg.job;
        this.JunTuanName = msg.name;
        this.appliers.Clear();
        appliers = new HashSet<long>(msg.applies);
        this.ShowApplyHint = appliers.Count > 0;
        this.appliedJunTuanNames.Clear();
        appliedJunTuanNames = new HashSet<string>(msg.appliedJunTuan);
        this.mDicJunTuanKeJi = new Dictionary<int, JunTuanKeJi>(msg.keji);
        WuziAmount = msg.wuzi;
        Rank = msg.rank;
        Gonggao = msg.gonggao;
        mMemberSize = msg.memberSize;
        mZhanli = msg.zhanli;
        TuanzhangName = msg.tuanZhangName;

        mDicFuliInfo = new Dictionary<int, FuliInfo>(msg.fuliInfo);

        // Converts each relative time to the absolute scale that OnSGetFuli also uses. For
        // example, a time of 30 received at realtimeSinceStartup 100.7 becomes 30 + 100 + 1 = 131.
        foreach (FuliInfo info in mDicFuliInfo.Values)
        {
            info.time = info.time + (int)Time.realtimeSinceStartup + 1;
        }

        if (joined && JunTuanEvent.OnJoinJunTuan != null)
        {
            JunTuanEvent.OnJoinJunTuan();
        }

        NotifyApplyHint();

    }

    /// <summary>
    /// A repeated role id leaves the set unchanged, but the refresh still fires.
    /// </summary>
    void OnSNewApplier(SNewApplier msg)
    {
        appliers.Add(msg.roleId);
        NotifyApplyHint();
    }

    /// <summary>
    /// Returns null for a type the last snapshot did not contain.
    /// </summary>
    public FuliInfo GetFuliInfo(int type)
    {
        if (!mDicFuliInfo.ContainsKey(type))
        {
            return null;
        }
        return mDicFuliInfo[type];
    }

    public string TuanzhangName { get; protected set;}

    public int MemberSize 
    {
        get 
        {
            // A loaded member list takes priority and overwrites the cached value. After
            // ResetJunTuanInfo empties the list, the last cached number is returned.
            if (junTuanMembers.Count > 0)
            {
                this.mMemberSize = junTuanMembers.Count;
            }
            return this.mMemberSize;
        }
    }

    public int Shili
    {
        get
        {
            int exp = 0;
            foreach (JunTuanKeJi keji in this.mDicJunTuanKeJi.Values)
            {
                exp += keji.exp;
            }
            // Adds 0.5 before truncating, so the exp sum is rounded half up: 250 gives 3 and 249
            // gives 2, and the result is then added to JUN_TUAN_INIT_SHILI. With no keji the sum
            // is 0 and only that constant remains.
            return (int)(exp / 100.0F + 0.5F) + cfg.Consts.JUN_TUAN_INIT_SHILI;
        }
    }

    // 最新战力
    public int Zhanli
    {
        get
        {
            // Sums the members' zhanli. The local role's entry is replaced by RoleMgr's current
            // value and written back into its member object; the list is not re-sorted after that
            // write.
            int total = 0;
            if (junTuanMembers.Count > 0)
            {
                foreach (var m in junTuanMembers)
                {
                    if (m.roleId == RoleMgr.Instance.RoleId) 
                    {
                        int z = RoleMgr.Instance.GetZhanli();
                        m.zhanli = z;
                        total += z;
                    }
                    else 
                    {
                        total += m.zhanli;
                    }
                }
                this.mZhanli = total;
            }
            return this.mZhanli;
        }
    }

    void OnSCreateJunTuan(SCreateJunTuan msg)
    {
        // An empty name in the reply changes no state and raises no event.
        if (msg.name.Length != 0)
        {
            JunTuanName = msg.name;
            // Sets the creator's job to 3, which IsManager treats as manager, so the apply hint
            // can show for this role.
            Job = 3;

            if (JunTuanEvent.OnCreateJunTuan != null)
            {
                JunTuanEvent.OnCreateJunTuan(msg.name);
            }
        }
    }

    /// <summary>
    /// Rebuilds the applier set from the review list, replacing any ids that arrived earlier
    /// through SNewApplier.
    /// </summary>
    void OnSReviewApplyInfo(SReviewApplyInfo msg)
    {
        appliers.Clear();
        foreach (JunTuanMember member in msg.members)
        {
            appliers.Add(member.roleId);
        }

        NotifyApplyHint();
    }

    /// <summary>
    /// Every change to the applier set ends here, so the hint flag and RefreshApplyHint stay in
    /// step with appliers.Count.
    /// </summary>
    void NotifyApplyHint()
    {
        ShowApplyHint = appliers.Count > 0;

        if (JunTuanEvent.RefreshApplyHint != null)
        {
            JunTuanEvent.RefreshApplyHint();
        }
    }

    void OnSGetJunTuanList(SGetJunTuanList msg)
    {

        if (JunTuanEvent.showJunTuanList != null)
        {
            JunTuanEvent.showJunTuanList(msg.juntuans, msg.total);
        }

    }

    /// <summary>
    /// The reply does not change local state; it is passed straight to showJunTuanList.
    /// </summary>
    public void GetJunTuanList(int index)
    {
        juntuan.msg.CGetJunTuanList req = new juntuan.msg.CGetJunTuanList();
        req.index = index;
        OnlineMgr.Ins.Send(req, typeof(SGetJunTuanList));
    }

    void OnSKickOffMember(SKickOffMember msg)
    {
        // The break is required, because removing an item from a List during foreach makes the
        // next step of the enumeration throw InvalidOperationException.
        foreach (JunTuanMember member in junTuanMembers)
        {
            if (msg.memberId == member.roleId)
            {
                junTuanMembers.Remove(member);
                break;
            }
        }

        // Fires even when the id was not found in the local list.
        if (JunTuanEvent.OnKickOffMember != null)
        {
            JunTuanEvent.OnKickOffMember(msg.memberId);
        }

        NotifyRefreshMember();

    }

    void OnSShiftTuanZhang(SShiftTuanZhang msg)
    {
        // This loop has no break because it must find both roles: fromRole drops to job 2, and
        // toRole rises to 3 and supplies TuanzhangName. If toRole is not in the loaded list,
        // TuanzhangName keeps its old value.
        foreach (JunTuanMember member in junTuanMembers)
        {
            if (msg.fromRole == member.roleId)
            {
                member.job = 2;
            }

            if (msg.toRole == member.roleId)
            {
                member.job = 3;
                TuanzhangName = member.name;
            }
        }

        // Updates the local job separately because the member list may be empty when the message
        // arrives.
        if (RoleMgr.Instance.RoleId == msg.fromRole)
        {
            job = 2;
        }
        else if (RoleMgr.Instance.RoleId == msg.toRole)
        {
            job = 3;
        }

        // This hook fires before the re-sort, and RefreshMemberList fires after it.
        if (JunTuanEvent.OnSShiftTuanZhang != null)
        {
            JunTuanEvent.OnSShiftTuanZhang();
        }

        junTuanMembers.Sort(CompareJunTuanMember);

        NotifyRefreshMember();

    }

    void NotifyRefreshMember()
    {
        if (JunTuanEvent.RefreshMemberList != null)
        {
            JunTuanEvent.RefreshMemberList();
        }
    }


    public void FlipAutoApply()
    {
        CSetAutoApply req = new CSetAutoApply();
        // Sends the negated current value. The local flag flips only when the SSetAutoApply reply
        // is handled.
        req.autoApply = !autoApply;
        OnlineMgr.Ins.Send(req, typeof(SSetAutoApply));
    }

    void OnSSetAutoApply(SSetAutoApply msg)
    {
        autoApply = msg.autoApply;

        if (JunTuanEvent.OnSetAutoApply != null)
        {
            JunTuanEvent.OnSetAutoApply();
        }

    }

    /// <summary>
    /// Changes at most one member, then sorts before raising either event so that subscribers read
    /// the new order.
    /// </summary>
    void OnSChangeMemberJob(SChangeMemberJob msg)
    {
        foreach (JunTuanMember member in junTuanMembers)
        {
            if (member.roleId == msg.memberId)
            {
                member.job = msg.job;
                break;
            }
        }

        if(msg.memberId == RoleMgr.Instance.RoleId)
        {
            job = msg.job;
        }

        junTuanMembers.Sort(CompareJunTuanMember);

        if (JunTuanEvent.OnSChangeMemberJob != null)
        {
            JunTuanEvent.OnSChangeMemberJob(msg.memberId);
        }

        NotifyRefreshMember();
    }

    /// <summary>
    /// Replaces the whole list with a sorted copy. Only OnReviewMember is raised, not
    /// RefreshMemberList.
    /// </summary>
    void OnSReviewJunTuanMember(SReviewJunTuanMember msg)
    {
        junTuanMembers = new List<JunTuanMember>(msg.members);
        junTuanMembers.Sort(CompareJunTuanMember);

        if (JunTuanEvent.OnReviewMember != null)
        {
            JunTuanEvent.OnReviewMember();
        }
    }

    public void ReviewMembers()
    {
        CReviewJunTuanMember req = new CReviewJunTuanMember();
        OnlineMgr.Ins.Send(req, typeof(SReviewJunTuanMember));
    }

    void OnSApplyJunTuan(SApplyJunTuan msg)
    {
        // The name is stored even when it is empty, and it then counts toward ExceedApplyLimit,
        // but the event fires only for a non-empty name.
        appliedJunTuanNames.Add(msg.name);

        if (JunTuanEvent.OnSApplyJunTuan != null && msg.name.Length > 0)
        {
            JunTuanEvent.OnSApplyJunTuan(msg.name);
        }
    }

    /// <summary>
    /// Removing a name that is not present does nothing, but the event still fires.
    /// </summary>
    void OnSCancelApply(SCancelApply msg)
    {
        appliedJunTuanNames.Remove(msg.name);

        if (JunTuanEvent.OnSCancelApply != null)
        {
            JunTuanEvent.OnSCancelApply(msg.name);
        }
    }

    public bool IsApplied(string name)
    {
        return appliedJunTuanNames.Contains(name);
    }

    public void ApplyJunTuan(string name)
    {

        juntuan.msg.CApplyJunTuan req = new juntuan.msg.CApplyJunTuan();
        req.name = name;
        OnlineMgr.Ins.Send(req, typeof(SApplyJunTuan));

    }

    public void CancelApply(string name)
    {
        CCancelApply req = new CCancelApply();
        req.name = name;
        OnlineMgr.Ins.Send(req, typeof(SCancelApply));
    }

    /// <summary>
    /// For example, a limit of 3 with three stored names returns true.
    /// </summary>
    public bool ExceedApplyLimit()
    {
        return appliedJunTuanNames.Count >= cfg.Consts.MAX_JUN_TUAN_SEHNQING;
    }

    public void GetFuli(int fuliId)
    {
        CGetFuli req = new CGetFuli();
        req.id = fuliId;
        OnlineMgr.Ins.Send(req, typeof(SGetFuli));
    }

    /// <summary>
    /// Finds the claimed fuli's type in config, lowers the remaining count with a floor of 0, and
    /// starts the cooldown on the realtimeSinceStartup scale. A coolDown of 60 at 100.7 gives time
    /// 161.
    /// </summary>
    void OnSGetFuli(SGetFuli msg)
    {
        var fuli = cfg.JunTuanFuliCfg.Get(msg.id);

        if (mDicFuliInfo.ContainsKey(fuli.type))
        {
            mDicFuliInfo[fuli.type].num--;
            if (mDicFuliInfo[fuli.type].num < 0)
            {
                mDicFuliInfo[fuli.type].num = 0;
            }
            mDicFuliInfo[fuli.type].time = (int)(fuli.coolDown + Time.realtimeSinceStartup + 1);
        }

        if (JunTuanEvent.OnGetFuli != null)
        {
            JunTuanEvent.OnGetFuli(msg.id);
        }
    }

    /// <summary>
    /// Scans the config linearly and returns the first row whose type and level both match, or -1
    /// if none does.
    /// </summary>
    public int GetKejiId(int type, int level)
    {
        foreach (var keji in cfg.JunTuanUpgradeCfg.GetAllList())
        {
            if (keji.type == type && keji.level == level)
            {
                return keji.id;
            }
        }
        return -1;
    }

    public JunTuanKeJi GetKeji(int type)
    {
        if (!this.mDicJunTuanKeJi.ContainsKey(type))
        {
            return null;
        }
        else
        {
            return this.mDicJunTuanKeJi[type];
        }
    }

    void OnSWuziChanged(SWuZiChanged msg)
    {
        WuziAmount = msg.num;

        if (JunTuanEvent.OnWuziChanged != null)
        {
            JunTuanEvent.OnWuziChanged(msg.num);
        }
    }

    public void UpgradeKeji(int type, int itemNum)
    {
        CUpgradeKeji req = new CUpgradeKeji();
        req.type = type;
        req.itemNum = itemNum;
        OnlineMgr.Ins.Send(req, typeof(SUpgradeKeji));
    }

    /// <summary>
    /// Upgrades for a type not present in the last snapshot are ignored, and no event fires for
    /// them. Known types are updated in place, so references already returned by GetKeji see the
    /// new exp and level.
    /// </summary>
    void OnSUpgradeKeji(SUpgradeKeji msg)
    {

        JunTuanKeJi keji = GetKeji(msg.type);

        if (keji == null)
        {
            return;
        }

        keji.exp = msg.keji.exp;
        keji.level = msg.keji.level;

        if (JunTuanEvent.OnUpgradeKeji != null)
        {
            JunTuanEvent.OnUpgradeKeji(msg.type);
        }
    }

    /// <summary>
    /// Returns -1 when the type 0 keji is missing. Otherwise it returns the first extra effect of
    /// the config row for that keji's current level.
    /// </summary>
    public int MemberMax
    {
        get
        {
            var keji = GetKeji(0);
            if (keji == null)
            {
                return -1;
            }
            int id = GetKejiId(0, keji.level);
            var kejiCfg = cfg.JunTuanUpgradeCfg.Get(id);
            return kejiCfg.extraEffects[0];
        }
    }

    /// <summary>
    /// Works like MemberMax but reads keji type 5.
    /// </summary>
    public int WuziMax
    {
        get
        {
            var keji = GetKeji(5);
            if (keji == null)
            {
                return -1;
            }
            int id = GetKejiId(5, keji.level);
            var kejiCfg = cfg.JunTuanUpgradeCfg.Get(id);
            return kejiCfg.extraEffects[0];
        }
    }

    public void Quit()
    {
        CQuitJunTuan req = new CQuitJunTuan();
        OnlineMgr.Ins.Send(req, typeof(SQuitJunTuan));
    }

    /// <summary>
    /// State is cleared before any view reacts, so panels and OnQuit subscribers already see the
    /// emptied data.
    /// </summary>
    void OnSQuitJunTuan(SQuitJunTuan msg)
    {
        ResetJunTuanInfo();

        // The guild panels are checked before OnQuit closes them, as for a member who is dismissed.
        HideJunTuanRelatePanel(QUIT_TIP);

        if (JunTuanEvent.OnQuit != null)
        {
            JunTuanEvent.OnQuit();
        }

    }

    /// <summary>
    /// Does nothing, not even the tip, unless at least one of the listed JunTuan panels is showing.
    /// In that case it hides every view, shows the tip and opens MainPanel.
    /// </summary>
    void HideJunTuanRelatePanel(int tip)
    {

        bool visible = ViewManager.Ins.IsShow<JunTuanApplyInfoPanel>()
              || ViewManager.Ins.IsShow<JunTuanChangeJobPanel>()
              || ViewManager.Ins.IsShow<JunTuanCreatePanel>()
              || ViewManager.Ins.IsShow<JunTuanFarmPanel>()
              || ViewManager.Ins.IsShow<JunTuanFuliPanel>()
              || ViewManager.Ins.IsShow<JunTuanJianshePanel>()
              || ViewManager.Ins.IsShow<JunTuanKickMemberPanel>()
              || ViewManager.Ins.IsShow<JunTuanMainPanel>()
              || ViewManager.Ins.IsShow<JunTuanManagementPanel>()
              || ViewManager.Ins.IsShow<JunTuanPanel>()
              || ViewManager.Ins.IsShow<JunTuanShiftTuanZhangPanel>();

        if (visible)
        {
            ViewManager.Ins.HideAll();
            AlertBox.Show(tip);
            ViewManager.Ins.ShowView<MainPanel>();
        }


    }

    /// <summary>
    /// Clears the name, which clears membership, and empties the applied, keji, fuli and member
    /// collections. Job, appliers, autoApply, WuziAmount, Rank, Gonggao, the cached totals and the
    /// record lists are left as they were.
    /// </summary>
    void ResetJunTuanInfo()
    {
        JunTuanName = string.Empty;
        isInJunTuan = false;
        appliedJunTuanNames.Clear();
        mDicJunTuanKeJi.Clear();
        mDicFuliInfo.Clear();
        junTuanMembers.Clear();
    }

    public void SetGonggao(string gonggao)
    {
        CSetGongGao req = new CSetGongGao();
        req.text = gonggao;
        OnlineMgr.Ins.Send(req, typeof(SSetGongGao));
    }

    public void OnSSetGonggao(SSetGongGao msg)
    {

        Gonggao = msg.text;

        if (JunTuanEvent.OnSetGonggao != null)
        {
            JunTuanEvent.OnSetGonggao();
        }
    }

    public string Gonggao { get; protected set; }

    /// <summary>
    /// Appends without checking for an existing roleId, then re-sorts so the list keeps its order.
    /// </summary>
    void OnSJoinJunTuanMember(SJoinJunTuanMember msg)
    {
        junTuanMembers.Add(msg.member);
        junTuanMembers.Sort(CompareJunTuanMember);
        NotifyRefreshMember();
    }

    void OnSLeaveMember(SLeaveMember msg)
    {

        // When the leaving member is the local role, the quit path runs with KICKED_TIP: reset,
        // then hide panels, then OnQuit. Any other member is just removed from the list.
        if (msg.memberId == RoleMgr.Instance.RoleId)
        {
            ResetJunTuanInfo();
            HideJunTuanRelatePanel(KICKED_TIP);

            if (JunTuanEvent.OnQuit != null)
            {
                JunTuanEvent.OnQuit();
            }
        }
        else
        {
            foreach (JunTuanMember member in junTuanMembers)
            {
                if (member.roleId == msg.memberId)
                {
                    // The break keeps the foreach enumerator valid after Remove, as in
                    // OnSKickOffMember.
                    junTuanMembers.Remove(member);
                    break;
                }
            }
            NotifyRefreshMember();
        }
    }

    /// <summary>
    /// Orders by job descending, then level descending, then zhanli descending, then roleId
    /// ascending. For job 3 against job 2, m2.job - m1.job is -1, so job 3 sorts first. The last
    /// step never returns 0; equal roleIds give 1.
    /// </summary>
    public static int CompareJunTuanMember(JunTuanMember m1, JunTuanMember m2)
    {
        if (m1.job == m2.job)
        {
            if (m1.level == m2.level)
            {
                if (m1.zhanli == m2.zhanli) 
                {
                    return m2.roleId > m1.roleId ? -1 : 1;
                }
                return m2.zhanli - m1.zhanli;
            }
            return m2.level - m1.level;
        }
        return m2.job - m1.job;
    }

    public void GetFuliRecord()
    {
        CGetFuliRecord req = new CGetFuliRecord();
        OnlineMgr.Ins.Send(req, typeof(SGetFuliRecord));
    }

    public void GetJiansheRecord()
    {
        CGetJianSheRecord req = new CGetJianSheRecord();
        OnlineMgr.Ins.Send(req, typeof(SGetJianSheRecord));
    }

    /// <summary>
    /// Replaces the list with a copy of the reply. The property stays null until the first reply
    /// arrives.
    /// </summary>
    void OnSGetFuliRecord(SGetFuliRecord msg)
    {
        ListFuliRecord = new List<JunTuanFuliRecord>(msg.records);

        if (JunTuanEvent.OnGetFuliRecord != null)
        {
            JunTuanEvent.OnGetFuliRecord();
        }
    }

    /// <summary>
    /// Same pattern as OnSGetFuliRecord; ListJiansheRecord is null until the first reply.
    /// </summary>
    void OnSGetJianSheRecord(SGetJianSheRecord msg)
    {
        ListJiansheRecord = new List<JunTuanJianSheRecord>(msg.records);

        if (JunTuanEvent.OnGetJiansheRecord != null)
        {
            JunTuanEvent.OnGetJiansheRecord();
        }
    }


    void OnSClearFuli(SClearFuli msg)
    {
        // Only FuliInfo fields are written while enumerating, and the dictionary itself is not
        // modified, so the enumeration stays valid. Cooldown times are left unchanged.
        foreach (KeyValuePair<int, FuliInfo> kv in this.mDicFuliInfo)
        {
            int type = kv.Key;
            FuliInfo info = kv.Value;
            info.num = this.mDicFuliTypeNum[type];
        }

        if (JunTuanEvent.OnClearFuli != null)
        {
            JunTuanEvent.OnClearFuli();
        }
    }

}

/// <summary>
/// OnPhaseChanged is raised after Phase and PhaseBegin have been updated.
/// </summary>
public class JunTuanZhanEvent
{
	public static Utils.VoidDelegate OnPhaseChanged;
}

public class JunTuanZhanMgr : Singleton<JunTuanZhanMgr>
{
	/// <summary>
	/// Most handlers are assigned with =, which replaces any earlier handler. SJuntuanzhanRound
	/// uses +=, so that one handler would stack up if Init ran more than once.
	/// </summary>
	public void Init()
	{
		SJuntuanzhanPhase.handler = (msg) =>
		{
			Phase = msg.phase;
			PhaseBegin = msg.phaseBegin;
			if (JunTuanZhanEvent.OnPhaseChanged != null)
			{
				JunTuanZhanEvent.OnPhaseChanged();
			}
		};

		// Stores the dead heroes first, then opens OtherFormationPanel in Jtz mode as a child of
		// JuntuanDuizhanPanel with the received formation.
		SJtzStartSetFormation.handler = (msg) =>
		{
            DeadHeros = msg.deadHeros;
            OtherFormationPanel.Param param = new OtherFormationPanel.Param();
			param.formation = msg.formation;
            param.mode = OtherFormationPanel.Param.Mode.Jtz;
			ViewManager.GetInstance().ShowChildView<OtherFormationPanel>(typeof(JuntuanDuizhanPanel), param: param);
		};

		SJuntuanzhanRound.handler += (msg) =>
		{
			// Turns the relative remainTime into an absolute end time on RealTime.time, which
			// RemainTime then counts down against.
			mEndTime = (int)RealTime.time + msg.remainTime;
			Round = msg.round;
			Prepare = msg.prepare;
		};

        SGetJuntuanzhanInfo.handler = (msg) =>
        {
            mEndTime = (int)RealTime.time + msg.remainTime;
            Round = msg.round;
            Prepare = msg.prepare;
			// DuizhanParent must already be set, because it decides which view the panel is opened
			// under.
			ViewManager.GetInstance().ShowChildView<JuntuanDuizhanPanel>(DuizhanParent, param: msg);
        };

        SJuntuanzhanBuyNums.handler = (msg) =>
        {
            this.BuyNums = msg;
        };
	}

	public int Phase { get; private set; }
	public int PhaseBegin { get; private set; }

	public int Round { get; private set; }
	public bool Prepare { get; private set; }

	int mEndTime;

    public Type DuizhanParent { get; set; }

    public SJuntuanzhanBuyNums BuyNums { get; set; }

    public HashSet<long> DeadHeros { get; private set; }

	/// <summary>
	/// For example, remainTime 30 received at RealTime.time 100.4 gives mEndTime 130. At time 125.9
	/// the countdown shows 5, and from time 130 onward it shows 0.
	/// </summary>
	public int RemainTime
	{
		get
		{
			int remain = mEndTime - (int)RealTime.time;
			return remain < 0 ? 0 : remain;
		}
	}

    /// <summary>
    /// Pushes the views in order: MainPanel, ArenaPanel, JuntuanzhanMainPanel, and
    /// JuntuanFenzuPanel only when it is DuizhanParent. It then sends the info request with a null
    /// reply type.
    /// </summary>
    public void ReShowDuizhanPanel()
    {
        ViewManager.GetInstance().PushInShowChain(typeof(MainPanel));
        ViewManager.GetInstance().PushInShowChain(typeof(ArenaPanel));
        ViewManager.GetInstance().PushInShowChain(typeof(JuntuanzhanMainPanel));
        if (DuizhanParent == typeof(JuntuanFenzuPanel))
        {
            ViewManager.GetInstance().PushInShowChain(typeof(JuntuanFenzuPanel));
        }
        CGetSelfJuntuanzhanInfo req = new CGetSelfJuntuanzhanInfo();
        OnlineMgr.Ins.Send(req, null);
    }

    /// <summary>
    /// Maps consecutive id ranges of size 16, 8, 4, 2 and 1 to values 12 through 16; for example,
    /// 20 gives 13. Ids outside 1 to 31 return 0.
    /// </summary>
    public static int GetPhaseByFenzuId(int fenzuId)
    {
        if (fenzuId >= 1 && fenzuId <= 16)
        {
            return 12;
        }
        if (fenzuId >= 17 && fenzuId <= 24)
        {
            return 13;
        }
        if (fenzuId >= 25 && fenzuId <= 28)
        {
            return 14;
        }
        if (fenzuId >= 29 && fenzuId <= 30)
        {
            return 15;
        }
        if (fenzuId == 31)
        {
            return 16;
        }
        return 0;
    }
}
