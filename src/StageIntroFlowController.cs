/*
 * Guides entry into a stage. The first click highlights the chapter entry and waits for
 * ZhanyiPanel. Opening ZhanyiPanel sets ENTER_STAGE and highlights the stage choice. The stage
 * info popup highlights hole 6 and waits for SelectFriendAmryPanel, whose opening clears the
 * dialog and hole. The reported friend army size shows the next dialog and decides what the next
 * click highlights: the friend hole, or the start battle hole when there are no friends. Selecting
 * a friend also leads to the start battle hole.
 */
using System;
using System.Collections.Generic;
using cfg;

public class StageIntroFlowController : IntroFlowController {
    private int index;

    private readonly int DEFAULT = 0;

    private readonly int ENTER_STAGE = 1;

    /// <summary>
    /// Equal in value to ENTER_STAGE, but this is a hole id while ENTER_STAGE is a step index.
    /// </summary>
    private readonly int ENTER_CHAPTER_HOLE_ID = 1;

    private readonly int SELECT_STAGE_HOLE_ID = 20;

    private readonly int JUMP_TO_YUANJUN = 6;

    private readonly int SELECT_FRIEND_HOLE_ID = 21;

    private readonly int START_BATTLE_HOLE_ID = 22;

    private int friendArmySize;

    protected override void onInit() {
        foreach (var introCfg in cfg.IntroductionCfg.GetAllList()) {
            if (introCfg.type == cfg.IntroductionType.Stage) {
                var list = new System.Collections.Generic.List<string>();
                foreach (var id in introCfg.dialogs) {
                    list.Add(Utils.GetString(id));
                }
                SetDialogs(list);
                break;
            }
        }
        HideHole();
        ShowDialog();
        IntroductionEvent.friendAmrySize = OnFriendAmrySize;
        IntroductionEvent.onPopUpStageInfo = onPopUpStageInfo;
        IntroductionEvent.onSelectFriendAmry = OnSelectFriendAmry;
    }

    protected override void onShowView() {
        
    }

    protected override void onViewClicked() {
        if(index == DEFAULT) {
            // Registered before highlighting, so the opening of ZhanyiPanel that this click leads
            // to is caught.
            ViewManager.Ins.AddOnShowEvent<ZhanyiPanel>(OnShowZhanYiPanel);
            HideDialog();
            SetHole(ENTER_CHAPTER_HOLE_ID);
        } else if (index == ENTER_STAGE) {
            HideDialog();
            // Example: size 2 highlights hole 21, while size 0 skips friend selection and
            // highlights hole 22.
            if(friendArmySize > 0) {
                SetHole(SELECT_FRIEND_HOLE_ID);
            } else {
                SetHole(START_BATTLE_HOLE_ID);
            }
        }
    }

    private void onPopUpStageInfo() {
        SetHole(JUMP_TO_YUANJUN);
        ViewManager.Ins.AddOnShowEvent<SelectFriendAmryPanel>(OnShowSelectFriendAmryPanel);
    }

    private void OnShowZhanYiPanel(Type type) {
        ViewManager.Ins.RemoveOnShowEvent(type, OnShowZhanYiPanel);
        index = ENTER_STAGE;
        HideDialog();
        SetHole(SELECT_STAGE_HOLE_ID);
    }

    private void OnShowSelectFriendAmryPanel(Type type) {
        ViewManager.Ins.RemoveOnShowEvent(type, OnShowSelectFriendAmryPanel);
        HideDialog();
        HideHole();
    }

    private void OnFriendAmrySize(int size) {
        ShowDialog();
        friendArmySize = size;
    }

    private void OnSelectFriendAmry() {
        SetHole(START_BATTLE_HOLE_ID);
    }
}
