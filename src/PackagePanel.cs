/*
 * Shows the player's bag: a scrolling grid of owned items of type ITYPE_ITEM whose usage is
 * EXPLORE or NONE, plus a detail area for the selected one. onShow rebuilds the id list with
 * filter, lays it out with fillItems and selects the first entry. While the panel is shown it
 * listens to ItemEvent, so count changes update the list in place and item-use results open a
 * reward window. The selected id lives in mSelectItemId, and each grid slot carries its item id
 * through UIContext so clicks and refreshes can find it.
 */
using UnityEngine;
using System;
using cfg;
using packages.msg;
using System.Collections.Generic;


public class PackagePanel : View
{
	private const int TXT_ITEM_NUM_LABEL = 544;
	private const int TXT_USE_GET_STH = 826;
	
	/// <summary>
	/// Item ids in display order, one per visible grid slot; filter builds it in config order, and
	/// OnItemChanged appends or removes ids.
	/// </summary>
	private readonly List<int> mListItemIds = new List<int>();
	UIScrollPanel mUiScrollPanel;
	/// <summary>
	/// 0 means nothing is selected.
	/// </summary>
	private int mSelectItemId;

	private GameObject btn_back;
	private GameObject m_item_desc;
	private GameObject btn_use;
	private GameObject txt_item_name;
	private GameObject txt_item_num;
	private GameObject txt_item_desc;
	private GameObject m_item_icon;
	private GameObject m_item_frame;
	private GameObject scp_items;
	private GPackageCell m_cell;

	public PackagePanel()
	{
		
	}
	
	protected override void onInit()
    {
		UIEventListener.Get(btn_back).onClick = OnClickBack;
		UIEventListener.Get(btn_use).onClick = OnClickUse;
        mUiScrollPanel = scp_items.GetComponent<UIScrollPanel>();
	}

	protected override void onDestroy()
    {
	}

    protected override void onShow(object param=null, Type childView=null)
	{
        mSelectItemId = 0;
		// Subscribed on show and removed on hide, so events reach the panel only while it is
		// shown.
		ItemEvent.itemChangedEvent += OnItemChanged;
		ItemEvent.OnUseItem += OnUseItem;

		// Order matters: selectFirstItem reads the first cell, which fillItems must have created
		// from the list that filter built.
		filter();
        fillItems();
		selectFirstItem();
		
	}
	
	protected override void onHide(Type childView=null)
	{
		ItemEvent.itemChangedEvent -= OnItemChanged;
		ItemEvent.OnUseItem -= OnUseItem;
	}

	private void OnClickBack( GameObject go )
	{
        Singleton<AudioMgr>.Instance.PlayClickButton();
		Hide();
	}
	
	private void OnClickUse( GameObject go )
	{
        Singleton<AudioMgr>.Instance.PlayClickButton();
		ItemsCfg itemCfg = ItemsCfg.Get(mSelectItemId);

		// Direct and explore usages open another panel instead of using the item; NONE usage asks
		// ItemMgr to use it, and any result comes back through OnUseItem.
		if (itemCfg.usage == (int)ItemUsageDef.ITEMUSAGE_DIRECT)
		{
			this.ShowChildView<UpgradeSkillPanel>();
		}
		else if (itemCfg.usage == (int)ItemUsageDef.ITEMUSAGE_EXPLORE)
		{
			this.ShowChildView<HeroSearchPanel>();
		}
		else if (itemCfg.usage == (int)ItemUsageDef.ITEMUSAGE_NONE)
		{
			Singleton<ItemMgr>.Instance.UseItem(mSelectItemId);
		}

	}

	/// <summary>
	/// Keeps only items with a positive owned count, under the same type and usage rule that
	/// OnItemChanged applies.
	/// </summary>
	private void filter()
	{
		mListItemIds.Clear();
		List<cfg.ItemsCfg> itemsCfgList = cfg.ItemsCfg.GetAllList();
		foreach (var itemsCfg in itemsCfgList)
		{
			int itemNum = Singleton<ItemMgr>.Instance.GetItemNum(itemsCfg.itemId);
			if (itemNum <= 0)
			{
				continue;
			}

			if (itemsCfg.type == (int)ItemTypeDef.ITYPE_ITEM)
			{
				if (itemsCfg.usage == (int)ItemUsageDef.ITEMUSAGE_EXPLORE
				    || itemsCfg.usage == (int)ItemUsageDef.ITEMUSAGE_NONE)
				{
					mListItemIds.Add(itemsCfg.itemId);
				}
			}
		}

	}



