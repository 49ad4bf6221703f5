/*
 * Lists the group's members with two checkboxes each, rdb_gong and rdb_fang, which mirror the
 * gongRoles and fangRoles lists in the server's SGetJuntuanzhanGongfang reply, and shows how many
 * roles are placed out of JUNTUAN_BATTLE_MEMBER_MAX. onShow requests the lists, and the reply is
 * stored in mGongFang and builds the rows. A checkbox click is allowed only when Job is 3;
 * CheckCanSetGongFang checks it locally before it is sent. The SSetJuntuanzhanGongfang reply
 * updates mGongFang and redraws every row's checkboxes. Both reply handlers are attached only
 * while the panel is shown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using juntuan.msg;

public class JuntuanGongFangPanel : View
{
    UIScrollPanel2 mScrollPanel;
    /// <summary>
    /// Holds the last successful list reply; the set-reply handler and the local checks edit its
    /// role lists in place, so it serves as the panel's copy of who is placed where.
    /// </summary>
    SGetJuntuanzhanGongfang mGongFang;

    GameObject btn_close;
    GameObject txt_heroNum;
    GameObject scp_memberList;
    GJuntuanGongfangCell m_cell;

	public JuntuanGongFangPanel()
	{
	}

    protected override void onInit()
    {
        layer = LAYER_DIALOG;

        ///[af_create_block id="8858d4063fdb41798b28694adbb76df3" comment="OnInit"]
mScrollPanel = scp_memberList.GetComponent<UIScrollPanel2>();
UIEventListener.Get(btn_close).onClick = (GameObject go) =>
{
	Hide();
};

///[af_create_block]
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, Type childView = null)
    {
        // Rows from the previous opening are cleared and the counter shows 0 until the new reply
        // arrives.
        mScrollPanel.Clear();

        SetLabelText(txt_heroNum, "0/" + cfg.Consts.JUNTUAN_BATTLE_MEMBER_MAX);

        Singleton<JunTuanMgr>.Instance.ReviewMembers();

        CGetJuntuanzhanGongfang msg = new CGetJuntuanzhanGongfang();
        msg.juntuan = Singleton<JunTuanMgr>.Instance.JunTuanName;
        OnlineMgr.Ins.Send(msg, typeof(SGetJuntuanzhanGongfang));

        SGetJuntuanzhanGongfang.handler += OnSGetJuntuanzhanGongfang;
        SSetJuntuanzhanGongfang.handler += OnSSetJuntuanzhanGongfang;
    }

    protected override void onHide(Type childView = null)
    {
        SGetJuntuanzhanGongfang.handler -= OnSGetJuntuanzhanGongfang;
        SSetJuntuanzhanGongfang.handler -= OnSSetJuntuanzhanGongfang;
    }

    void OnSGetJuntuanzhanGongfang(SGetJuntuanzhanGongfang msg)
    {
        // A non-zero result leaves mGongFang and the rows as they were.
        if (msg.resultCode != 0)
        {
            return;
        }

        mGongFang = msg;

        List<JunTuanMember> members = Singleton<JunTuanMgr>.Instance.GetJunTuanMember;

        // Sorts the manager's member list in place: higher job first, then higher zhanli, then
        // higher level. The later UpdateAllCell reads members by index and relies on this same
        // order.
        members.Sort(delegate(JunTuanMember x, JunTuanMember y) 
        {
            if (x.job != y.job)
            {
                return y.job - x.job;
            }

            if (x.zhanli != y.zhanli)
            {
                return y.zhanli - x.zhanli;
            }

            return y.level - x.level;
        });

        mScrollPanel.Reset(members.Count, (GameObject cell ,int index) => 
        {
            JunTuanMember member = members[index];

            GJuntuanGongfangCell gCell = cell.GetComponent<GJuntuanGongfangCell>();
            // Rows are reused, so both backgrounds and both checkboxes are set on every fill
            // rather than only switched on.
            gCell.m_bg_self.SetActive(member.roleId == Singleton<RoleMgr>.Instance.RoleId);
            gCell.m_otherBg.SetActive(!(member.roleId == Singleton<RoleMgr>.Instance.RoleId));

            SetCheckbox(gCell.rdb_fang, mGongFang.fangRoles.Contains(member.roleId));
            SetCheckbox(gCell.rdb_gong, mGongFang.gongRoles.Contains(member.roleId));

            SetLabelText(gCell.txt_level, member.level.ToString());
            SetLabelText(gCell.txt_name, member.name);
            SetLabelText(gCell.txt_zhanli, member.zhanli.ToString());
            cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(member.mainHeroTypeId);
            cfg.HeroModelCfg heroModelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);
            SetUISpriteName(gCell.m_headFrame, HeroMgr.GetHeadFrameName(heroCfg.quality), false);
            SetUISpriteName(gCell.m_head, heroModelCfg.headAtlas, heroModelCfg.headSprite, false);

            UIEventListener.Get(gCell.rdb_fang).onClick = (GameObject go) =>
            {
                if (Singleton<JunTuanMgr>.Instance.Job != 3)
                {
                    AlertBox.Show(1317);
                    return;
                }

                // The value sent for the role is 2 for the fang list, 1 for the gong list and 0
                // for neither, which is how OnSSetJuntuanzhanGongfang applies it.
                int gongfang;
                // The state read here is taken as the state after the click; if the change is
                // refused, the checkbox is flipped back.
                bool state = IsCheckboxChecked(gCell.rdb_fang);
                if (state)
                {
                    gongfang = 2;
                }
                else
                {
                    gongfang = 0;
                }

                if (!CheckCanSetGongFang(member.roleId, gongfang))
                {
                    SetCheckbox(gCell.rdb_fang, !state);
                    return;
                }

                // Checking one side unticks the other, because a successful set leaves a role in
                // at most one list.
                if (state)
                {
                    SetCheckbox(gCell.rdb_gong, false);
                }

                CSetJuntuanzhanGongfang setMsg = new CSetJuntuanzhanGongfang();
                setMsg.juntuan = Singleton<JunTuanMgr>.Instance.JunTuanName;
                setMsg.roleId = member.roleId;
                setMsg.gongfang = gongfang;
                OnlineMgr.Ins.Send(setMsg, typeof(SSetJuntuanzhanGongfang));
            };
            UIEventListener.Get(gCell.rdb_gong).onClick = (GameObject go) => 
            {
                if (Singleton<JunTuanMgr>.Instance.Job != 3)
                {
                    AlertBox.Show(1317);
                    return;
                }

                // Same flow as the fang checkbox, using value 1.
                int gongfang;
                bool state = IsCheckboxChecked(gCell.rdb_gong);
                if (state)
                {
                    gongfang = 1;
                }
                else
                {
                    gongfang = 0;
                }

                if (!CheckCanSetGongFang(member.roleId, gongfang))
                {
                    SetCheckbox(gCell.rdb_gong, !state);
                    return;
                }

                if (state)
                {
                    SetCheckbox(gCell.rdb_fang, false);
                }

                CSetJuntuanzhanGongfang setMsg = new CSetJuntuanzhanGongfang();
                setMsg.juntuan = Singleton<JunTuanMgr>.Instance.JunTuanName;
                setMsg.roleId = member.roleId;
                setMsg.gongfang = gongfang;
                OnlineMgr.Ins.Send(setMsg, typeof(SSetJuntuanzhanGongfang));
            };
        });

        SetLabelText(txt_heroNum, (mGongFang.fangRoles.Count + mGongFang.gongRoles.Count) + "/" + cfg.Consts.JUNTUAN_BATTLE_MEMBER_MAX);
    }

    void OnSSetJuntuanzhanGongfang(SSetJuntuanzhanGongfang msg)
    {
        // Result codes 1 to 3 show the same alerts as the matching local checks in DoCheck (1307
        // for the total limit, 1308 for the gong cap, 1309 for the fang cap); code 4 and any other
        // code change nothing.
        switch (msg.resultCode)
        {
            case 4:
                break;
            case 0:
                // On success the role is moved rather than added twice: it enters one list and
                // leaves the other, or it leaves both when the value is 0.
                if (msg.gongfang == 2)
                {
                    mGongFang.fangRoles.Add(msg.roleId);
                    mGongFang.gongRoles.Remove(msg.roleId);
                }
                else if (msg.gongfang == 1)
                {
                    mGongFang.gongRoles.Add(msg.roleId);
                    mGongFang.fangRoles.Remove(msg.roleId);
                }
                else 
                {
                    mGongFang.gongRoles.Remove(msg.roleId);
                    mGongFang.fangRoles.Remove(msg.roleId);
                }

                // Only the checkboxes are refreshed; names, heads and row order stay as the last
                // Reset drew them.
                mScrollPanel.UpdateAllCell((GameObject cell, int index) => 
                {
                    List<JunTuanMember> members = Singleton<JunTuanMgr>.Instance.GetJunTuanMember;
                    JunTuanMember member = members[index];

                    GJuntuanGongfangCell gCell = cell.GetComponent<GJuntuanGongfangCell>();
                    SetCheckbox(gCell.rdb_fang, mGongFang.fangRoles.Contains(member.roleId));
                    SetCheckbox(gCell.rdb_gong, mGongFang.gongRoles.Contains(member.roleId));
                });

                SetLabelText(txt_heroNum, (mGongFang.fangRoles.Count + mGongFang.gongRoles.Count) + "/" + cfg.Consts.JUNTUAN_BATTLE_MEMBER_MAX);
                break;
            case 3:
                AlertBox.Show(1309);
                break;
            case 2:
                AlertBox.Show(1308);
                break;
            case 1:
                AlertBox.Show(1307);
                break;
        }
    }

    /// <summary>
    /// Runs DoCheck, which removes the role from both lists, then puts the role back in the list it
    /// was in, so mGongFang is unchanged on return and only the result is used.
    /// </summary>
    bool CheckCanSetGongFang(long roleId, int gongfang)
    {
        bool isInGong = mGongFang.gongRoles.Contains(roleId);
        bool isInFang = mGongFang.fangRoles.Contains(roleId);

        bool result = DoCheck(roleId, gongfang);

        if (isInGong)
        {
            mGongFang.gongRoles.Add(roleId);
        }
        else if (isInFang)
        {
            mGongFang.fangRoles.Add(roleId);
        }

        return result;
    }

    bool DoCheck(long roleId, int gongfang)
    {
        mGongFang.gongRoles.Remove(roleId);
        mGongFang.fangRoles.Remove(roleId);

        // The role's own place is not counted; only the others are. For example, with a maximum of
        // 10, an unplaced role is refused when 10 others are placed, but a role already among
        // those 10 leaves 9 others and may move.
        if (mGongFang.gongRoles.Count + mGongFang.fangRoles.Count >= cfg.Consts.JUNTUAN_BATTLE_MEMBER_MAX)
        {
            AlertBox.Show(1307);
            return false;
        }

        // The per-side cap is half the maximum rounded up: a maximum of 10 gives 5, and a maximum
        // of 5 gives 2 + 1 = 3.
        int num = cfg.Consts.JUNTUAN_BATTLE_MEMBER_MAX / 2;
        if (cfg.Consts.JUNTUAN_BATTLE_MEMBER_MAX % 2 == 1)
        {
            num++;
        }

        // Value 0 has no side cap; it only has to pass the total check above.
        if (gongfang == 1)
        {
            if (mGongFang.gongRoles.Count >= num)
            {
                AlertBox.Show(1308);
                return false;
            }
        }    
        else if (gongfang == 2)
        {
            if (mGongFang.fangRoles.Count >= num)
            {
                AlertBox.Show(1309);
                return false;
            }                
        }

        return true;
    }



    protected override void Awake()
    {
        base.Awake();

        ///[af_create_block id="72fc8169c0d84c09bb73358515d1c7dd" comment="初始化变量"]
btn_close = transform.Find("btn_close").gameObject;
txt_heroNum = transform.Find("gongfang/hero_carry/txt_heroNum").gameObject;
scp_memberList = transform.Find("gongfang/scp_memberList").gameObject;
m_cell = AddComponentIfNotExist<GJuntuanGongfangCell>(transform.Find("gongfang/scp_memberList/panel/m_cell").gameObject);
///[af_create_block]

        ViewManager.GetInstance().addView(this);
    }
}
