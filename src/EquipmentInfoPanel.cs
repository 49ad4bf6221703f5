/*
 * Shows a read-only card for one equipment inside a popup with show and hide animations: its
 * positive stats, quality sprites, name with level, level cap and extra attribute text. onShow
 * takes an EquipContext. An equipId above zero looks up an owned item at its level; otherwise the
 * equipTypeId config is shown at level 0. Clicking the panel itself or the close button starts the
 * hide animation, which ends by calling Hide, and mHiding stops a second click from starting it
 * again.
 */
using UnityEngine;
using System.Collections;
using cfg;

public class EquipmentInfoPanel : View
{


    //装备升阶上限
    private const int TXT_EQUIP_UPGRADE_MAX_LEVEL = 520;
    private const int TXT_BINGLI_LABEL = 97;//兵力：
    private const int TXT_WULI_LABEL = 98;//武力：
    private const int TXT_ZHILI_LABEL = 99;//智力：
    #region 属性
    /// <summary>
    /// Set while the hide animation runs and reset in onShow.
    /// </summary>
    private bool mHiding;
    private EquipContext mEquipContext;
    #endregion

    #region UI

    #region Fields
    private GameObject m_main;
    private GameObject btn_close;
    private GameObject txt_equip_name;
    private GameObject txt_upgrade_max;
    private GameObject m_equip_frame;
    private GameObject m_equip_icon;
    private GameObject[] m_equip_props;
    private GameObject m_equip_propsObj;
    private GEquipProp grp_attribute_1;
    private GEquipProp grp_attribute_2;
    private GameObject txt_add_prop_desc;
    private GameObject m_equip_rank;
    #endregion

    protected override void Awake()
    {
        base.Awake();
        m_main = transform.Find("m_main").gameObject;
        btn_close = transform.Find("m_main/GameObject/btn_close").gameObject;
        txt_equip_name = transform.Find("m_main/GameObject/GameObject/txt_equip_name").gameObject;
        txt_upgrade_max = transform.Find("m_main/GameObject/GameObject/txt_upgrade_max").gameObject;
        m_equip_frame = transform.Find("m_main/GameObject/GameObject/m_equip_frame").gameObject;
        m_equip_icon = transform.Find("m_main/GameObject/GameObject/m_equip_icon").gameObject;
        m_equip_props = transform.Find("m_main/GameObject/m_equip_props").gameObject.GetComponent<UIGameObjectList>().objects;
        m_equip_propsObj = transform.Find("m_main/GameObject/m_equip_props").gameObject;
        grp_attribute_1 = View.AddComponentIfNotExist<GEquipProp>(transform.Find("m_main/GameObject/m_equip_props/grp_attribute_1").gameObject);
        grp_attribute_2 = View.AddComponentIfNotExist<GEquipProp>(transform.Find("m_main/GameObject/m_equip_props/grp_attribute_2").gameObject);
        txt_add_prop_desc = transform.Find("m_main/GameObject/m_equip_props/txt_add_prop_desc").gameObject;
        m_equip_rank = transform.Find("m_main/GameObject/m_equip_rank").gameObject;


        ViewManager.GetInstance().addView(this);
    }
    #endregion

    #region 产生新对象
    #endregion

    #region View 接口
    public EquipmentInfoPanel()
    {
    }

    protected override void onInit()
    {
        layer = LAYER_TOP_DIALOG;

        // A click anywhere on the panel's root object closes the popup, not only a click on the
        // close button.
        UIEventListener.Get(gameObject).onClick = new UIEventListener.VoidDelegate(OnClickHide);
        UIEventListener.Get(btn_close).onClick = new UIEventListener.VoidDelegate(OnClickHide);
    }

    protected override void onDestroy()
    {
        
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        if (param == null)
        {
            Hide();
            return;
        }

        // Resets state that a previous hide may have left: the guard flag and the scale, which the
        // popup animations can change.
        mHiding = false;
        m_main.transform.localScale = Vector3.one;

        StartCoroutine(Utils.ShowPopupWindow(m_main));

        mEquipContext = (EquipContext)param;
        fillEquipInfo();


    }

    protected override void onHide(System.Type childView = null)
    {
        // Stops the show or hide animation if the panel is hidden while it still runs.
        StopAllCoroutines();
    }
    #endregion

