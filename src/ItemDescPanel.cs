/*
 * Shows a popup describing one item, whose id is passed as onShow's param: icon, frame, name,
 * description and owned count. Fragment items show the count against the number needed to build
 * their hero or equipment, and other items show a plain count. Closing, by the close button or the
 * panel's root, runs a hide animation once, guarded by mHiding.
 */
using UnityEngine;
using System.Collections;
using System;
using cfg;
using System.Collections.Generic;


public class ItemDescPanel : View
{
	/// <summary>
	/// Item id unboxed from onShow's param and read by fillInfo.
	/// </summary>
	private int mItemId;
	private bool mHiding = false;
	private Color mInitOwnColor;

	private GameObject m_main;
	private GameObject txt_item_desc;
	private GameObject m_item_icon;
	private GameObject m_frame;
	private GameObject m_frag_mask;
	private GameObject txt_item_amount;
	private GameObject txt_item_name;
	private GameObject btn_close;

	public ItemDescPanel()
	{

	}
	
	protected override void onInit()
    {
		layer = LAYER_TOP_DIALOG;
		UIEventListener.Get(btn_close).onClick = OnClickClose;
		UIEventListener.Get(this.gameObject).onClick = OnClickClose;
		// Color captured before any recoloring so it can be restored after red has been shown.
		mInitOwnColor = txt_item_amount.GetComponent<UILabel>().color;
	}

	protected override void onDestroy()
    {
	}

    protected override void onShow(object param=null, Type childView=null)
	{
		// Without an id there is nothing to show, so the panel hides at once.
		if (param == null)
		{
			Hide();
			return;
		}
		
		m_main.transform.localScale = Vector3.one;
		StartCoroutine( Utils.ShowPopupWindow( m_main ) );
		mHiding = false;
		
		Singleton<AudioMgr>.Instance.PlayUIAppear();
		// The param must be a boxed int; any other type makes the cast throw.
		mItemId = (int)param;
		fillInfo();
	}
	
	protected override void onHide(Type childView=null)
	{
		// Cancels a show or hide animation that is still running.
		StopAllCoroutines();
	}
	
	private void OnClickClose( GameObject go )
	{
		// A second click during the hide animation is ignored; onShow clears the flag.
		if (mHiding)
			return;
		Singleton<AudioMgr>.Instance.PlayClickButton();
		StartCoroutine(hideAnim());
		mHiding = true;
	}
	
	private IEnumerator hideAnim()
	{
		m_main.transform.localScale = Vector3.one;
		yield return StartCoroutine( Utils.HidePopupWindow( m_main ) );
		Hide();
	}
	
	private void fillInfo()
	{
		cfg.ItemsCfg itemCfg = cfg.ItemsCfg.Get(mItemId);
		View.SetUISpriteName(m_item_icon, itemCfg.iconAtlas, itemCfg.iconSprite);
		View.SetUISpriteName(m_frame, ItemMgr.GetItemFrameSpriteName(mItemId));
		View.SetLabelText(txt_item_name, itemCfg.name);
		View.SetLabelText(txt_item_desc, itemCfg.description);
		// Only hero and equipment fragments count as fragments here; the overlay sprite is still
		// chosen from the type when the overlay is hidden.
		bool isFragItem = itemCfg.type == (int)ItemTypeDef.ITYPE_EQUIPFRAG || itemCfg.type == (int)ItemTypeDef.ITYPE_HEROFRAG;
		m_frag_mask.SetActive(isFragItem);
		View.SetUISpriteName(m_frag_mask, ItemMgr.GetFragAtlasSprite(itemCfg.type));
		int itemNum = Singleton<ItemMgr>.Instance.GetItemNum(mItemId);
		if (isFragItem)
		{
			// An equipment fragment whose equipment needs 20, with 20 owned, shows "20/20" in the
			// normal color.
			int needItemNum = 0;
			if (itemCfg.type == (int)ItemTypeDef.ITYPE_EQUIPFRAG)
			{
				int equipTypeId = Singleton<ItemMgr>.Instance.GetEquipTypeIdFromEquipFragId(mItemId);
				needItemNum = EquipmentCfg.Get(equipTypeId).synthesisItemNum;
			}
			else if (itemCfg.type == (int)ItemTypeDef.ITYPE_HEROFRAG)
			{
				int heroTypeId = Singleton<ItemMgr>.Instance.GetHeroTypeIdFromHeroFragId(mItemId);
				needItemNum = HeroCfg.Get(heroTypeId).heroFragNeedAmount;
			}
			// Normal color when the count meets or exceeds the need; otherwise
			// shows red.
			View.SetLabelText(txt_item_amount, itemNum + "/" + needItemNum, itemNum >= needItemNum ? mInitOwnColor : Color.red);
		}
		else
		{
			// Non-fragment items show a bare count, red only when none is owned.
			View.SetLabelText(txt_item_amount, itemNum.ToString(), itemNum > 0 ? mInitOwnColor : Color.red);
		}
	}
	
	protected override void Awake()
    {
		base.Awake();
		m_main = base.transform.Find("m_main").gameObject;
		txt_item_desc = base.transform.Find("m_main/des/txt_item_desc").gameObject;
		m_item_icon = base.transform.Find("m_main/ico/m_item_icon").gameObject;
		m_frame = base.transform.Find("m_main/ico/m_frame").gameObject;
		m_frag_mask = base.transform.Find("m_main/ico/m_frag_mask").gameObject;
		txt_item_amount = base.transform.Find("m_main/info/own/txt_item_amount").gameObject;
		txt_item_name = base.transform.Find("m_main/info/txt_item_name").gameObject;
		btn_close = base.transform.Find("m_main/btn_close").gameObject;

        // Registers with ViewManager after the widget lookups.
        ViewManager.GetInstance().addView(this);
	}
}
