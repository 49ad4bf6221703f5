/*
 * Shows a popup for one item, hero or equipment: its icon, frame, name and owned count, followed
 * by where it can be obtained. A DropFromContext passed to onShow chooses whether fillItem,
 * fillHero or fillEquip runs. Each reads its config row, fills the header widgets and passes the
 * row's dropFrom id to fillDropFromInfo, which shows either one description line or one slot per
 * stage. Each stage slot's link button carries its stage id, so OnClickDropFromLink can hide this
 * popup and open ZhanyiPanel at that stage. Closing plays a hide animation, and a guard makes
 * repeated clicks start it only once.
 */
using UnityEngine;
using System.Collections;
using System;
using cfg;
using System.Collections.Generic;
using packages.msg;


public class DropFromPanel : View
{
	/// <summary>
	/// Text ids looked up through Utils.GetString to prefix a stage's name by its chapter type;
	/// TXT_LEFT_TIMES is formatted with the remaining and total fight counts.
	/// </summary>
	private const int TXT_PUTONG = 977;
	private const int TXT_JINGYING = 978;
	private const int TXT_ZHUANJI = 979;
	private const int TXT_JINQIAN = 980;
	private const int TXT_JINGYAN = 981;
	private const int TXT_LEFT_TIMES = 982;
	
	/// <summary>
	/// Set once a close is under way so further clicks are ignored until the next onShow clears it.
	/// </summary>
	private bool mHiding = false;
	/// <summary>
	/// Static, so it outlives a single show: onShow with a null param reuses the last context given
	/// to any instance.
	/// </summary>
	private static DropFromContext mDropFromContext;
	/// <summary>
	/// Label color captured before any recoloring, used to restore the normal look after red has
	/// been applied.
	/// </summary>
	private Color mInitOwnColor;

	private GameObject m_main;
	private GameObject btn_close;
	private GameObject[] m_drop_froms;
	private GameObject m_drop_fromsObj;
	private GDropFromInfo grp_drop_from_1;
	private GDropFromInfo grp_drop_from_2;
	private GDropFromInfo grp_drop_from_3;
	private GameObject m_icon;
	private GameObject m_frame;
	private GameObject m_frag_mask;
	private GameObject txt_name;
	private GameObject txt_item_amount;
	private GameObject txt_drop_desc;
	
	public DropFromPanel()
	{

	}
	
	protected override void onInit()
    {
		layer = LAYER_TOP_DIALOG;
		// Clicking the panel's own root object, not just the close button, also closes it.
		UIEventListener.Get(this.gameObject).onClick = OnClickClose;
		UIEventListener.Get(btn_close).onClick = OnClickClose;
		// Relies on the child lookups in Awake having already set txt_item_amount.
		mInitOwnColor = txt_item_amount.GetComponent<UILabel>().color;
	}

	protected override void onDestroy()
    {
	}

    protected override void onShow(object param=null, Type childView=null)
	{
        if (param != null)
        {
            mDropFromContext = (DropFromContext)param;
        }

        // With no context ever set, nothing is filled and no show animation starts.
        if (mDropFromContext == null)
        {
            return;
        }
	
		m_main.transform.localScale = Vector3.one;
		StartCoroutine( Utils.ShowPopupWindow( m_main ) );
		mHiding = false;
		// An IdType outside these three cases leaves the widgets as the previous show filled them.
		if (mDropFromContext.IdType == DropFromContext.IDType.Item)
		{
			fillItem();
		}
		else if (mDropFromContext.IdType == DropFromContext.IDType.Hero)
		{
			fillHero();
		}
		else if (mDropFromContext.IdType == DropFromContext.IDType.Equip)
		{
			fillEquip();
		}
	}
	
	protected override void onHide(Type childView=null)
	{
		// Stopping coroutines cancels a running show or hide animation, and m_main is put back to
		// scale one in case a stopped animation had changed it.
		StopAllCoroutines();
		m_main.transform.localScale = Vector3.one;
	}
	
