/*
 * Guides the player through a search. After the opening dialog, a click highlights the entry hole.
 * Opening HeroSearchPanel moves index to ENTER_SEARCH_PANEL and highlights the type selection. The
 * IntroductionEvent callbacks then move the highlight through the search, close and back holes.
 * Each callback disables itself after its first call, either by nulling its slot or by removing
 * its show listener, so every step runs once.
 */
using System;
using System.Collections.Generic;
using cfg;
using UnityEngine;

public class SearchIntroFlowController : IntroFlowController {

    private int index;

    private readonly int DEFAULT = 0;

    private readonly int ENTER_SEARCH_PANEL = 1;

    private readonly int ENTER_HOLE_ID = 7;

    private readonly int SEARCH_TYPE_HOLE_ID = 16;

    private readonly int SINGLE_BAOSHI_SEARCH_HOLE_ID = 17;

    private readonly int CLOSE_SEARCH = 43;

    private readonly int BACK_HOLE_ID = 44;

    protected override void onInit() {
        foreach (var introCfg in cfg.IntroductionCfg.GetAllList())
        {
            if(introCfg.type == cfg.IntroductionType.Search)
            {
                var list = new System.Collections.Generic.List<string>();
                foreach(var id in introCfg.dialogs)
                {
                    list.Add(Utils.GetString(id));
                }
                SetDialogs(list);
                break;
            }
        }
        HideHole();
        ShowDialog();
        ViewManager.Ins.AddOnShowEvent<HeroSearchPanel>(OnShowHeroSearchPanel);
        IntroductionEvent.showStartSearchView = OnShowStartSearchView;
        IntroductionEvent.onClickSearch = OnClickSearch;
        IntroductionEvent.onCloseSearch = OnCloseSearch;
        IntroductionEvent.onShowCloseSearch = OnShowClose;
    }

    protected override void onViewClicked() {
        // Once the search panel has opened, clicks do nothing, and the event callbacks drive the
        // rest.
        if(index == DEFAULT) {
            HideDialog();
            SetHole(ENTER_HOLE_ID);
        }
    }

    protected override void onShowView() {

    }

    private void OnShowHeroSearchPanel(Type type) {
        // Removed before acting, so later openings of HeroSearchPanel don't reset the highlight.
        ViewManager.Ins.RemoveOnShowEvent(type, OnShowHeroSearchPanel);
        index = ENTER_SEARCH_PANEL;
        HideDialog();
        SetHole(SEARCH_TYPE_HOLE_ID);
    }

    private void OnShowStartSearchView() {
        SetHole(SINGLE_BAOSHI_SEARCH_HOLE_ID);
        IntroductionEvent.showStartSearchView = null;
    }

    private void OnClickSearch() {
        // Leaves no hole until onShowCloseSearch supplies the next one.
        HideHole();
        IntroductionEvent.onClickSearch = null;
    }

    private void OnShowClose() {
        HideHole();
        SetHole(CLOSE_SEARCH);
        IntroductionEvent.onShowCloseSearch = null;

    }

    private void OnCloseSearch() {
        HideHole();
        SetHole(BACK_HOLE_ID);
        IntroductionEvent.onCloseSearch = null;
    }
}