    /// <summary>
    /// amount is treated as the item's new count: 0 removes it from the list, a new id is appended,
    /// and a known id has only its grid and, if it is selected, the description refreshed.
    /// </summary>
    void OnItemChanged(int itemId, int amount)
    {
		ItemsCfg itemCfg = ItemsCfg.Get(itemId);
		if (itemCfg.type != (int)ItemTypeDef.ITYPE_ITEM)
		{
			return;
		}
		// Changes to items this panel never lists are ignored.
		if (itemCfg.usage != (int)ItemUsageDef.ITEMUSAGE_EXPLORE
		    && itemCfg.usage != (int)ItemUsageDef.ITEMUSAGE_NONE)
		{
			return;
		}

        if (amount == 0)
        {
            mListItemIds.Remove(itemId);
            fillItems();
			// With the list empty there is nothing to select, so the description area, which holds
			// the use button, is hidden.
			if (mListItemIds.Count == 0)
			{
				mSelectItemId = 0;
				m_item_desc.SetActive(false);
			}
			else
			{
				// Selection moves to the first entry only if the removed item was the selected
				// one.
				if (mSelectItemId == itemId)
				{
					selectFirstItem();
				}
			}

        }
        else
        {
            if (!mListItemIds.Contains(itemId))
            {
                mListItemIds.Add(itemId);
                fillItems();
				// The first item to appear in an empty bag becomes the selection, since the
				// description area was hidden.
				if (mListItemIds.Count == 1)
				{
					selectFirstItem();
				}
            }
            else
            {
                bool found = false;
                // Only the matching slot is refreshed instead of rebuilding the grid; slots that
                // are inactive or lack a GPackageItemGrid are skipped.
                foreach (var cellGo in mUiScrollPanel.ListCell)
				{
					GPackageCell gPackageCell = cellGo.GetComponent<GPackageCell>();
					if (!gPackageCell)
					{
						continue;
					}
					foreach (var itemGridGo in gPackageCell.m_item_grids)
					{
						if (!itemGridGo.activeSelf)
						{
							continue;
						}
						GPackageItemGrid gPackageItemGrid = itemGridGo.GetComponent<GPackageItemGrid>();
						if (!gPackageItemGrid)
						{
							continue;
						}
						int tmpitemId = UIContext.Get<int>(itemGridGo);
						if (tmpitemId == itemId)
						{
							fillItemGrid(gPackageItemGrid, tmpitemId);
							found = true;
							break;
						}
					}
					if (found)
					{
						break;
					}
				}
				if (mSelectItemId == itemId)
				{
					fillItemDesc(itemId);
				}
            }

        }

    }

	private void OnUseItem(int itemId, packages.msg.DropDetail dropDetail)
	{
		// Opens the reward window modally with the drop details reported for the used item.
		GeneralRewardPanel.RewardContext rewardContext = new GeneralRewardPanel.RewardContext();
		rewardContext.dropDetail = dropDetail;
		ViewManager.GetInstance().ShowModalView<GeneralRewardPanel>(-1, rewardContext);
	}

	private void fillItemGrid(GPackageItemGrid gPackageItemGrid, int itemId)
	{
		int itemNum = Singleton<ItemMgr>.Instance.GetItemNum(itemId);
		cfg.ItemsCfg itemCfg = cfg.ItemsCfg.Get(itemId);
		View.SetLabelText(gPackageItemGrid.txt_item_num, Utils.GetString(TXT_ITEM_NUM_LABEL, itemNum));
		View.SetLabelText(gPackageItemGrid.txt_item_name, itemCfg.name);
		View.SetUISpriteName(gPackageItemGrid.m_item_frame, ItemMgr.GetItemFrameSpriteName(itemId));
		View.SetUISpriteName(gPackageItemGrid.m_item_icon, itemCfg.iconAtlas, itemCfg.iconSprite);
		// The item id is attached to the slot so OnClickItemGrid, updateSelect and OnItemChanged
		// can read it back.
		UIEventListener.Get(gPackageItemGrid.gameObject).onClick = OnClickItemGrid;
		UIContext.Attach(gPackageItemGrid.gameObject, itemId);
	}

