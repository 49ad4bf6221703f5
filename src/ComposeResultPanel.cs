/*
 * Shows the result popup after a hero or an equipment piece has been composed. Awake finds the
 * child widgets by path and registers the view with ViewManager, and onInit binds the click
 * handlers. onShow takes a ComposeContext, fills the name, icon and frame from config, then plays
 * the popup animation. OK or a background click plays the hide animation and then calls Hide, with
 * mHiding blocking repeat clicks. A click on the frame opens the matching hero or equipment detail
 * panel.
 */
using UnityEngine;
using System.Collections;
using System;
using battlelogic;

public class ComposeResultPanel : View
{
    /// <summary>
    /// Set by onShow. fillInfo and OnClickIcon read its type to choose between hero and equipment
    /// lookups, so a frame click before the first show would find it null.
    /// </summary>
    private ComposeContext mComposeContext;
    /// <summary>
    /// Cleared on each show and set on the first close click. It stops a second click from starting
    /// another hide animation and a second Hide.
    /// </summary>
    private bool mHiding;

    private GameObject m_main;
    private GameObject btn_ok;
    private GameObject m_caption_equip;
    private GameObject m_caption_hero;
    private GameObject m_icon;
    private GameObject m_frame;
    private GameObject txt_name;

    protected override void onInit()
    {
        layer = LAYER_DIALOG;
        // The OK button and the panel's own root both close the panel. A click on the frame opens
        // details instead.
        UIEventListener.Get(btn_ok).onClick = OnClickOK;
        UIEventListener.Get(this.gameObject).onClick = OnClickClose;
        UIEventListener.Get(m_frame).onClick = OnClickIcon;
    }

    protected override void onDestroy()
    {

    }

    protected override void onShow(object param = null, Type childView = null)
    {
        // Without a context there is nothing to display, so the panel closes at once.
        if (param == null)
        {
            Hide();
            return;
        }
        this.mHiding = false;
        // The cast throws if param is any type other than ComposeContext.
        this.mComposeContext = (ComposeContext)param;
        this.fillInfo();

        this.m_main.transform.localScale = Vector3.one;
        StartCoroutine(Utils.ShowPopupWindow(m_main));
    }

    protected override void onHide(Type childView = null)
    {

    }

    private void fillInfo()
    {
        // Only Hero and Equip are handled. Each branch fills the name, icon and quality frame from
        // config and shows its own caption while hiding the other one.
        if (mComposeContext.type == ComposeContext.ComposeType.Hero)
        {
            cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(this.mComposeContext.id);
            cfg.HeroModelCfg heroModelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);
            SetLabelText(txt_name, heroCfg.name);
            SetUISpriteName(m_icon, heroModelCfg.headAtlas, heroModelCfg.headSprite);
            SetUISpriteName(m_frame, HeroMgr.GetHeadFrameName(heroCfg.quality));
            this.m_caption_hero.SetActive(true);
            this.m_caption_equip.SetActive(false);
        }
        else if (mComposeContext.type == ComposeContext.ComposeType.Equip)
        {
            cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(this.mComposeContext.id);
            SetLabelText(txt_name, equipCfg.name);
            SetUISpriteName(m_icon, equipCfg.atlas, equipCfg.picPath);
            SetUISpriteName(m_frame, EquipmentMgr.GetEquipFrameAtlasSprite(equipCfg.quality));
            this.m_caption_hero.SetActive(false);
            this.m_caption_equip.SetActive(true);
        }
    }

    void OnClickOK(GameObject go)
    {
        if (this.mHiding)
        {
            return;
        }
        Singleton<AudioMgr>.Instance.PlayClickButton();

        StartCoroutine(this.hideAnim());
        this.mHiding = true;
    }

    void OnClickClose(GameObject go)
    {
        if (this.mHiding)
        {
            return;
        }
        Singleton<AudioMgr>.Instance.PlayClickButton();

        StartCoroutine(this.hideAnim());
        this.mHiding = true;
    }

    /// <summary>
    /// Hide runs only after the hide animation coroutine has finished, so the view stays active
    /// while the animation plays.
    /// </summary>
    IEnumerator hideAnim()
    {
        this.m_main.transform.localScale = Vector3.one;
        yield return StartCoroutine(Utils.HidePopupWindow(m_main));
        Hide();
    }

    void OnClickIcon(GameObject go)
    {
        // Opens a detail view for the composed id. Heroes get a fresh HeroInfo built from the id.
        // Equipment gets an EquipContext carrying it as equipTypeId.
        if (this.mComposeContext.type == ComposeContext.ComposeType.Hero)
        {
            ViewManager.GetInstance().ShowModalView<HeroInfoPanel>(-1, new HeroInfo(this.mComposeContext.id));
        }
        else if (mComposeContext.type == ComposeContext.ComposeType.Equip)
        {
            EquipContext ec = new EquipContext();
            ec.equipTypeId = this.mComposeContext.id;
            ViewManager.GetInstance().ShowModalView<EquipmentInfoPanel>(-1, ec);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Children are looked up by fixed paths. If a path is missing, Find returns null and
        // reading gameObject then throws, so renaming a child in the prefab breaks Awake.
        this.m_main = this.transform.Find("m_main").gameObject;
        this.btn_ok = this.transform.Find("m_main/btn_ok").gameObject;
        this.m_caption_equip = this.transform.Find("m_main/m_caption_equip").gameObject;
        this.m_caption_hero = this.transform.Find("m_main/m_caption_hero").gameObject;
        this.m_icon = this.transform.Find("m_main/result/m_icon").gameObject;
        this.m_frame = this.transform.Find("m_main/result/m_frame").gameObject;
        this.txt_name = this.transform.Find("m_main/result/txt_name").gameObject;
        ViewManager.GetInstance().addView(this);
    }
}

/// <summary>
/// The meaning of id follows type. It is a HeroCfg id when type is Hero and an EquipmentCfg id when
/// type is Equip, which is how fillInfo and OnClickIcon read it.
/// </summary>
public sealed class ComposeContext
{
    public ComposeType type;
    public int id;
    public enum ComposeType
    {
        Hero,
        Equip
    };
}
