/*
 * Arena hub dialog that lets the player open the ranked-ladder (TianTi), Biwu or Juntuanzhan child
 * views, or go back to MainPanel. Awake finds the buttons by child path and registers the view
 * with ViewManager, and onInit wires the clicks using the fields Awake filled. Each ladder and
 * Biwu mode has an active and an inactive button that share one handler. onShow shows exactly one
 * of each pair, based on the role level compared with the open level in config. Each click plays a
 * sound; the ladder and Biwu clicks then let FunctionActivateMgr veto opening the child view.
 */
using UnityEngine;
using System;
using static Utils;
using arena.msg;
using cfg;
using Net;

public class ArenaPanel : View
{
    private GameObject btn_zhuying;
    
    private GameObject btn_biwu_inactive;
    private GameObject btn_tianTi_inactive;
    private GameObject btn_junTuan_inactive;

    private GameObject btn_tianTi_active;
    private GameObject btn_biwu_active;
    private GameObject btn_junTuan_active;


    protected override void onInit()
    {
        layer = LAYER_DIALOG;

        // Both buttons in a pair call the same handler, so the locked button still reaches the
        // FunctionActivateMgr check, which can then explain the lock to the player.
        UIEventListener.Get(btn_zhuying).onClick = this.OnClickZhuying;        
        UIEventListener.Get(btn_tianTi_inactive).onClick = this.OnClickTianTi;
        UIEventListener.Get(btn_biwu_inactive).onClick = this.OnClickBiwu;
        UIEventListener.Get(btn_tianTi_active).onClick = this.OnClickTianTi;
        UIEventListener.Get(btn_biwu_active).onClick = this.OnClickBiwu;

        // Juntuanzhan has no locked state here: its inactive button is hidden for good, and only
        // the active button is wired.
        btn_junTuan_inactive.SetActive(false);
        UIEventListener.Get(btn_junTuan_active).onClick = this.OnClickJuntuanzhan;
    }
    
    protected override void onDestroy()
    {

    }

    protected override void onShow(object param = null, Type childView = null)
    {
        if (FunctionActivateEvent.OnOpenArena != null)
        {
            FunctionActivateEvent.OnOpenArena();
        }

        Singleton<AudioMgr>.Instance.PlayUIAppear();

        // Exactly one button of each pair is visible: the active one when Level >= the open level,
        // the inactive one otherwise.
        btn_biwu_active.SetActive(Singleton<RoleMgr>.Instance.Level >= Consts.BI_WU_OPEN_LEVEL);
        btn_biwu_inactive.SetActive(Singleton<RoleMgr>.Instance.Level < Consts.BI_WU_OPEN_LEVEL);
        btn_tianTi_active.SetActive(Singleton<RoleMgr>.Instance.Level >= Consts.TIAN_TI_OPEN_LEVEL);
        btn_tianTi_inactive.SetActive(Singleton<RoleMgr>.Instance.Level < Consts.TIAN_TI_OPEN_LEVEL);
    }

    protected override void onHide(Type childView = null)
    {

    }

    private void OnClickZhuying(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();

        // Hides this dialog before showing MainPanel, so the hub does not stay open underneath it.
        Hide();
        ViewManager.GetInstance().ShowView<MainPanel>();
    }

    private void OnClickTianTi(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();

        // A false result stops the child view from opening.
        if (!Singleton<FunctionActivateMgr>.Instance.CheckTiantiLimit(true))
        {
            return;
        }

        this.ShowChildView<JJCPanel>();        
    }    
    
    private void OnClickBiwu(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();

        if (!Singleton<FunctionActivateMgr>.Instance.CheckBiwuLimit(true))
        {
            return;
        }

        this.ShowChildView<BiwuPanel>();
    }

    private void OnClickJuntuanzhan(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        this.ShowChildView<JuntuanzhanMainPanel>();
    }

    protected override void Awake()
    {
        base.Awake();

        // The paths must match the prefab's hierarchy; a missing child makes Find return null, and
        // reading .gameObject from it throws.
        btn_zhuying = this.transform.Find("back/btn_zhuying").gameObject;

        btn_biwu_inactive = this.transform.Find("btn_biwu_inactive").gameObject;
        btn_tianTi_inactive = this.transform.Find("btn_tianTi_inactive").gameObject;
        btn_junTuan_inactive = this.transform.Find("btn_junTuan_inactive").gameObject;

        btn_tianTi_active = this.transform.Find("btn_tianTi_active").gameObject;
        btn_biwu_active = this.transform.Find("btn_biwu_active").gameObject;
        btn_junTuan_active = this.transform.Find("btn_junTuan_active").gameObject;

        ViewManager.GetInstance().addView(this);    
    }
}
