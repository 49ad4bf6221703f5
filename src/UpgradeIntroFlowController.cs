/*
 * Guides a hero upgrade using clicks and panel events. A click at DEFAULT highlights hole 5 and
 * waits for HeroPanel, whose opening highlights hole 19 and waits for HeroPracticePanel. Opening
 * that panel sets ENTER_UPGRADE, so the next click highlights the auto put hole. onClickAutoPut
 * sets FINISH_CLICK_AUTO, after which a click highlights the upgrade button. Closing
 * HeroPracticePanel and then HeroResultPanel sets FINISH_UPGRADE, and the last click may show a
 * reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UpgradeIntroFlowController : IntroFlowController {
 
    private int index;

    private readonly int DEFAULT = 0;
    
    private readonly int ENTER_UPGRADE = 1;

    private readonly int FINISH_CLICK_AUTO = 2;

    private readonly int FINISH_UPGRADE = 3;

    private readonly int ENTER_HEROPANEL_HOLE_ID = 5;

    private readonly int AUTO_PUT_HOLE_ID = 23;

    private readonly int UPGRADE_HOLE_ID = 19;

    private readonly int UPGRADE_BUTTON_HOLE_ID = 24;

    /// <summary>
    /// Taken from the Upgrade config entry. It stays 0 if there is no such entry.
    /// </summary>
    private int dropId;

    protected override void onInit() {
        foreach(var introCfg in cfg.IntroductionCfg.GetAllList()) {
            if (introCfg.type == cfg.IntroductionType.Upgrade) {
                var list = new System.Collections.Generic.List<string>();
                foreach (var id in introCfg.dialogs) {
                    list.Add(Utils.GetString(id));
                }
                SetDialogs(list);
                dropId = introCfg.dropId;
                break;
            }
        }
        HideHole();
        ShowDialog();
        IntroductionEvent.onClickAutoPut = OnClickAutoPut;
    }

    protected override void onShowView() {
        
    }

    protected override void onViewClicked() {
        if(index == DEFAULT) {
            HideDialog();
            SetHole(ENTER_HEROPANEL_HOLE_ID);
            ViewManager.Ins.AddOnShowEvent<HeroPanel>(OnShowHeroPanel);
        } else if(index == ENTER_UPGRADE) {
            HideDialog();
            SetHole(AUTO_PUT_HOLE_ID);
        } else if(index == FINISH_CLICK_AUTO) {
            HideDialog();
            SetHole(UPGRADE_BUTTON_HOLE_ID);
        }else if(index == FINISH_UPGRADE) {
            HideDialog();
            HideHole();
            // Only a positive dropId opens GeneralRewardPanel and closes the IntroductionPanel.
            // With 0, the dialog and hole are hidden but the panel stays open.
            if(dropId > 0)
            {
                GeneralRewardPanel.RewardContext context = new GeneralRewardPanel.RewardContext();
                context.dropId = dropId;
                ViewManager.GetInstance().ShowView<GeneralRewardPanel>(-1, context);
                ViewManager.GetInstance().HideView<IntroductionPanel>();
            }
        }
    }

    private void OnClickAutoPut() {
        ShowDialog();
        HideHole();
        index = FINISH_CLICK_AUTO;
    }

    /// <summary>
    /// Each panel listener removes itself on its first call, so reopening the same panel later
    /// doesn't move the steps.
    /// </summary>
    private void OnShowHeroPracticePanel(Type type) {
        ViewManager.Ins.RemoveOnShowEvent(type, OnShowHeroPracticePanel);
        index = ENTER_UPGRADE;
        HideHole();
        ShowDialog();
        ViewManager.Ins.AddOnHideEvent<HeroPracticePanel>(OnHideHeroPracticePanel);
    }

    private void OnShowHeroPanel(Type type) {
        ViewManager.Ins.RemoveOnShowEvent(type, OnShowHeroPanel);
        HideDialog();
        SetHole(UPGRADE_HOLE_ID);
        ViewManager.Ins.AddOnShowEvent<HeroPracticePanel>(OnShowHeroPracticePanel);
    }

    private void OnHideHeroPracticePanel(Type type) {
        ViewManager.Ins.RemoveOnHideEvent(type, OnHideHeroPracticePanel);
        HideDialog();
        HideHole();
        // The result panel listener is added only after the practice panel hides, so a
        // HeroResultPanel that closes earlier is ignored.
        ViewManager.Ins.AddOnHideEvent<HeroResultPanel>(OnHideHeroResultPanel);
    }

    private void OnHideHeroResultPanel(Type type) {
        ViewManager.Ins.RemoveOnHideEvent(type, OnHideHeroResultPanel);
        ShowDialog();
        index = FINISH_UPGRADE;
    }
}