	private void OnClickClose( GameObject go )
	{
		if (mHiding)
			return;
		Singleton<AudioMgr>.Instance.PlayClickButton();
		StartCoroutine(hideAnim());
		mHiding = true;
	}
	
	private IEnumerator hideAnim()
	{
		m_main.transform.localScale = Vector3.one;
		// Waits for the hide animation to finish before the view is actually hidden.
		yield return StartCoroutine( Utils.HidePopupWindow( m_main ) );
		Hide();
	}
	
	private void fillItem()
	{
		int itemId = mDropFromContext.id;
		cfg.ItemsCfg itemCfg = cfg.ItemsCfg.Get(itemId);
		View.SetUISpriteName(m_icon, itemCfg.iconAtlas, itemCfg.iconSprite);
		View.SetLabelText(txt_name, itemCfg.name);
		// The fragment overlay appears for every item type other than ITYPE_ITEM, and its sprite
		// is chosen from the type even when the overlay is hidden.
		m_frag_mask.SetActive(itemCfg.type != (int)ItemTypeDef.ITYPE_ITEM);
		View.SetUISpriteName(m_frag_mask, ItemMgr.GetFragAtlasSprite(itemCfg.type));
		int itemNum = Singleton<ItemMgr>.Instance.GetItemNum(itemId);
		// Stays 0 for items that are neither hero nor equipment fragments, so their label reads
		// like "5/0".
		int needItemNum = 0;
		// Fragments take their frame from the quality of the hero or equipment they build and
		// their target count from that config, so a hero fragment whose hero needs 30, with 12
		// owned, shows "12/30".
		if (itemCfg.type == (int)ItemTypeDef.ITYPE_HEROFRAG)
		{
			int heroTypeId = Singleton<ItemMgr>.Instance.GetHeroTypeIdFromHeroFragId(itemId);
			View.SetUISpriteName(m_frame, HeroMgr.GetHeadFrameName(HeroCfg.Get(heroTypeId).quality));
			needItemNum = HeroCfg.Get(heroTypeId).heroFragNeedAmount;
		}
		else if (itemCfg.type == (int)ItemTypeDef.ITYPE_EQUIPFRAG)
		{
			int equipTypeId = Singleton<ItemMgr>.Instance.GetEquipTypeIdFromEquipFragId(itemId);
			View.SetUISpriteName(m_frame, EquipmentMgr.GetEquipFrameAtlasSprite(EquipmentCfg.Get(equipTypeId).quality));
			needItemNum = EquipmentCfg.Get(equipTypeId).synthesisItemNum;
		}
		else
		{
			View.SetUISpriteName(m_frame, ItemMgr.GetItemFrameSpriteName(itemId));
		}
		// Red unless the count meets the need: owning exactly 10 of 10 shows normal, and for plain
		// items any count above 0 shows normal.
		View.SetLabelText(txt_item_amount, itemNum + "/" + needItemNum, itemNum >= needItemNum && itemNum > 0 ? mInitOwnColor : Color.red);
		fillDropFromInfo(itemCfg.dropFrom);
	}
	
	private void fillHero()
	{
		int heroTypeId = mDropFromContext.id;
		cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(heroTypeId);
		cfg.HeroModelCfg advModelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);
		
