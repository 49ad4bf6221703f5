/*
 * Binds a close button and two action buttons under xiace, and looks up six labels whose names
 * pair food and wuzi gains with money, wuzi and rmb costs. Close calls Hide, and the panel
 * registers itself with ViewManager in Awake.
 */
using UnityEngine;

public class JunTuanFarmPanel : View
{

    GameObject btn_close;
    GameObject btn_do_1;
    GameObject btn_do_2;
    GameObject txt_food_get_2;
    GameObject txt_wuzi_get_2;
    GameObject txt_rmb_cost_2;
    GameObject txt_food_get_1;
    GameObject txt_money_cost_1;
    GameObject txt_wuzi_cost_1;



    protected override void onInit()
    {
        // The three buttons found in Awake are bound here, so Awake must have run first or Get
        // receives null.
        UIEventListener.Get(btn_close).onClick = OnClickClose;
        UIEventListener.Get(btn_do_1).onClick = OnClickFarm1;
        UIEventListener.Get(btn_do_2).onClick = OnClickFarm2;
    }

    protected override void onDestroy()
    {

    }
    protected override void onShow(object param = null, System.Type childView = null)
    {

    }

    protected override void onHide(System.Type childView = null)
    {

    }

    void OnClickClose(GameObject go)
    {
        Hide();
    }

    void OnClickFarm1(GameObject go)
    {

    }

    void OnClickFarm2(GameObject go)
    {

    }

	protected override void Awake()
    {
        base.Awake();
        // Labels are looked up by full paths through the youcexinxi and zuocexinxi groups; if any
        // segment of a path changes, Find returns null and the .gameObject access throws.
        btn_close = transform.Find("btn_close").gameObject;
        btn_do_1 = transform.Find("xiace/btn_do_1").gameObject;
        btn_do_2 = transform.Find("xiace/btn_do_2").gameObject;
        txt_food_get_2 = transform.Find("youcexinxi/shuzhixinxi-1/txt_food_get_2").gameObject;
        txt_wuzi_get_2 = transform.Find("youcexinxi/shuzhixinxi-2/txt_wuzi_get_2").gameObject;
        txt_rmb_cost_2 = transform.Find("youcexinxi/shuzhixinxi-3/txt_rmb_cost_2").gameObject;
        txt_food_get_1 = transform.Find("zuocexinxi/shuzhixinxi-1/txt_food_get_1").gameObject;
        txt_money_cost_1 = transform.Find("zuocexinxi/shuzhixinxi-2/txt_money_cost_1").gameObject;
        txt_wuzi_cost_1 = transform.Find("zuocexinxi/shuzhixinxi-3/txt_wuzi_cost_1").gameObject;
        
        
        ViewManager.GetInstance().addView(this);
    }
}
