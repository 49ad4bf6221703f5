/*
 * Drives a two-sided battle panel: a member list per side, a detail view for the pair of roles
 * currently shown, a record list, and a centre area with round, timer, attack button and waiting
 * mark. onShow applies the SGetJuntuanzhanInfo snapshot passed in and stores it in mInfo. The
 * server message handlers it registers (removed again in onHide) then patch mInfo in place and
 * redraw only the affected widgets. m_juntuan1 is filled from juntuans[0] and showRoleInfos[0],
 * and m_juntuan2 from index 1. Requests carry the static mFenzuId, and several handlers drop
 * messages for other groups. The Tick coroutine redraws the centre area every half second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using juntuan.msg;
using Net;
using UnityEngine;
using battlelogic;

public class JuntuanDuizhanPanel : View
{
    /// <summary>
    /// Static, so the group id outlives this instance and is readable through FenzuId. onShow sets
    /// it, every outgoing request copies it, and handlers compare msg.fenzuId against it.
    /// </summary>
    private static int mFenzuId = 0;
    /// <summary>
    /// Looks only at the two shown roles and skips null (bye) slots, so it returns null whenever
    /// the local role is not currently displayed.
    /// </summary>
    public JtzRoleInfo getSelfInfo()
    {
        foreach (var roleInfo in mInfo.showRoleInfos) {
            if (roleInfo != null && roleInfo.roleId == Singleton<RoleMgr>.Instance.RoleId) {
                return roleInfo;
            }
        }
        return null;
    }

    /// <summary>
    /// Rebuilds the whole list on every call and shows the newest record first: cell index 0 reads
    /// the last record. With 3 records, index 0 → records[2] and index 2 → records[0].
    /// </summary>
    void FillRecords()
    {
        var spRecords = scp_records.GetComponent<UIScrollPanel2>();
        spRecords.Reset(mInfo.records.Count, (cell, index) =>
            {
                var r = cell.GetComponent<GJuntuanZhanRecord>();
                var rec = mInfo.records[mInfo.records.Count - index - 1];
                View.SetLabelText(r.txt_content, Utils.GetString(rec.strId, rec.args.ToArray()));
            }, null);
    }

    /// <summary>
    /// findOpponent checks both directions of rolePairs; 0 means the local role has no pairing, so
    /// no request is sent.
    /// </summary>
    void OnClickAttack(GameObject go)
    {
        var targetRoleId = findOpponent(Singleton<RoleMgr>.Instance.RoleId);
        if (targetRoleId <= 0) {
            return;
        }
        var req = new CJuntuanzhanAttackRole();
        req.fenzuId = mFenzuId;
        req.targetRoleId = targetRoleId;
        OnlineMgr.Ins.Send(req);
        // The battle context type is set right after the attack request is sent.
        Singleton<BattleMgr>.Instance.Context.Type = BattleContext.BattleType.JTZ;
    }

    /// <summary>
    /// The purchase cap comes from GetVipBuyTime and the price from GetPrice, indexed by how many
    /// have already been bought. With a cap of 5 and 2 bought, the prompt shows 3 remaining. The
    /// local counters are not touched here; they only increase in OnSJtzBuyLiansheng after the
    /// server reports success.
    /// </summary>
    void OnClickLiansheng(GameObject go)
    {
        var vip = Singleton<ShopMgr>.Instance.GetVipBuyTime(15);
        var buyNums = Singleton<JunTuanZhanMgr>.Instance.BuyNums;
        if (buyNums.liansheng >= vip) {
            AlertBox.Show(1341);
            return;
        }
        var gold = Singleton<ShopMgr>.Instance.GetPrice(12, buyNums.liansheng);
        MessageBox.Show(
            Utils.GetString(1340, buyNums.liansheng, gold, vip - buyNums.liansheng, buyNums.lianshengAdd + 1),
            () => {
                var req = new CJtzBuyLiansheng();
                req.fenzuId = mFenzuId;
                OnlineMgr.Ins.Send(req, typeof(SJtzBuyLiansheng));
            });
    }

    /// <summary>
    /// Asks the server to begin formation editing for this group; the reply is routed by the
    /// SJtzStartSetFormation type.
    /// </summary>
    void OnClickBuzhen(GameObject go)
    {
        var req = new CJtzStartSetFormation();
        req.fenzuId = mFenzuId;
        OnlineMgr.Ins.Send(req, typeof(SJtzStartSetFormation));
    }

    /// <summary>
    /// Follows the same cap-then-confirm pattern as OnClickLiansheng, with the huifu counter and
    /// its own config ids. The counter is only increased when OnSJtzBuyHuifu reports success.
    /// </summary>
    void OnClickHuifu(GameObject go)
    {
        var vip = Singleton<ShopMgr>.Instance.GetVipBuyTime(14);
        var buyNums = Singleton<JunTuanZhanMgr>.Instance.BuyNums;
        if (buyNums.huifu >= vip) {
            AlertBox.Show(1342);
            return;
        }
        var gold = Singleton<ShopMgr>.Instance.GetPrice(11, buyNums.huifu);
        MessageBox.Show(
            Utils.GetString(1339, buyNums.huifu, gold, vip - buyNums.huifu),
            () => {
                var req = new CJtzBuyHuifu();
                req.fenzuId = mFenzuId;
                OnlineMgr.Ins.Send(req, typeof(SJtzBuyHuifu));
            });
    }
    /// <summary>
    /// Latest full snapshot. OnSGetJuntuanzhanInfo replaces it as a whole, and the other handlers
    /// edit its lists and fields directly. Its remainTime is stored as an absolute RealTime value,
    /// not as seconds left.
    /// </summary>
    private SGetJuntuanzhanInfo mInfo;
    /// <summary>
    /// True when the left shown role is the local player. It gates the attack button and the
    /// OnPhaseChanged redraw.
    /// </summary>
    private bool mIsSelf;
    /// <summary>
    /// Role whose detail was last loaded. Together with rolePairs, isSelected uses it to decide
    /// which member cells are highlighted.
    /// </summary>
    private long mSelectedRoleId;
    public int LianshengBuyNum { get; private set; }
    public int HuifuBuyNum { get; private set; }

    #region override
    /// <summary>
    /// Puts the panel into a blank state before any data arrives. Only the left panel's formation
    /// and two purchase buttons get click handlers here.
    /// </summary>
    protected override void onInit()
    {
        layer = LAYER_DIALOG;
        UIEventListener.Get(btn_close).onClick = (GameObject go) => { Hide(); };
        m_juntuan1.m_roleinfo.SetActive(false);
        m_juntuan2.m_roleinfo.SetActive(false);
        btn_attack.SetActive(false);
        View.SetLabelText(txt_left_time, "00:00:00");
        View.SetLabelText(m_juntuan1.txt_name, string.Empty);
        View.SetLabelText(m_juntuan2.txt_name, string.Empty);
        m_waitting.SetActive(false);

        // 攻击
        UIEventListener.Get(btn_attack).onClick = OnClickAttack;

        var c = m_juntuan1.GetComponent<GDuizhanJuntuan>();
        UIEventListener.Get(c.btn_buzhen).onClick = OnClickBuzhen;
        UIEventListener.Get(c.btn_huifu).onClick = OnClickHuifu;
        UIEventListener.Get(c.btn_liansheng).onClick = OnClickLiansheng;
    }

    protected override void onDestroy()
    {
    }

    /// <summary>
    /// A null childView means a fresh open, so param is read as the snapshot and applied at once. A
    /// zero group id returns before any handler is registered or Tick is started. Coming back from
    /// a child view skips the reload and only registers again.
    /// </summary>
    protected override void onShow(object param = null, System.Type childView = null)
    {
        if (childView == null) {
            var m = param as SGetJuntuanzhanInfo;
            mFenzuId = m.fenzuId;
            if (mFenzuId == 0) {
                return;
            }
            OnSGetJuntuanzhanInfo(m);
        }

        // Each += adds another invocation, so these must stay paired one-to-one with the -= calls
        // in onHide; otherwise messages would be handled more than once.
        SGetJuntuanzhanInfo.handler += OnSGetJuntuanzhanInfo;
        SGetJuntuanzhanRoleInfo.handler += OnSGetJuntuanzhanRoleInfo;
        SJuntuanzhanRoleDie.handler += OnSJuntuanzhanRoleDie;
        SJuntuanzhanRecord.handler += OnSJuntuanzhanRecord;
        SJuntuanzhanRolePairs.handler += OnSJuntuanzhanRolePairs;
        SJuntuanzhanRound.handler += OnSJuntuanzhanRound;
        SJtzBuyLiansheng.handler += OnSJtzBuyLiansheng;
        SJtzBuyHuifu.handler += OnSJtzBuyHuifu;
        SJtzHeroHpChanged.handler += OnSJtzHeroHpChanged;
        SJtzRoleFormationChanged.handler += OnSJtzRoleFormationChanged;
        JunTuanZhanEvent.OnPhaseChanged += OnPhaseChanged;
        // Started by name because Unity's StopCoroutine(string) in onHide only stops coroutines
        // that were started by string.
        StartCoroutine("Tick");
    }
    
    protected override void onHide(System.Type childView = null)
    {
        SGetJuntuanzhanInfo.handler -= OnSGetJuntuanzhanInfo;
        SGetJuntuanzhanRoleInfo.handler -= OnSGetJuntuanzhanRoleInfo;
        SJuntuanzhanRoleDie.handler -= OnSJuntuanzhanRoleDie;
        SJuntuanzhanRecord.handler -= OnSJuntuanzhanRecord;
        SJuntuanzhanRolePairs.handler -= OnSJuntuanzhanRolePairs;
        SJuntuanzhanRound.handler -= OnSJuntuanzhanRound;
        SJtzBuyLiansheng.handler -= OnSJtzBuyLiansheng;
        SJtzBuyHuifu.handler -= OnSJtzBuyHuifu;
        SJtzHeroHpChanged.handler -= OnSJtzHeroHpChanged;
        SJtzRoleFormationChanged.handler -= OnSJtzRoleFormationChanged;
        JunTuanZhanEvent.OnPhaseChanged -= OnPhaseChanged;
        StopCoroutine("Tick");
    }

    #endregion override

    public static int FenzuId { get { return mFenzuId; } }

    /// <summary>
    /// Marks the JtzMember entry in juntuans as dead and refreshes only the dead markers on that
    /// side. The list is not re-sorted, so the cell order stays valid. When the loser is one of the
    /// two shown roles, a fresh detail is requested, and the reply redraws through
    /// OnSGetJuntuanzhanRoleInfo.
    /// </summary>
    void OnSJuntuanzhanRoleDie(SJuntuanzhanRoleDie msg)
    {
        if (msg.fenzuId != mFenzuId) {
            return;
        }
		var member = getMemberInfo(msg.loseRoleId);
		if (member == null) {
			return;
		}
        member.dead = true;
        if (isLeftSide(msg.loseRoleId)) {
            UpdateJuntuanMemberDead(m_juntuan1.GetComponent<GDuizhanJuntuan>(), mInfo.juntuans[0]);
        }
        else {
            UpdateJuntuanMemberDead(m_juntuan2.GetComponent<GDuizhanJuntuan>(), mInfo.juntuans[1]);
        }

        var roleInfo = getRoleInfo(msg.loseRoleId);
        if (roleInfo != null) {
            // 更新阵亡队员的信息，显示阵亡角色
            var req = new CGetJuntuanzhanRoleInfo();
            req.fenzuId = mFenzuId;
            req.showRoleId = roleInfo.roleId;
            OnlineMgr.Ins.Send(req);
        }
    }

    void OnSJuntuanzhanRecord(SJuntuanzhanRecord msg)
    {
        if (msg.fenzuId != mFenzuId) {
            return;
        }
        // The list is rebuilt in full so the new record appears at the top.
        mInfo.records.Add(msg.record);
        FillRecords();
    }

    void OnSJuntuanzhanRolePairs(SJuntuanzhanRolePairs msg)
    {
        if (msg.fenzuId != mFenzuId) {
            return;
        }
        // Only the data is replaced; attack and defence marks, highlight and the attack button
        // pick up the new pairs on their next redraw.
        mInfo.rolePairs = msg.rolePairs;
    }

    void OnSJuntuanzhanRound(SJuntuanzhanRound msg)
    {
        mInfo.round = msg.round;
        mInfo.prepare = msg.prepare;
        // Turns the relative seconds into an absolute time: RealTime.time 100.7 and remainTime 30
        // give (int)100 + 30 = 130.
        mInfo.remainTime = (int)RealTime.time + msg.remainTime;
        // A round that has started but is in its prepare stage triggers a full reload; the reply
        // comes back through OnSGetJuntuanzhanInfo. Any other state only redraws the centre.
        if (mInfo.round > 0 && mInfo.prepare) {
            var req = new CGetJuntuanzhanInfo();
            req.fenzuId = mFenzuId;
            OnlineMgr.Ins.Send(req);
        }
        else {
            FillCenterInfo();
        }
    }
    void OnSGetJuntuanzhanInfo(SGetJuntuanzhanInfo msg)
    {
        mInfo = msg;
        // Sorting must come before UpdateAllInfo, because cell index i shows roles[i].
        SortMembers();
        mInfo.remainTime = (int)RealTime.time + mInfo.remainTime;
        // Pads to two slots so index 1 is always readable; a null slot draws as a bye.
        // showRoleInfos[0].roleId is read directly below, so the first entry is expected to be a
        // real role.
        if (mInfo.showRoleInfos.Count < 2) {
            // 添加轮空
            mInfo.showRoleInfos.Add(null);
        }
        mSelectedRoleId = mInfo.showRoleInfos[0].roleId;
        mIsSelf = mInfo.showRoleInfos[0].roleId == Singleton<RoleMgr>.Instance.RoleId;
        UpdateAllInfo();
        FillRecords();
    }

    /// <summary>
    /// Orders each side's roles in place. Living roles come before dead ones. Next come pair keys
    /// (attackers, as IsAttacker counts them), then pair values, then higher level first. Example:
    /// living unpaired level 30, living attacker level 20 and a dead attacker sort as attacker 20,
    /// unpaired 30, dead.
    /// </summary>
    private void SortMembers()
    {
        foreach (var juntuan in mInfo.juntuans) {
            juntuan.roles.Sort((x, y) => {
                if (x.dead != y.dead) {
                    return x.dead ? 1 : -1;
                }
                if (mInfo.rolePairs.ContainsKey(x.roleId) != mInfo.rolePairs.ContainsKey(y.roleId)) {
                    return mInfo.rolePairs.ContainsKey(x.roleId) ? -1 : 1;
                }
                if (mInfo.rolePairs.ContainsValue(x.roleId) != mInfo.rolePairs.ContainsValue(y.roleId)) {
                    return mInfo.rolePairs.ContainsValue(x.roleId) ? -1 : 1;
                }

                // Level difference, with y first, gives descending order: levels 20 and 30 give
                // 10, which puts the level-30 role first.
                return y.level - x.level;
            });
        }
    }


    void OnSJtzBuyLiansheng(SJtzBuyLiansheng msg)
    {
        // Result codes 1 and 2 show their alerts; any other nonzero code fails silently.
        if (msg.resultCode != 0) {
            switch (msg.resultCode) {
                case 1:
                    AlertBox.Show(1341);
                    break;
                case 2:
                    AlertBox.Show(1355);
                    break;
            }
            return;
        }

        var buyNums = Singleton<JunTuanZhanMgr>.Instance.BuyNums;
        // liansheng counts purchases against the cap; lianshengAdd feeds the next confirmation
        // text as lianshengAdd + 1.
        buyNums.liansheng++;
        buyNums.lianshengAdd++;
        AlertBox.Show(1344);
        var selfInfo = getSelfInfo();
        if (selfInfo == null) {
            return;
        }
        // The local role's detail is drawn into the left panel, and only when it is one of the
        // shown roles.
        FillRoleInfo(m_juntuan1.GetComponent<GDuizhanJuntuan>(), selfInfo);
    }



    void OnSJtzBuyHuifu(SJtzBuyHuifu msg)
    {
        // Codes 1, 3 and 2 each map to an alert; other nonzero codes are ignored.
        if (msg.resultCode != 0) {
            switch (msg.resultCode) {
                case 1:
                    AlertBox.Show(1342);
                    break;
                case 3:
                    AlertBox.Show(1343);
                    break;
                case 2:
                    AlertBox.Show(1355);
                    break;
            }
            return;
        }
        var buyNums = Singleton<JunTuanZhanMgr>.Instance.BuyNums;
        buyNums.huifu++;
        AlertBox.Show(1344);
    }

    /// <summary>
    /// Applies only to roles currently shown. Heroes whose id is missing from heroHps keep their
    /// old percentage.
    /// </summary>
    void OnSJtzHeroHpChanged(SJtzHeroHpChanged msg)
    {
        var roleInfo = getRoleInfo(msg.roleId);
        if (roleInfo == null) {
            return;
        }
        foreach (var heroInfo in roleInfo.heros) {
            float hp;
            if (msg.heroHps.TryGetValue(heroInfo.id, out hp)) {
                heroInfo.hpPercent = hp;
            }
        }
        // The side is chosen by membership in juntuans[0], not by which showRoleInfos slot holds
        // the role.
        if (isLeftSide(msg.roleId)) {
            FillRoleInfo(m_juntuan1.GetComponent<GDuizhanJuntuan>(), roleInfo);
        }
        else {
            FillRoleInfo(m_juntuan2.GetComponent<GDuizhanJuntuan>(), roleInfo);
        }
    }

    void OnSJtzRoleFormationChanged(SJtzRoleFormationChanged msg)
    {
        var roleInfo = getRoleInfo(msg.roleId);
        if (roleInfo == null) {
            return;
        }
        // The hero list is replaced whole, so the number of visible hero slots follows the new
        // formation.
        roleInfo.heros = msg.heros;
        if (isLeftSide(msg.roleId)) {
            FillRoleInfo(m_juntuan1.GetComponent<GDuizhanJuntuan>(), roleInfo);
        }
        else {
            FillRoleInfo(m_juntuan2.GetComponent<GDuizhanJuntuan>(), roleInfo);
        }
    }

    /// <summary>
    /// With a single group, the right member list is cleared. showRoleInfos[1] is always present
    /// because of the padding in OnSGetJuntuanzhanInfo.
    /// </summary>
    void UpdateAllInfo()
    {
        var juntuan = m_juntuan1.GetComponent<GDuizhanJuntuan>();
        FillJuntuanMemberInfo(juntuan, mInfo.juntuans[0]);
        FillRoleInfo(juntuan, mInfo.showRoleInfos[0]);
        juntuan = m_juntuan2.GetComponent<GDuizhanJuntuan>();
        FillJuntuanMemberInfo(juntuan, mInfo.juntuans.Count > 1 ? mInfo.juntuans[1] : null);
        FillRoleInfo(juntuan, mInfo.showRoleInfos[1]);
        FillCenterInfo();
    }

    /// <summary>
    /// Only the left detail is redrawn, and only for the local player, because its buttons depend
    /// on whether the current phase matches this group's phase.
    /// </summary>
    void OnPhaseChanged()
    {
        if (mIsSelf) {
            var juntuan = m_juntuan1.GetComponent<GDuizhanJuntuan>();
            FillRoleInfo(juntuan, mInfo.showRoleInfos[0]);
        }
    }

    void OnSGetJuntuanzhanRoleInfo(SGetJuntuanzhanRoleInfo msg)
    {
        mInfo.showRoleInfos = msg.roleInfos;
        // The requested role comes back first and becomes the selection for highlighting.
        var roleInfo = msg.roleInfos[0];
        mSelectedRoleId = roleInfo.roleId;
        // Reorders so the left-side role sits at index 0. For [B(right), A(left)], inserting A
        // gives [A,B,A], and removing index 2 leaves [A,B]. For [B] alone, the result is [null,B].
        // A left role with no partner becomes [A,null].
        if (!isLeftSide(roleInfo.roleId)) {
            // 右边的数据要放到右边的格子里
            var r = msg.roleInfos.Count > 1 ? msg.roleInfos[1] : null;
            msg.roleInfos.Insert(0, r);
            if (msg.roleInfos.Count > 2) {
                msg.roleInfos.RemoveAt(2);
            }
        }
        else if (msg.roleInfos.Count < 2) {
            msg.roleInfos.Add(null);
        }
        mInfo.showRoleInfos = msg.roleInfos;
        // Unlike OnSGetJuntuanzhanInfo, this checks for null because the left slot can now be a
        // bye.
        mIsSelf = mInfo.showRoleInfos[0] != null && mInfo.showRoleInfos[0].roleId == Singleton<RoleMgr>.Instance.RoleId;
        var juntuan = m_juntuan1.GetComponent<GDuizhanJuntuan>();
        FillRoleInfo(juntuan, mInfo.showRoleInfos[0]);
        UpdateJuntuanMemberSelect();
        juntuan = m_juntuan2.GetComponent<GDuizhanJuntuan>();
        FillRoleInfo(juntuan, mInfo.showRoleInfos[1]);
    }

    // 是否包含自己
    bool containsSelf(JtzJuntuanInfo juntuanInfo)
    {
        // Linear scan over the group's roles for the local role id.
        foreach (var memberInfo in juntuanInfo.roles) {
            if (memberInfo.roleId == Singleton<RoleMgr>.Instance.RoleId) {
                return true;
            }
        }
        return false;
    }

    // 是否是左边阵营的
    bool isLeftSide(long roleId)
    {
        // The side is decided only by membership in juntuans[0]; any id not found there, including
        // 0, counts as the right side.
        var juntuanInfo = mInfo.juntuans[0];
        foreach (var memberInfo in juntuanInfo.roles) {
            if (memberInfo.roleId == roleId) {
                return true;
            }
        }
        return false;
    }

    // 是否被选中
    bool isSelected(long roleId)
    {
        // A non-positive selection highlights nothing. Otherwise both the selected role and its
        // paired opponent are highlighted, found in either direction. With pairs {7→9} and
        // selection 7, ids 7 and 9 are true and 3 is false.
        if (mSelectedRoleId <= 0) {
            return false;
        }
        if (mSelectedRoleId == roleId) {
            return true;
        }
        foreach (var p in mInfo.rolePairs) {
            if (p.Key == mSelectedRoleId) {
                return p.Value == roleId;
            }
            else if (p.Value == mSelectedRoleId) {
                return p.Key == roleId;
            }
        }
        return false;
    }

    #region 军团
    void FillJuntuanMemberInfo(GDuizhanJuntuan gJuntuan, JtzJuntuanInfo membersInfo)
    {
        var sp = gJuntuan.scp_members.GetComponent<UIScrollPanel2>();
        // A null group (the one-group case) empties the list and leaves the name label as it was.
        if (membersInfo == null) {
            sp.Clear();
            return;
        }
        // Cell index follows the order from SortMembers. The click lambda captures that cell's
        // memberInfo, so each cell requests its own role.
        sp.Reset(membersInfo.roles.Count, (cell, index) => {
            var memberInfo = membersInfo.roles[index];
            var c = cell.GetComponent<GJuntuanZhanCell>();
            var head = c.m_head;
            View.SetLabelText(head.txt_name, memberInfo.name);
            View.SetLabelText(head.txt_level, memberInfo.level.ToString());
            var heroCfg = cfg.HeroCfg.Get(memberInfo.mainHeroTypeId);
            var heroModelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);
            View.SetUISpriteName(head.m_hero_frame, HeroMgr.GetHeadFrameName(heroCfg.quality), false);
            // The dead flag is passed through to the head sprite call, while the frame always gets
            // false.
            View.SetUISpriteName(head.m_hero_head, heroModelCfg.headAtlas, heroModelCfg.headSprite, memberInfo.dead);
            head.m_fang.SetActive(mInfo.rolePairs.ContainsValue(memberInfo.roleId));
            head.m_gong.SetActive(mInfo.rolePairs.ContainsKey(memberInfo.roleId));
            c.m_dead.SetActive(memberInfo.dead);
            c.m_select.SetActive(isSelected(memberInfo.roleId));
            // Dead members only show an alert. Living ones request a detail, which arrives in
            // OnSGetJuntuanzhanRoleInfo and moves the selection.
            UIEventListener.Get(cell).onClick = (go) => {
                if (memberInfo.dead) {
                    AlertBox.Show(1319);
                }
                else {
                    var req = new CGetJuntuanzhanRoleInfo();
                    req.fenzuId = mFenzuId;
                    req.showRoleId = memberInfo.roleId;
                    OnlineMgr.Ins.Send(req, typeof(SGetJuntuanzhanRoleInfo));
                }
            };
        }, null);
        View.SetLabelText(gJuntuan.txt_name, membersInfo.juntuanName);
    }

    /// <summary>
    /// Updates existing cells only, without re-sorting or touching names and heads, so the roles
    /// order must still match the last Reset.
    /// </summary>
    void UpdateJuntuanMemberDead(GDuizhanJuntuan gJuntuan, JtzJuntuanInfo membersInfo)
    {
        var sp = gJuntuan.scp_members.GetComponent<UIScrollPanel2>();
        sp.UpdateAllCell((cell, index) => {
            var memberInfo = membersInfo.roles[index];
            var c = cell.GetComponent<GJuntuanZhanCell>();
            c.m_dead.SetActive(memberInfo.dead);
        });
    }

    void UpdateJuntuanMemberSelect()
    {
        var juntuan = m_juntuan1.GetComponent<GDuizhanJuntuan>();
        UpdateJuntuanMemberSelect(juntuan, mInfo.juntuans[0]);
        // A single group has no right list to update.
        if (mInfo.juntuans.Count < 2) {
            return;
        }
        juntuan = m_juntuan2.GetComponent<GDuizhanJuntuan>();
        UpdateJuntuanMemberSelect(juntuan, mInfo.juntuans[1]);
    }

    void UpdateJuntuanMemberSelect(GDuizhanJuntuan gJuntuan, JtzJuntuanInfo membersInfo)
    {
        var sp = gJuntuan.scp_members.GetComponent<UIScrollPanel2>();
        sp.UpdateAllCell((cell, index) => {
            var memberInfo = membersInfo.roles[index];
            var c = cell.GetComponent<GJuntuanZhanCell>();
            c.m_select.SetActive(isSelected(memberInfo.roleId));
        });
    }
    #endregion
    #region 角色详情
    /// <summary>
    /// A null role shows the bye panel instead of the detail. The level is read from the matching
    /// JtzMember, so the role is expected to be in one of the groups.
    /// </summary>
    void FillRoleInfo(GDuizhanJuntuan gJuntuan, JtzRoleInfo roleInfo)
    {
        if (roleInfo == null) {
            gJuntuan.m_lunkong.SetActive(true);
            gJuntuan.m_roleinfo.SetActive(false);
            return;
        }
        gJuntuan.m_lunkong.SetActive(false);
        gJuntuan.m_roleinfo.SetActive(true);
        gJuntuan.m_lose.SetActive(roleInfo.dead);
        // The win mark shows for a living role whose shown opponent is dead or a bye.
        gJuntuan.m_win.SetActive(!roleInfo.dead && !isTwoAllAlive());

        var head = gJuntuan.m_roleHead.GetComponent<GJuntuanDuizhanRoleHead>();
        View.SetLabelText(head.txt_name, roleInfo.name);
        View.SetLabelText(head.txt_level, getMemberInfo(roleInfo.roleId).level.ToString());
        var heroCfg = cfg.HeroCfg.Get(roleInfo.mailHeroTypeId);
        var heroModelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);
        View.SetUISpriteName(head.m_hero_frame, HeroMgr.GetHeadFrameName(heroCfg.quality), false);
        View.SetUISpriteName(head.m_hero_head, heroModelCfg.headAtlas, heroModelCfg.headSprite, false);
        head.m_fang.SetActive(mInfo.rolePairs.ContainsValue(roleInfo.roleId));
        head.m_gong.SetActive(mInfo.rolePairs.ContainsKey(roleInfo.roleId));

        View.SetLabelText(gJuntuan.txt_zhanli, roleInfo.zhanli.ToString());
        View.SetLabelText(gJuntuan.txt_liansheng, roleInfo.winNum.ToString());
        var heads = gJuntuan.m_heads;
        // Slots beyond the hero count are hidden: 5 slots with 3 heroes leave slots 3 and 4 off.
        for (int i = 0, j = heads.Length; i < j; ++i) {
            var go = heads[i];
            if (i >= roleInfo.heros.Count) {
                go.SetActive(false);
                continue;
            }
            go.SetActive(true);
            var hd = go.GetComponent<GJuntuanDuizhanHeroHead>();
            var heroInfo = roleInfo.heros[i];

            heroCfg = cfg.HeroCfg.Get(heroInfo.typeId);
            heroModelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);
            View.SetUISpriteName(hd.m_head_frame, HeroMgr.GetHeadFrameName(heroCfg.quality), false);
            View.SetUISpriteName(hd.m_head_pic, heroModelCfg.headAtlas, heroModelCfg.headSprite, false);
            View.SetProgressBar(hd.pgsb_hp, heroInfo.hpPercent);
            View.SetLabelText(hd.txt_hero_name, HeroInfo.GetName(heroInfo.typeId, heroInfo.jinjie));
            View.SetLabelText(hd.txt_hero_level, heroInfo.level.ToString());
            var bingzhongCfg = cfg.BingZhongCfg.Get(heroCfg.bingZhongCfgId);
            View.SetUISpriteName(hd.m_bingzhong, bingzhongCfg.iconAtlasInBattle, bingzhongCfg.iconSpriteInBattle, false);
        }

        // Formation and purchase buttons appear only on the local role's detail, while it is
        // alive, and only when the manager's current phase equals the phase for this group.
        var isSelf = roleInfo.roleId == Singleton<RoleMgr>.Instance.RoleId;
        var phase = JunTuanZhanMgr.GetPhaseByFenzuId(mFenzuId);
        var enable = Singleton<JunTuanZhanMgr>.Instance.Phase == phase;
        gJuntuan.btn_buzhen.SetActive(isSelf && enable && !roleInfo.dead);
        gJuntuan.btn_huifu.SetActive(isSelf && enable && !roleInfo.dead);
        gJuntuan.btn_liansheng.SetActive(isSelf && enable && !roleInfo.dead);
    }

    #endregion

    /// <summary>
    /// Called every 0.5 s from Tick and from round updates. It returns until the first snapshot
    /// arrives.
    /// </summary>
    void FillCenterInfo()
    {
        if (mInfo == null) {
            return;
        }
        bool twoAllAlive = true;
        foreach (var roleInfo in mInfo.showRoleInfos) {
            if (roleInfo == null || roleInfo.dead) {
                twoAllAlive = false;
                break;
            }
        }
        // The attack button needs both shown roles alive, the local player on the left as an
        // attacker, a started round past its prepare stage, and the matching phase.
        btn_attack.SetActive(twoAllAlive && mIsSelf && IsAttacker(
            Singleton<RoleMgr>.Instance.RoleId) && mInfo.round > 0 && !mInfo.prepare
                && Singleton<JunTuanZhanMgr>.Instance.Phase == JunTuanZhanMgr.GetPhaseByFenzuId(mFenzuId));
        // Reads btn_attack's state set just above, so this order matters. Waiting shows under the
        // same fight conditions whenever the attack button is hidden.
        m_waitting.SetActive(!btn_attack.activeSelf && twoAllAlive && mInfo.round > 0 && !mInfo.prepare
            && Singleton<JunTuanZhanMgr>.Instance.Phase == JunTuanZhanMgr.GetPhaseByFenzuId(mFenzuId));
        // Once a winner is known, the timer is zeroed and the round label shows 0.
        var winJuntuan = getWinJuntuan();
        if (winJuntuan != null) {
            // 分出胜负
            View.SetLabelText(txt_timeTip, Utils.GetString(1359, winJuntuan));
            View.SetLabelText(txt_left_time, "00:00:00");
            View.SetLabelText(txt_chang, Utils.GetString(1310, 0));
            return;
        }
        // The manager's round and remaining time drive the timer; the round label is clamped to at
        // least 1.
        if (Singleton<JunTuanZhanMgr>.Instance.Round <= 0) {
            View.SetLabelText(txt_timeTip, Utils.GetString(1356));
            View.SetLabelText(txt_left_time, "00:00:00");
            View.SetLabelText(txt_chang, Utils.GetString(1310, mInfo.round < 1 ? 1 : mInfo.round));
        }
        else {
            View.SetLabelText(txt_timeTip, Utils.GetString(mInfo.prepare ? 1320 : 1321));
            View.SetLabelText(txt_left_time, Utils.GetTimeString(Singleton<JunTuanZhanMgr>.Instance.RemainTime));
            View.SetLabelText(txt_chang, Utils.GetString(1310, mInfo.round < 1 ? 1 : mInfo.round));
        }

    }

    IEnumerator Tick()
    {
        // Loops until onHide stops it by name.
        while (true) {
            FillCenterInfo();
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// A single group wins by default. With two groups, a name is returned only when exactly one
    /// has any living member: the second living group resets id to null. All dead also gives null.
    /// </summary>
    string getWinJuntuan()
    {
        if (mInfo == null) {
            return null;
        }
        string id = null;
        foreach (var juntuan in mInfo.juntuans) {
            if (mInfo.juntuans.Count == 1) {
                id = juntuan.juntuanName;
                break;
            }
            bool allDead = true;
            foreach (var memberInfo in juntuan.roles) {
                if (!memberInfo.dead) {
                    allDead = false;
                    break;
                }
            }
            if (!allDead) {
                if (id == null) {
                    id = juntuan.juntuanName;
                } else {
                    id = null;
                }
            }
        }
        return id;
    }

    /// <summary>
    /// False when either shown slot is a bye or dead.
    /// </summary>
    bool isTwoAllAlive()
    {
        bool twoAllAlive = true;
        foreach (var roleInfo in mInfo.showRoleInfos) {
            if (roleInfo == null || roleInfo.dead) {
                twoAllAlive = false;
                break;
            }
        }
        return twoAllAlive;
    }

    bool IsAttacker(long roleId)
    {
        // Keys of rolePairs are treated as attackers.
        return mInfo.rolePairs.ContainsKey(roleId);
    }

    bool isLunkong(long roleId)
    {
        // A role with no pairing gets 0 from findOpponent and counts as a bye.
        return findOpponent(roleId) == 0;
    }

    long findOpponent(long roleId)
    {
        // Searches both as key and as value; 0 means no pairing.
        foreach (var p in mInfo.rolePairs) {
            if (p.Key == roleId) {
                return p.Value;
            }
            if (p.Value == roleId) {
                return p.Key;
            }
        }
        return 0;
    }

    JtzMember getMemberInfo(long roleId)
    {
        // Searches both groups; returns null for an unknown id.
        foreach (var juntuan in mInfo.juntuans) {
            foreach (var memberInfo in juntuan.roles) {
                if (memberInfo.roleId == roleId) {
                    return memberInfo;
                }
            }
        }
        return null;
    }

    JtzRoleInfo getRoleInfo(long roleId)
    {
        // Only the two shown roles are searched, so handlers use a null result to ignore messages
        // about roles that are not displayed.
        foreach (var roleInfo in mInfo.showRoleInfos) {
            if (roleInfo != null && roleInfo.roleId == roleId) {
                return roleInfo;
            }
        }
        return null;
    }

    /// <summary>
    /// Bound in Awake from fixed child paths.
    /// </summary>
    GameObject btn_close = null;
    GameObject txt_timeTip = null;
    GameObject txt_chang = null;
    GameObject m_waitting = null;
    GameObject m_effect_juntuanzhan = null;
    GameObject txt_left_time = null;
    GameObject scp_records = null;
    GJuntuanZhanRecord m_cell = null;
    GameObject btn_attack = null;
    GDuizhanJuntuan m_juntuan1 = null;
    GDuizhanJuntuan m_juntuan2 = null;


    /// <summary>
    /// Transform.Find returns null for a missing path, so each path must exist under this object or
    /// .gameObject throws. Widget components are added when absent, then the view registers itself
    /// with ViewManager.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        btn_close = transform.Find("btn_close").gameObject;
        txt_timeTip = transform.Find("kaisai/GameObject/txt_timeTip").gameObject;
        txt_chang = transform.Find("kaisai/GameObject/txt_chang").gameObject;
        m_waitting = transform.Find("kaisai/GameObject/m_waitting").gameObject;
        m_effect_juntuanzhan = transform.Find("kaisai/GameObject/Sprite/m_effect_juntuanzhan").gameObject;
        txt_left_time = transform.Find("kaisai/GameObject/txt_left_time").gameObject;
        scp_records = transform.Find("kaisai/jieguo/scp_records").gameObject;
        m_cell = View.AddComponentIfNotExist<GJuntuanZhanRecord>(transform.Find("kaisai/jieguo/scp_records/panel/m_cell").gameObject);
        btn_attack = transform.Find("kaisai/btn_attack").gameObject;
        m_juntuan1 = View.AddComponentIfNotExist<GDuizhanJuntuan>(transform.Find("kaisai/m_juntuan1").gameObject);
        m_juntuan2 = View.AddComponentIfNotExist<GDuizhanJuntuan>(transform.Find("kaisai/m_juntuan2").gameObject);
        ViewManager.GetInstance().addView(this);
    }
}