    #region private methods 私有方法
    private void fillEquipInfo()
    {
        Equip equip = null;
        // An equipId of 0 or below means no owned item. The card then uses the equipTypeId config
        // at level 0, so the name gets no level suffix.
        if (mEquipContext.equipId > 0)
        {
            equip = Singleton<EquipmentMgr>.Instance.GetEquip(mEquipContext.equipId);
        }
        int equipLev = equip == null ? 0 : equip.level;
        //装备信息
        EquipmentCfg eCfg = EquipmentCfg.Get(equip == null ? mEquipContext.equipTypeId : equip.typeId);

        //武力
        int wuli = EquipmentMgr.GetWuli(eCfg.id, equipLev);
        //智力
        int zhili = EquipmentMgr.GetZhili(eCfg.id, equipLev);
        //兵力
        int bingli = EquipmentMgr.GetBingli(eCfg.id, equipLev);

        // Only positive stats get a row, packed from slot 0 in the order bingli, wuli, zhili; the
        // loop below hides the rows after them.
        int i = 0;
        if (bingli > 0)
        {
            GEquipProp prop = m_equip_props[i].GetComponent<GEquipProp>();
            //兵力
            prop.txt_label.SetActive(true);
            prop.txt_prop.SetActive(true);
            View.SetLabelText(prop.txt_label, Utils.GetString(TXT_BINGLI_LABEL));
            View.SetLabelText(prop.txt_prop, "+" + bingli);
            ++i;
        }
        if (wuli > 0)
        {
            GEquipProp prop = m_equip_props[i].GetComponent<GEquipProp>();
            prop.txt_label.SetActive(true);
            prop.txt_prop.SetActive(true);
            View.SetLabelText(prop.txt_label, Utils.GetString(TXT_WULI_LABEL));
            View.SetLabelText(prop.txt_prop, "+" + wuli);
            ++i;
        }
        if (zhili > 0)
        {
            GEquipProp prop = m_equip_props[i].GetComponent<GEquipProp>();
            prop.txt_label.SetActive(true);
            prop.txt_prop.SetActive(true);
            View.SetLabelText(prop.txt_label, Utils.GetString(TXT_ZHILI_LABEL));
            View.SetLabelText(prop.txt_prop, "+" + zhili);
            ++i;
        }

        for(int idx = i; idx < m_equip_props.Length; ++idx)
        {
            GEquipProp prop = m_equip_props[idx].GetComponent<GEquipProp>();
            prop.txt_label.SetActive(false);
            prop.txt_prop.SetActive(false);
        }
        

        View.SetUISpriteName(m_equip_rank, EquipmentMgr.GetEquipLabelAtlasSprite(eCfg.quality), false);
        View.SetUISpriteName(m_equip_frame, EquipmentMgr.GetEquipFrameAtlasSprite(eCfg.quality), false);
        View.SetUISpriteName(m_equip_icon, eCfg.atlas, eCfg.picPath, false);
        View.SetLabelText(txt_equip_name, EquipmentMgr.GetEquipQualityColorString(eCfg.quality) + eCfg.name + (equipLev > 0 ? " +" + equipLev : string.Empty), Color.white);
        // The level cap text is the string table entry formatted with eCfg.maxLevel.
        View.SetLabelText(txt_upgrade_max, Utils.GetString(TXT_EQUIP_UPGRADE_MAX_LEVEL, eCfg.maxLevel));
        View.SetLabelText(txt_add_prop_desc, eCfg.extraAttributeDesc);
    }
    //隐藏事件
    private void OnClickHide(GameObject go)
    {
        // Ignores clicks while a hide animation is already running.
        if (mHiding)
            return;
        Singleton<AudioMgr>.Instance.PlayClickButton();

        mHiding = true;

        StartCoroutine(hideAnim());
    }
    private IEnumerator hideAnim()
    {
        // The hide animation starts from full scale.
        m_main.transform.localScale = Vector3.one;
        yield return StartCoroutine(Utils.HidePopupWindow(m_main));
        Hide();
    }
    #endregion
}
/// <summary>
/// Parameter for EquipmentInfoPanel.onShow. Set equipId for an owned item, or leave it at 0 and set
/// equipTypeId to preview a type.
/// </summary>
public sealed class EquipContext
{
    public int equipTypeId;
    public int equipId;
    public long heroId;
}