	private void fillItems()
	{
		// Count of items still to place; each cell takes up to m_item_grids.Length of them. With 7
		// items and 3 grids per cell, the first two cells take items 0-5, the third fills its
		// first grid with item 6 and hides the other two, and the count drops to -2, ending the
		// loop. An empty list makes no cells.
		int itemNum = mListItemIds.Count;
		mUiScrollPanel.Clear();
		int idx = 0;
		while (itemNum > 0)
		{
			GameObject go = mUiScrollPanel.MakeCell();
			mUiScrollPanel.AddLast(go);
			GPackageCell gCell = go.GetComponent<GPackageCell>();
			for (int i = 0; i < gCell.m_item_grids.Length; ++i)
			{
				GPackageItemGrid gPackageItemGrid = gCell.m_item_grids[i].GetComponent<GPackageItemGrid>();
				if (i >= itemNum)
				{
					// Unused slots lose their attached id and are hidden, so lookups that skip
					// inactive slots never match them.
					UIContext.Dettach(gPackageItemGrid.gameObject);
					gCell.m_item_grids[i].SetActive(false);
				}
				else
				{
					gCell.m_item_grids[i].SetActive(true);
					int itemId = mListItemIds[idx];
					idx += 1;
					fillItemGrid(gCell.m_item_grids[i].GetComponent<GPackageItemGrid>(), itemId);

				}

			}
			itemNum -= gCell.m_item_grids.Length;
		}
		// Lays out the rebuilt cells in the scroll panel.
		mUiScrollPanel.ReRange();
	}
	
	private void OnClickItemGrid( GameObject go )
	{
		Singleton<AudioMgr>.Instance.PlayClickButton();
		int itemId = UIContext.Get<int>(go);
		fillItemDesc(itemId);
	}

	/// <summary>
	/// Highlights the active slot whose attached id matches mSelectItemId and clears the highlight
	/// on the rest.
	/// </summary>
	private void updateSelect()
	{
		foreach (var cellGo in mUiScrollPanel.ListCell)
		{
			GPackageCell gPackageCell = cellGo.GetComponent<GPackageCell>();
			foreach (var itemGridGo in gPackageCell.m_item_grids)
			{
				if (!itemGridGo.activeSelf)
				{
					continue;
				}
				int itemId = UIContext.Get<int>(itemGridGo);
				GPackageItemGrid gPackageItemGrid = itemGridGo.GetComponent<GPackageItemGrid>();
				gPackageItemGrid.m_select.SetActive(itemId == mSelectItemId);
			}
		}
	}

	private void fillItemDesc(int itemId)
	{
		// Showing an item's details is what makes it the selection.
		mSelectItemId = itemId;
		int itemNum = Singleton<ItemMgr>.Instance.GetItemNum(itemId);
		cfg.ItemsCfg itemCfg = cfg.ItemsCfg.Get(itemId);
		View.SetLabelText(txt_item_num, Utils.GetString(TXT_ITEM_NUM_LABEL, itemNum));
		View.SetLabelText(txt_item_name, itemCfg.name);
		View.SetUISpriteName(m_item_frame, ItemMgr.GetItemFrameSpriteName(itemId));
		View.SetUISpriteName(m_item_icon, itemCfg.iconAtlas, itemCfg.iconSprite);
		View.SetLabelText(txt_item_desc, itemCfg.description);
		updateSelect();
	}

	private void selectFirstItem()
	{
		// The first id sits in the first grid of the first cell because fillItems places items in
		// list order, so fillItems must have run before this.
		if (mListItemIds.Count > 0)
		{
			m_item_desc.SetActive(true);
			fillItemDesc(mListItemIds[0]);
			GameObject firstCellGo = mUiScrollPanel.ListCell.First.Value;
			GPackageCell gPackageCell = firstCellGo.GetComponent<GPackageCell>();
			if (gPackageCell)
			{
				GPackageItemGrid gPackageItemGrid = gPackageCell.m_item_grids[0].GetComponent<GPackageItemGrid>();
				if (gPackageItemGrid)
				{
					gPackageItemGrid.m_select.SetActive(true);
				}
			}
		}
		else
		{
			m_item_desc.SetActive(false);
		}
	}

	protected override void Awake()
	{
		base.Awake();
		btn_back = base.transform.Find("btn_back").gameObject;
		m_item_desc = base.transform.Find("m_item_desc").gameObject;
		btn_use = base.transform.Find("m_item_desc/btn_use").gameObject;
		txt_item_name = base.transform.Find("m_item_desc/txt_item_name").gameObject;
		txt_item_num = base.transform.Find("m_item_desc/txt_item_num").gameObject;
		txt_item_desc = base.transform.Find("m_item_desc/txt_item_desc").gameObject;
		m_item_icon = base.transform.Find("m_item_desc/m_item_icon").gameObject;
		m_item_frame = base.transform.Find("m_item_desc/m_item_frame").gameObject;
		scp_items = base.transform.Find("scp_items").gameObject;
		// Makes sure the template cell under scp_items carries a GPackageCell.
		m_cell = View.AddComponentIfNotExist<GPackageCell>(base.transform.Find("scp_items/panel/m_cell").gameObject);
        ViewManager.GetInstance().addView(this);
	}
}