		View.SetUISpriteName(m_icon, advModelCfg.headAtlas, advModelCfg.headSprite);
		View.SetUISpriteName(m_frame, HeroMgr.GetHeadFrameName(heroCfg.quality));
		View.SetLabelText(txt_name, heroCfg.name);
		m_frag_mask.SetActive(false);
		// Heroes and equipment show a bare count, red only when none are owned.
		int ownAmount = Singleton<HeroMgr>.Instance.GetHeroNumByTypeId(heroTypeId);
		View.SetLabelText(txt_item_amount, ownAmount.ToString(), ownAmount > 0 ? mInitOwnColor : Color.red);
		fillDropFromInfo(heroCfg.dropFrom);
	}
	
	private void fillEquip()
	{
		int equipTypeId = mDropFromContext.id;
		cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(equipTypeId);
		View.SetUISpriteName(m_icon, equipCfg.atlas, equipCfg.picPath);
		View.SetUISpriteName(m_frame, EquipmentMgr.GetEquipFrameAtlasSprite(equipCfg.quality));
		View.SetLabelText(txt_name, equipCfg.name);
		m_frag_mask.SetActive(false);
		int ownAmount = Singleton<EquipmentMgr>.Instance.GetEquipNumByTypeId(equipTypeId);
		View.SetLabelText(txt_item_amount, ownAmount.ToString(), ownAmount > 0 ? mInitOwnColor : Color.red);
		fillDropFromInfo(equipCfg.dropFrom);
	}
	
	private void fillDropFromInfo(int dropFromId)
	{
		// A dropFrom id of 0 or less means no source is configured, so both the description and
		// the stage list are hidden.
		if (dropFromId > 0)
		{
			m_drop_fromsObj.SetActive(true);
			cfg.DropFromCfg dropFromCfg = cfg.DropFromCfg.Get(dropFromId);
			// Type 1 sources are shown as a single line of configured text instead of stage links.
			if (dropFromCfg.type == 1)
			{
				txt_drop_desc.SetActive(true);
				View.SetLabelText(txt_drop_desc, dropFromCfg.desc);
				m_drop_fromsObj.SetActive(false);
			}
			else
			{
				txt_drop_desc.SetActive(false);
				m_drop_fromsObj.SetActive(true);
				// Slots beyond the configured stages are hidden, and stages beyond the slot count
				// are not shown; with 2 stages and 3 slots, slots 0 and 1 are filled and slot 2 is
				// hidden.
				for (int i = 0; i < m_drop_froms.Length; ++i)
				{
					m_drop_froms[i].SetActive(i < dropFromCfg.stages.Count);
					if (i < dropFromCfg.stages.Count)
					{
						GDropFromInfo gDropFromInfo = m_drop_froms[i].GetComponent<GDropFromInfo>();
						int stageId = dropFromCfg.stages[i];
						// Decides whether the slot offers a link button or the invalid marker.
						bool isStageValid = Singleton<ChapterMgr>.Instance.IsStageValid(stageId);
						cfg.StageCfg stageCfg = cfg.StageCfg.Get(stageId);
						cfg.ChapterCfg chapterCfg = cfg.ChapterCfg.Get(stageCfg.chapterId);
						// The player's chapter and stage records may be absent, in which case no
						// remaining-times text is added.
						Chapter chapter = Singleton<ChapterMgr>.Instance.GetChapter(stageCfg.chapterId);
						Stage stage = null;
						if (chapter != null)
						{
							stage = chapter.GetStage(stageId);
						}
						string type = string.Empty;
						string js = string.Empty;
						// A chapter type not listed here leaves the prefix empty, so only the
						// stage name shows.
						switch (chapterCfg.type)
						{
							case ChapterType.PuTong:
								type = Utils.GetString(TXT_PUTONG);
								break;
							case ChapterType.YingXiong:
								type = Utils.GetString(TXT_JINGYING);
								break;
							case ChapterType.ZhuanJiXianren:
							case ChapterType.ZhuanJiShu:
							case ChapterType.ZhuanJiWei:
							case ChapterType.ZhuanJiWu:
								type = Utils.GetString(TXT_ZHUANJI);
								break;
							case ChapterType.JinQian:
								type = Utils.GetString(TXT_JINQIAN);
								break;
							case ChapterType.JingYan:
								type = Utils.GetString(TXT_JINGYAN);
								break;
						}
						// Only non-PuTong chapters show remaining attempts; with fightCount 3 and
						// kill 1 the text is formatted with 2 and 3.
						if (chapterCfg.type != ChapterType.PuTong)
						{
							if (stage != null)
							{
								js = Utils.GetString(TXT_LEFT_TIMES, new object[]{stage.fightCount - stage.kill, stage.fightCount});
							}
						}
						View.SetLabelText(gDropFromInfo.txt_drop_desc, type + stageCfg.name + js);
						gDropFromInfo.btn_link.SetActive(isStageValid);
						gDropFromInfo.m_invalid.SetActive(!isStageValid);
						// The stage id is stored on the button so the shared click handler can
						// tell which slot was pressed.
						UIContext.Attach(gDropFromInfo.btn_link, stageId);
						UIEventListener.Get(gDropFromInfo.btn_link).onClick = OnClickDropFromLink;
					}
				}
			}
		}
		else
		{
			m_drop_fromsObj.SetActive(false);
			txt_drop_desc.SetActive(false);
		}
	}

	private void OnClickDropFromLink( GameObject go )
	{
		Singleton<AudioMgr>.Instance.PlayClickButton();
		int stageId = UIContext.Get<int>(go);
		cfg.StageCfg stageCfg = cfg.StageCfg.Get(stageId);
		OpenStageContext openStageContext = new OpenStageContext();
		openStageContext.chapterId = stageCfg.chapterId;
		openStageContext.stageId = stageId;
		openStageContext.openFrom = OpenStageContext.OpenFrom.DropFrom;
		// This popup is hidden first, then ZhanyiPanel is shown as a child of the panel type
		// recorded in the context and is told it was opened from here.
		Hide();
		ViewManager.GetInstance().ShowChildView<ZhanyiPanel>(mDropFromContext.parentPanelType, -1, openStageContext);
	}

	protected override void Awake()
    {
		base.Awake();
		m_main = base.transform.Find("m_main").gameObject;
		btn_close = base.transform.Find("m_main/btn_close").gameObject;
		// The stage slots come from the UIGameObjectList on m_drop_froms, and the same object is
		// the container toggled in fillDropFromInfo.
		m_drop_froms = base.transform.Find("m_main/m_drop_froms").gameObject.GetComponent<UIGameObjectList>().objects;
		m_drop_fromsObj = base.transform.Find("m_main/m_drop_froms").gameObject;
		// Makes sure each of the three slot objects carries a GDropFromInfo.
		grp_drop_from_1 = View.AddComponentIfNotExist<GDropFromInfo>(base.transform.Find("m_main/m_drop_froms/grp_drop_from_1").gameObject);
		grp_drop_from_2 = View.AddComponentIfNotExist<GDropFromInfo>(base.transform.Find("m_main/m_drop_froms/grp_drop_from_2").gameObject);
		grp_drop_from_3 = View.AddComponentIfNotExist<GDropFromInfo>(base.transform.Find("m_main/m_drop_froms/grp_drop_from_3").gameObject);
		m_icon = base.transform.Find("m_main/ico/m_icon").gameObject;
		m_frame = base.transform.Find("m_main/ico/m_frame").gameObject;
		m_frag_mask = base.transform.Find("m_main/ico/m_frag_mask").gameObject;
		txt_name = base.transform.Find("m_main/ico/name/txt_name").gameObject;
		txt_item_amount = base.transform.Find("m_main/own/txt_item_amount").gameObject;
		txt_drop_desc = base.transform.Find("m_main/txt_drop_desc").gameObject;

        // Registers the view with ViewManager once its widgets are found.
        ViewManager.GetInstance().addView(this);
	}
}

/// <summary>
/// Tells DropFromPanel what to show: id is read as an item id, hero type id or equipment type id
/// depending on IdType, and parentPanelType is the panel that ZhanyiPanel opens under when a stage
/// link is clicked.
/// </summary>
public sealed class DropFromContext
{
	public int id;
	public Type parentPanelType;
	public IDType IdType;
	
	public enum IDType
	{
		Item,
		Equip,
		Hero,
	}
}
