/*
 * Shows a scrollable collection grid of heroes or equipment, filtered by a hero quality tab or an
 * equipment type tab, with an owned/total counter above it. Awake looks up child objects by path,
 * and onInit tags each tab button with an int through UIContext and wires the click handlers.
 * onShow subscribes to the album change events and starts the fillAlbum coroutine, which builds
 * the list of config ids in mContents and resets the scroll panel with FillFunc. The mFilledHero
 * and mFilledEquip flags decide whether a change repaints the existing cells through updateAlbum
 * or rebuilds the whole list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using battlelogic;

public class AlbumPanel : View
{
    /// <summary>
    /// Selected equipment tab value, compared against EquipmentCfg.type. It starts at 0, which
    /// setEquipButtons maps to the wuqi button.
    /// </summary>
    private int mCurrentEquipToggle;
    /// <summary>
    /// Selected hero tab value, compared against HeroCfg.quality. It starts at 4, which
    /// setHeroButtons maps to the btn_5 pair.
    /// </summary>
    private int mCurrentHeroToggle = 4;
    /// <summary>
    /// True once the hero list for the current tab is built. Clearing it makes the next fill or
    /// change event rebuild the list instead of repainting cells in place.
    /// </summary>
    private bool mFilledHero;
    /// <summary>
    /// Equipment counterpart of mFilledHero, cleared on an equipment tab or type switch.
    /// </summary>
    private bool mFilledEquip;
    /// <summary>
    /// Set again in onShow so the first fill appears at once; later fills fade out and back in.
    /// </summary>
    private bool mFirstTime = true;

    /// <summary>
    /// Defaults to Hero, the first enum member, which matches the button state onInit sets.
    /// </summary>
    private AlbumType mAlbumType;

    private GameObject txt_info;
    private GameObject btn_back;

    private GameObject btn_equip_off;
    private GameObject btn_hero_off;
    private GameObject btn_equip_on;
    private GameObject btn_hero_on;

    private GameObject m_hero_select;
    private GameObject btn_1_on;
    private GameObject btn_3_on;
    private GameObject btn_2_on;
    private GameObject btn_5_on;
    private GameObject btn_4_on;
    private GameObject btn_1_off;
    private GameObject btn_3_off;
    private GameObject btn_2_off;
    private GameObject btn_5_off;
    private GameObject btn_4_off;

    private GameObject m_equip_select;
    private GameObject btn_wuqi_off;
    private GameObject btn_shuji_off;
    private GameObject btn_bingfu_off;
    private GameObject btn_zuoji_off;
    private GameObject btn_wuqi_on;
    private GameObject btn_shuji_on;
    private GameObject btn_bingfu_on;
    private GameObject btn_zuoji_on;

    private GameObject scp_album;
    private GAlbumRowCell m_cell;
    /// <summary>
    /// Grids per row. FillFunc maps row r and slot i to mContents[r * 5 + i], and the row count is
    /// derived from it.
    /// </summary>
    private readonly int CellNUM = 5;
    private UIScrollPanel2 mUIScrollPanel;
    /// <summary>
    /// Ordered config ids for the current tab; FillFunc reads a slot's id from it by position.
    /// </summary>
    private List<int> mContents;

    protected override void onInit()
    {
        // equip toggle
        UIContext.Attach(btn_wuqi_off, 0);
        // The attached int is the tab value matched against EquipmentCfg.type. Each on and off
        // pair shares a value, so either state resolves to the same tab. The order 0 wuqi, 1
        // shuji, 2 bingfu, 3 zuoji matches setEquipButtons.
        UIContext.Attach(btn_wuqi_on, 0);
        UIContext.Attach(btn_shuji_off, 1);
        UIContext.Attach(btn_shuji_on, 1);
        UIContext.Attach(btn_zuoji_off, 3);
        UIContext.Attach(btn_zuoji_on, 3);
        UIContext.Attach(btn_bingfu_off, 2);
        UIContext.Attach(btn_bingfu_on, 2);
        // hero toggle
        UIContext.Attach(btn_1_off, 0);
        // Buttons btn_1 to btn_5 carry quality values 0 to 4, matching the cases in
        // setHeroButtons.
        UIContext.Attach(btn_1_on, 0);
        UIContext.Attach(btn_2_off, 1);
        UIContext.Attach(btn_2_on, 1);
        UIContext.Attach(btn_3_off, 2);
        UIContext.Attach(btn_3_on, 2);
        UIContext.Attach(btn_4_off, 3);
        UIContext.Attach(btn_4_on, 3);
        UIContext.Attach(btn_5_off, 4);
        UIContext.Attach(btn_5_on, 4);

        // Both the on and off buttons call the same handler, which returns early when the value
        // equals the current tab.
        UIEventListener.Get(btn_1_off).onClick = OnClickHeroToggle;
        UIEventListener.Get(btn_2_off).onClick = OnClickHeroToggle;
        UIEventListener.Get(btn_3_off).onClick = OnClickHeroToggle;
        UIEventListener.Get(btn_4_off).onClick = OnClickHeroToggle;
        UIEventListener.Get(btn_5_off).onClick = OnClickHeroToggle;
        UIEventListener.Get(btn_1_on).onClick = OnClickHeroToggle;
        UIEventListener.Get(btn_2_on).onClick = OnClickHeroToggle;
        UIEventListener.Get(btn_3_on).onClick = OnClickHeroToggle;
        UIEventListener.Get(btn_4_on).onClick = OnClickHeroToggle;
        UIEventListener.Get(btn_5_on).onClick = OnClickHeroToggle;

        UIEventListener.Get(btn_back).onClick = OnClickBack;
        UIEventListener.Get(btn_wuqi_off).onClick = OnClickEquipToggle;
        UIEventListener.Get(btn_wuqi_on).onClick = OnClickEquipToggle;
        UIEventListener.Get(btn_shuji_off).onClick = OnClickEquipToggle;
        UIEventListener.Get(btn_shuji_on).onClick = OnClickEquipToggle;
        UIEventListener.Get(btn_zuoji_off).onClick = OnClickEquipToggle;
        UIEventListener.Get(btn_zuoji_on).onClick = OnClickEquipToggle;
        UIEventListener.Get(btn_bingfu_off).onClick = OnClickEquipToggle;
        UIEventListener.Get(btn_bingfu_on).onClick = OnClickEquipToggle;
        UIEventListener.Get(btn_hero_off).onClick = OnClickHeroCkb;
        UIEventListener.Get(btn_hero_on).onClick = OnClickHeroCkb;
        UIEventListener.Get(btn_equip_off).onClick = OnClickEquipCkb;
        UIEventListener.Get(btn_equip_on).onClick = OnClickEquipCkb;

        // Cached here because the fill methods, updateAlbum and reset all go through this scroll
        // panel component.
        mUIScrollPanel = scp_album.GetComponent<UIScrollPanel2>();

        // The initial layout shows the hero tab, matching the default mAlbumType.
        btn_hero_on.SetActive(true);
        btn_hero_off.SetActive(false);
        btn_equip_off.SetActive(true);
        btn_equip_on.SetActive(false);
        m_equip_select.SetActive(false);
        m_hero_select.SetActive(true);
        setHeroButtons(mCurrentHeroToggle);
        setEquipButtons(mCurrentEquipToggle);
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        // Each show begins without the fade, even if the panel faded on an earlier visit.
        mFirstTime = true;

        Singleton<AudioMgr>.Instance.PlayUIAppear();

        // Subscribed on every show and removed in onHide, so the handler isn't added twice across
        // show and hide cycles.
        AlbumEvent.OnAlbumHeroChanged += OnAlbumChanged;
        AlbumEvent.OnAlbumEquipChanged += OnAlbumChanged;

        if (childView == null)
        {
            // When Request returns false, the grid is filled right away. Otherwise the grid stays
            // hidden until fillAlbum runs, for example from OnAlbumChanged, and turns scp_album
            // back on.
            if (!Singleton<AlbumMgr>.Instance.Request())
            {
                reset();
                StartCoroutine(fillAlbum());
            }
            else
            {
                scp_album.SetActive(false);
            }
        }
        else
        {
            // When the panel returns with a child view, DropFromPanel is reopened with a null
            // parameter.
            ViewManager.GetInstance().ShowModalView<DropFromPanel>(-1, null);
        }
    }

    protected override void onHide(System.Type childView = null)
    {
        AlbumEvent.OnAlbumHeroChanged -= OnAlbumChanged;
        AlbumEvent.OnAlbumEquipChanged -= OnAlbumChanged;

        // Stops a fade that may still be running and restores full alpha, so the panel is not left
        // half transparent.
        reset();
    }

    private void OnAlbumChanged()
    {
        // If the list for the current type is already built, the visible cells are repainted in
        // place. Otherwise a full fill is started.
        switch (mAlbumType)
        {
            case AlbumType.Hero:
                if (mFilledHero)
                {
                    updateAlbum();
                }
                else
                {
                    StartCoroutine(fillAlbum());
                }
                break;
            case AlbumType.Equip:
                if (mFilledEquip)
                {
                    updateAlbum();
                }
                else
                {
                    StartCoroutine(fillAlbum());
                }
                break;
        }
    }

    private void OnClickHeroToggle(GameObject go)
    {
        PlayClick();

        // The value attached in onInit is the hero quality, from 0 to 4.
        int color = UIContext.Get<int>(go);
        if (mCurrentHeroToggle == color)
            return;

        setHeroButtons(color);
        mCurrentHeroToggle = color;
        // Clearing the flag makes fillAlbum skip its unchanged-data early exit and build the new
        // quality's list.
        mFilledHero = false;

        // Cancels any in-flight fillAlbum before starting a new one, so two fades don't overlap on
        // the same panel.
        reset();
        StartCoroutine(fillAlbum());
    }

    private void OnClickEquipToggle(GameObject go)
    {
        PlayClick();

        int equipType = UIContext.Get<int>(go);
        if (mCurrentEquipToggle == equipType)
            return;

        setEquipButtons(equipType);
        mCurrentEquipToggle = equipType;
        mFilledEquip = false;

        reset();
        StartCoroutine(fillAlbum());
    }

    /// <summary>
    /// Row callback from the scroll panel. index is the row number, and each grid in the row shows
    /// one mContents entry or is hidden.
    /// </summary>
    private void FillFunc(GameObject go, int index)
    {
        switch (mAlbumType)
        {
            case AlbumType.Hero:
            {
                GAlbumRowCell rowCell = go.GetComponent<GAlbumRowCell>();
                for (int i = 0, imax = rowCell.m_grids.Length; i < imax; ++i)
                {
                    // For example, row 2 and slot 3 give k = 13. With 12 items, 13 >= 12, so that
                    // grid is hidden.
                    int k = index * CellNUM + i;
                    GAlbumGrid gameObject = rowCell.m_grids[i].GetComponent<GAlbumGrid>();
                    // Hides the slots past the end of the list on the last row.
                    gameObject.gameObject.SetActive(k < mContents.Count);
                    if (k < mContents.Count)
                    {
                        int typeId = mContents[k];
                        fillHeroCell(gameObject, typeId);
                    }
                }
                break;
            }
            case AlbumType.Equip:
            {
                GAlbumRowCell rowCell = go.GetComponent<GAlbumRowCell>();
                for (int i = 0, imax = rowCell.m_grids.Length; i < imax; ++i)
                {
                    int k = index * CellNUM + i;
                    GAlbumGrid gameObject = rowCell.m_grids[i].GetComponent<GAlbumGrid>();
                    gameObject.gameObject.SetActive(k < mContents.Count);
                    if (k < mContents.Count)
                    {
                        int typeId = mContents[k];
                        fillEquipCell(gameObject, typeId);
                    }
                }
                break;
            }
        }
    }
        
    private void fillHeros()
    {
        // Hero ids are sorted in ascending order so the grid keeps a stable order.
        List<int> headIndex = new List<int>(cfg.HeroCfg.GetAll().Keys);
        headIndex.Sort();
        List<int> heroInfos = new List<int>();

        int numOwned = 0;
        foreach (int heroTypeId in headIndex)
        {
            cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(heroTypeId);
            // Only heroes flagged canImprove and isInAlbum are listed, and only those of the
            // selected quality.
            if (heroCfg.canImprove && heroCfg.isInAlbum)
            {
                if (heroCfg.quality == mCurrentHeroToggle)
                {
                    heroInfos.Add(heroTypeId);
                    if (Singleton<AlbumMgr>.Instance.IsHeroInAlbum(heroTypeId))
                        ++numOwned;
                }
            }
        }
        mContents = heroInfos;

        // Row count is the ceiling of count / 5. For 11 items, (11 - 1) / 5 + 1 = 3 rows, and 10
        // items give 2 rows. With 0 items, integer division of -1 by 5 truncates to 0, giving one
        // row whose slots are all hidden.
        mUIScrollPanel.Reset((mContents.Count -1) / CellNUM + 1, FillFunc, null);

        // Shows owned over listed for the current tab, such as "3/11".
        View.SetLabelText(txt_info, numOwned.ToString() + "/" + heroInfos.Count.ToString());
        mFilledHero = true;
    }

    private void fillEquips()
    {
        List<int> equipIds = new List<int>(cfg.EquipmentCfg.GetAll().Keys);
        // Ids are ordered by EquipTypeCompare rather than by numeric id.
        equipIds.Sort(new EquipTypeCompare());

        List<int> equipInfos = new List<int>();

        int numOwned = 0;
        foreach (int equipId in equipIds)
        {
            cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(equipId);
            // Keeps only equipment whose type equals the selected equipment tab.
            if (equipCfg.type == mCurrentEquipToggle)
            {
                equipInfos.Add(equipId);
                if (Singleton<AlbumMgr>.Instance.IsEquipInAlbum(equipId))
                    ++numOwned;
            }
        }
        mContents = equipInfos;

        mUIScrollPanel.Reset((mContents.Count -1) / CellNUM + 1, FillFunc, null);

        View.SetLabelText(txt_info, numOwned.ToString() + "/" + equipInfos.Count.ToString());
        mFilledEquip = true;
    }

    private IEnumerator fillAlbum()
    {
        // When the list is already built and AlbumMgr reports no change, nothing happens. On a
        // change the cells are repainted, and the method then goes on to the full rebuild below.
        switch (mAlbumType)
        {
            case AlbumType.Hero:
                if (mFilledHero)
                {
                    if (!Singleton<AlbumMgr>.Instance.IsHeroChanged)
                        yield break;
                    updateAlbum();
                }
                break;
            case AlbumType.Equip:
                if (mFilledEquip)
                {
                    if (!Singleton<AlbumMgr>.Instance.IsEquipChanged)
                        yield break;
                    updateAlbum();
                }
                break;
        }
        // Re-shows the grid, which onShow hides when Request returns true.
        scp_album.SetActive(true);

        GameObject panel = mUIScrollPanel.Panel.gameObject;

        // After the first fill, the panel fades from 1 to 0 over 0.2 seconds before its content is
        // swapped.
        if (!mFirstTime)
        {
            TweenAlphaEx.Begin(panel, 0.2f, 1.0f, 0f);
            yield return new WaitForSeconds(0.2f);
        }
        
        switch (mAlbumType)
        {
            case AlbumType.Hero:
                fillHeros();
                break;
            case AlbumType.Equip:
                fillEquips();
                break;
        }

        if (!mFirstTime)
        {
            // The fade back in mirrors the fade out: 0.2 seconds from 0 to 1.
            TweenAlphaEx.Begin(panel, 0.2f, 0f, 1f);
            yield return new WaitForSeconds(0.2f);
            // Same duration, from, to argument pattern as the tweens above, giving a zero-length
            // tween that ends at alpha 1.
            TweenAlphaEx.Begin(panel, 0, 1, 1f);
        }
        // Later fills in this visit use the fade.
        mFirstTime = false;
    }

    private void fillHeroCell(GAlbumGrid gAlbumGrid, int heroTypeId)
    {
        cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(heroTypeId);
        View.SetUISpriteName(gAlbumGrid.m_frame, HeroMgr.GetHeadFrameName(heroCfg.quality), false);
        View.SetLabelText(gAlbumGrid.txt_name, heroCfg.name);
        
        cfg.HeroModelCfg heroModelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);

        // The hero id is attached to both the drop button and the grid. OnClickHeroDropFrom reads
        // it from the button, while OnClickHero and updateAlbum read it from the grid.
        UIContext.Attach(gAlbumGrid.btn_drop_from, heroCfg.id);
        UIContext.Attach(gAlbumGrid.gameObject, heroCfg.id);
        UIEventListener.Get(gAlbumGrid.btn_drop_from).onClick = OnClickHeroDropFrom;

        // Owned heroes get the coloured frame. Unowned ones switch to m_frame_grey and pass true
        // as the sprite call's final flag.
        if (Singleton<AlbumMgr>.Instance.IsHeroInAlbum(heroCfg.id))
        {
            View.SetUISpriteName(gAlbumGrid.m_icon_sprite, heroModelCfg.headAtlas, heroModelCfg.headSprite, false);
            gAlbumGrid.m_frame.SetActive(true);
            gAlbumGrid.m_frame_grey.SetActive(false);
        }
        else
        {
            View.SetUISpriteName(gAlbumGrid.m_icon_sprite, heroModelCfg.headAtlas, heroModelCfg.headSprite, true);
            gAlbumGrid.m_frame.SetActive(false);
            gAlbumGrid.m_frame_grey.SetActive(true);
        }
        
        UIEventListener.Get(gAlbumGrid.gameObject).onClick = OnClickHero;
    }
    
    private void fillEquipCell(GAlbumGrid gAlbumGrid, int equipTypeId)
    {
        cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(equipTypeId);
        View.SetUISpriteName(gAlbumGrid.m_frame, EquipmentMgr.GetEquipFrameAtlasSprite(equipCfg.quality), false);
        // The name is prefixed with the colour string for the item's quality.
        View.SetLabelText(gAlbumGrid.txt_name, EquipmentMgr.GetEquipQualityColorString(equipCfg.quality) + equipCfg.name);

        // Same id tagging as fillHeroCell, here with the equipment config id.
        UIContext.Attach(gAlbumGrid.btn_drop_from, equipTypeId);
        UIContext.Attach(gAlbumGrid.gameObject, equipTypeId);
        UIEventListener.Get(gAlbumGrid.btn_drop_from).onClick = OnClickEquipDropFrom;

        // Ownership chooses between the normal and grey frames and the sprite call's final flag,
        // as for heroes.
        if (Singleton<AlbumMgr>.Instance.IsEquipInAlbum(equipTypeId))
        {
            View.SetUISpriteName(gAlbumGrid.m_icon_sprite, equipCfg.atlas, equipCfg.picPath, false);
            gAlbumGrid.m_frame.SetActive(true);
            gAlbumGrid.m_frame_grey.SetActive(false);
        }
        else
        {
            View.SetUISpriteName(gAlbumGrid.m_icon_sprite, equipCfg.atlas, equipCfg.picPath, true);
            gAlbumGrid.m_frame.SetActive(false);
            gAlbumGrid.m_frame_grey.SetActive(true);
        }

        UIEventListener.Get(gAlbumGrid.gameObject).onClick = OnClickEquip;
    }

    private void updateAlbum()
    {
        // Repaints every live row using the ids already attached to the grids rather than
        // mContents. This refreshes ownership state without changing the layout or scroll
        // position.
        mUIScrollPanel.UpdateAllCell((GameObject cell, int index) => {
            GAlbumRowCell rowCell = cell.GetComponent<GAlbumRowCell>();
            for (int i = 0, imax = rowCell.m_grids.Length; i < imax; ++i)
            {
                // Inactive slots are the hidden ones past the end of the list.
                if (!rowCell.m_grids[i].activeSelf) continue;
                GAlbumGrid gAlbumGrid = rowCell.m_grids[i].GetComponent<GAlbumGrid>();
                int index2 = UIContext.Get<int>(gAlbumGrid.gameObject);
                switch (mAlbumType)
                {
                    case AlbumType.Hero:
                        // Ids of zero or below are skipped.
                        if (index2 > 0)
                        {
                            fillHeroCell(gAlbumGrid, index2);
                        }
                        break;
                    case AlbumType.Equip:
                        if (index2 > 0)
                        {
                            fillEquipCell(gAlbumGrid, index2);
                        }
                        break;
                }
            }
        });
    }

    void OnClickHero(GameObject go)
    {
        PlayClick();
        int heroTypeId = UIContext.Get<int>(go);
        // Opens the hero info view for a hero built only from its type id.
        HeroInfo hero = new HeroInfo(heroTypeId);
        ViewManager.GetInstance().ShowModalView<HeroInfoPanel>(-1, hero);
    }
    
    void OnClickEquip(GameObject go)
    {
        PlayClick();
        // The equipment config id attached in fillEquipCell.
        int equipId = UIContext.Get<int>(go);
        EquipContext context = new EquipContext();
        context.equipTypeId = equipId;
        ViewManager.GetInstance().ShowModalView<EquipmentInfoPanel>(-1, context);
    }

    private void OnClickHeroDropFrom(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        int heroTypeId = UIContext.Get<int>(go);
        cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(heroTypeId);

        DropFromContext context = new DropFromContext();
        // If the hero has a fragment item, the source list is shown for that item; otherwise it is
        // shown for the hero itself.
        if (heroCfg.heroFragId > 0)
        {
            context.IdType = DropFromContext.IDType.Item;
            context.id = heroCfg.heroFragId;
        }
        else
        {
            context.IdType = DropFromContext.IDType.Hero;
            context.id = heroTypeId;
        }
        context.parentPanelType = typeof(AlbumPanel);
        ViewManager.GetInstance().ShowModalView<DropFromPanel>(-1, context);
    }

    private void OnClickEquipDropFrom(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        int equipTypeId = UIContext.Get<int>(go);
        cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(equipTypeId);
        
        DropFromContext context = new DropFromContext();
        // If the equipment has a synthesis item, its sources are shown; otherwise the equipment's
        // own sources are shown.
        if (equipCfg.synthesisItemId > 0)
        {
            context.IdType = DropFromContext.IDType.Item;
            context.id = equipCfg.synthesisItemId;
        }
        else
        {
            context.IdType = DropFromContext.IDType.Equip;
            context.id = equipTypeId;
        }
        context.parentPanelType = typeof(AlbumPanel);
        ViewManager.GetInstance().ShowModalView<DropFromPanel>(-1, context);
    }

    void OnClickBack(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        // Hide leads to onHide, which unsubscribes the events and stops coroutines.
        Hide();
    }

    void PlayClick()
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
    }

    private void reset()
    {
        // Stops every coroutine on this behaviour, including a fillAlbum paused mid-fade. The
        // alpha is then restored because that fade may have left it at 0.
        StopAllCoroutines();
        mUIScrollPanel.Panel.alpha = 1f;
    }

    private void OnClickHeroCkb(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        // Clicking the already active type does nothing.
        if (mAlbumType == AlbumType.Hero)
            return;

        btn_hero_on.SetActive(true);
        btn_hero_off.SetActive(false);
        btn_equip_off.SetActive(true);
        btn_equip_on.SetActive(false);
        mAlbumType = AlbumType.Hero;
        // Forces a full build of the hero list for the newly chosen type.
        mFilledHero = false;
        StartCoroutine(fillAlbum());

        m_equip_select.SetActive(false);
        m_hero_select.SetActive(true);
    }

    private void OnClickEquipCkb(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        if (mAlbumType == AlbumType.Equip)
            return;

        btn_hero_on.SetActive(false);
        btn_hero_off.SetActive(true);
        btn_equip_off.SetActive(false);
        btn_equip_on.SetActive(true);
        mAlbumType = AlbumType.Equip;
        // Forces a full build of the equipment list, using the last selected equipment tab.
        mFilledEquip = false;
        StartCoroutine(fillAlbum());

        m_equip_select.SetActive(true);
        m_hero_select.SetActive(false);
    }

    private void setHeroButtons(int heroColor)
    {
        // Turns every button off, then turns on only the selected one. A value outside 0 to 4
        // leaves all of them off.
        btn_1_off.SetActive(true);
        btn_1_on.SetActive(false);
        btn_2_off.SetActive(true);
        btn_2_on.SetActive(false);
        btn_3_off.SetActive(true);
        btn_3_on.SetActive(false);
        btn_4_off.SetActive(true);
        btn_4_on.SetActive(false);
        btn_5_off.SetActive(true);
        btn_5_on.SetActive(false);
        switch (heroColor)
        {
            case 0:
                btn_1_off.SetActive(false);
                btn_1_on.SetActive(true);
                break;
            case 1:
                btn_2_off.SetActive(false);
                btn_2_on.SetActive(true);
                break;
            case 2:
                btn_3_off.SetActive(false);
                btn_3_on.SetActive(true);
                break;
            case 3:
                btn_4_off.SetActive(false);
                btn_4_on.SetActive(true);
                break;
            case 4:
                btn_5_off.SetActive(false);
                btn_5_on.SetActive(true);
                break;
        }
    }

    private void setEquipButtons(int equipType)
    {
        // Same pattern as setHeroButtons. Values 0 to 3 map to wuqi, shuji, bingfu and zuoji,
        // matching the values attached in onInit.
        btn_shuji_off.SetActive(true);
        btn_shuji_on.SetActive(false);
        btn_bingfu_off.SetActive(true);
        btn_bingfu_on.SetActive(false);
        btn_zuoji_off.SetActive(true);
        btn_zuoji_on.SetActive(false);
        btn_wuqi_off.SetActive(true);
        btn_wuqi_on.SetActive(false);
        switch (equipType)
        {
            case 2:
                btn_bingfu_off.SetActive(false);
                btn_bingfu_on.SetActive(true);
                break;
            case 0:
                btn_wuqi_off.SetActive(false);
                btn_wuqi_on.SetActive(true);
                break;
            case 3:
                btn_zuoji_off.SetActive(false);
                btn_zuoji_on.SetActive(true);
                break;
            case 1:
                btn_shuji_off.SetActive(false);
                btn_shuji_on.SetActive(true);
                break;
        }
    }

    private enum AlbumType
    {
        /// <summary>
        /// Hero is listed first so a new panel starts on the hero album.
        /// </summary>
        Hero,
        Equip,
    };

    protected override void Awake()
    {
        base.Awake();
        // Child objects are found by hierarchy path. A renamed node makes Find return null, and
        // .gameObject then throws.
        txt_info = transform.Find("amount/txt_info").gameObject;
        btn_back = transform.Find("GameObject/btn_back").gameObject;
        btn_equip_off = transform.Find("anniu/btn_equip_off").gameObject;
        btn_hero_off = transform.Find("anniu/btn_hero_off").gameObject;
        btn_equip_on = transform.Find("anniu/btn_equip_on").gameObject;
        btn_hero_on = transform.Find("anniu/btn_hero_on").gameObject;
        m_hero_select = transform.Find("main/m_hero_select").gameObject;
        btn_1_on = transform.Find("main/m_hero_select/btn_1_on").gameObject;
        btn_3_on = transform.Find("main/m_hero_select/btn_3_on").gameObject;
        btn_2_on = transform.Find("main/m_hero_select/btn_2_on").gameObject;
        btn_5_on = transform.Find("main/m_hero_select/btn_5_on").gameObject;
        btn_4_on = transform.Find("main/m_hero_select/btn_4_on").gameObject;
        btn_1_off = transform.Find("main/m_hero_select/btn_1_off").gameObject;
        btn_3_off = transform.Find("main/m_hero_select/btn_3_off").gameObject;
        btn_2_off = transform.Find("main/m_hero_select/btn_2_off").gameObject;
        btn_5_off = transform.Find("main/m_hero_select/btn_5_off").gameObject;
        btn_4_off = transform.Find("main/m_hero_select/btn_4_off").gameObject;
        m_equip_select = transform.Find("main/m_equip_select").gameObject;
        btn_wuqi_off = transform.Find("main/m_equip_select/btn_wuqi_off").gameObject;
        btn_shuji_off = transform.Find("main/m_equip_select/btn_shuji_off").gameObject;
        btn_bingfu_off = transform.Find("main/m_equip_select/btn_bingfu_off").gameObject;
        btn_zuoji_off = transform.Find("main/m_equip_select/btn_zuoji_off").gameObject;
        btn_wuqi_on = transform.Find("main/m_equip_select/btn_wuqi_on").gameObject;
        btn_shuji_on = transform.Find("main/m_equip_select/btn_shuji_on").gameObject;
        btn_bingfu_on = transform.Find("main/m_equip_select/btn_bingfu_on").gameObject;
        btn_zuoji_on = transform.Find("main/m_equip_select/btn_zuoji_on").gameObject;
        scp_album = transform.Find("main/scp_album").gameObject;
        // Makes sure the row template has the GAlbumRowCell component that FillFunc and
        // updateAlbum fetch from each row.
        m_cell = View.AddComponentIfNotExist<GAlbumRowCell>(transform.Find("main/scp_album/panel/m_cell").gameObject);

        // Registers this panel with the view manager.
        ViewManager.GetInstance().addView(this);
    }
}
