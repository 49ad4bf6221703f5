/*
 * Shows a dialog with a scrolling list of daily and main-line missions that are not yet rewarded.
 * Each cell shows the mission's name, description, type label, reward icons, and either a claim
 * button, a go button or a received mark. onShow subscribes to TaskEvent, sorts TaskMgr's reward
 * list and builds the cells; onHide unsubscribes. Every cell and its buttons carry the task id
 * through UIContext, and the click and event handlers use that id to find the task. The go button
 * turns the task config's dest code into a child panel, and onHide then decides whether MainPanel
 * stays visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class MissionPanel : View {
	/// <summary>
	/// Text ids. The first two are resolved through Utils.GetString for a cell's type label. The
	/// third is passed to AlertBox.Show when no chapter can be fought.
	/// </summary>
	private const int TXT_EVERYDAY_MISION_TYPE_NAME = 548;
	private const int TXT_MAIN_MISION_TYPE_NAME = 549;
	private const int TXT_CHAPTER_IS_NOT_OPEN = 867;



	private GameObject btn_close;
	private GameObject m_mask;
	private GameObject scp_task;
	/// <summary>
	/// Template cell under scp_task. Awake makes sure it has a GMissionCell component.
	/// </summary>
	private GMissionCell m_cell;

	public MissionPanel() {
	}

	protected override void onInit() {
		this.layer = LAYER_DIALOG;
		UIEventListener.Get(this.btn_close).onClick = this.OnClickClose;
    }

	protected override void onDestroy(){
	}

	protected override void onShow(object param = null, Type childView = null) {
		// These subscriptions are made on every show and removed in onHide. The pairs must stay
		// matched, or handlers would run more than once after repeated shows.
		TaskEvent.OnSyncTaskProgress += OnSyncTaskProgress;
		TaskEvent.OnTaskLevelUp += OnTaskLevelUp;
		TaskEvent.OnAddTask += OnAddTask;
		TaskEvent.OnRemoveTask += OnRemoveTask;

		List<task.msg.TaskInfo> listReward = TaskMgr.Instance.ListMissionReward;
		// The list is sorted in place before fillMissions reads it again, so this sort sets the
		// order of the cells.
		listReward.Sort(new MissionCompare());
		fillMissions ();

		ViewManager.GetInstance().ShowView<MainPanel>(-1,null,false);
	}

	protected override void onHide(Type childView = null) {
		TaskEvent.OnSyncTaskProgress -= OnSyncTaskProgress;
		TaskEvent.OnTaskLevelUp -= OnTaskLevelUp;
		TaskEvent.OnAddTask -= OnAddTask;
		TaskEvent.OnRemoveTask -= OnRemoveTask;

		// When the hide comes from opening one of these panels, MainPanel is hidden as well. On a
		// plain close (childView is null) or for any other child, such as SellHeroPanel or
		// HeroFragPanel, MainPanel is shown again.
		if (childView == typeof(ZhanyiPanel) || 
			childView == typeof(EquipMainPanel) ||
			childView == typeof(BiwuPanel) ||
			childView == typeof(JJCPanel) ||
			childView == typeof(HeroPanel) ||
			childView == typeof(FormationPanel) ||
			childView == typeof(ZhenfaPanel) ||
			childView == typeof(ExchangePanel) ||
			childView == typeof(ShopPanel)) {
			ViewManager.GetInstance().HideView<MainPanel>();
		} else {
			ViewManager.GetInstance().ShowView<MainPanel>(-1,null,false);
		}
	}

	private void OnClickClose(GameObject go) {
		this.Hide();
	}

	private void fillMissions() {
		List<task.msg.TaskInfo> listReward = TaskMgr.Instance.ListMissionReward;
		UIScrollPanel scroll = scp_task.GetComponent<UIScrollPanel>();
		// The panel is cleared first, so rebuilding from OnAddTask or OnRemoveTask does not
		// duplicate cells.
		scroll.Clear();
		for (int i = 0; i < listReward.Count; i++) {
			task.msg.TaskInfo taskInfo = listReward[i];
			// Rewarded tasks get no cell at all.
			if (taskInfo.rewarded) {
				continue;
			}
			GameObject go = scroll.MakeCell();
			scroll.AddLast(go);
			GMissionCell gMissionCell = go.GetComponent<GMissionCell>();
			fillMission(gMissionCell, taskInfo);
		}
		// Lays out the cells once, after all of them have been added.
		scroll.ReRange();
	}

	private void fillMission(GMissionCell gMissionCell, task.msg.TaskInfo taskInfo) {
		cfg.TaskCfg cfg = global::cfg.TaskCfg.Get(taskInfo.taskTypeId);

		View.SetLabelText(gMissionCell.txt_name, cfg.name);
		View.SetLabelText(gMissionCell.txt_desc, cfg.desc);
		// Type 5 uses the first label text and type 6 the second. Any other type leaves the
		// label's previous text in place.
		switch (cfg.type) {
		case 5: {
			View.SetLabelText(gMissionCell.txt_type, Utils.GetString(TXT_EVERYDAY_MISION_TYPE_NAME));
			break;
		}
		case 6: {
			View.SetLabelText(gMissionCell.txt_type, Utils.GetString(TXT_MAIN_MISION_TYPE_NAME));
			break;
		}
		}

		List<ItemMgr.ItemDescInfo> listItemDescInfo = ItemMgr.Instance.GetDropDetailInfo(cfg.dropId);
		// Slots beyond the drop count are hidden, and drops beyond the slot count are not shown.
		// For example, with 4 slots and 2 drops, slots 0 and 1 are filled and slots 2 and 3 are
		// hidden.
		for (int i = 0; i < gMissionCell.m_rewards.Length; i++) {
			gMissionCell.m_rewards[i].SetActive(i < listItemDescInfo.Count);
			if (i < listItemDescInfo.Count) {
				Utils.FillReward(gMissionCell.m_rewards[i].GetComponent<GRewardGrid>(), listItemDescInfo[i]);
			}
		}

		int progressMax = taskInfo.progressMax;
		// A task is claimable when it is unrewarded and progress has reached the maximum, such as
		// 3/3 or 4/3. A rewarded task shows the received mark. Any other task shows the go button.
		if (!taskInfo.rewarded && taskInfo.progress >= progressMax) {
			gMissionCell.btn_get.SetActive(true);
			gMissionCell.btn_go.SetActive(false);
			gMissionCell.m_received.SetActive(false);
		} else {
			gMissionCell.btn_get.SetActive(false);
			if (taskInfo.rewarded) {
				gMissionCell.btn_go.SetActive(false);
				gMissionCell.m_received.SetActive(true);
			} else {
				gMissionCell.btn_go.SetActive(true);
				gMissionCell.m_received.SetActive(false);
			}
		}

		// The id on the cell root is what the task event handlers match in ListCell, and the ids
		// on the buttons are read by the click handlers. The listeners are assigned with =, so
		// refilling a cell replaces them instead of stacking them.
		UIContext.Attach(gMissionCell.gameObject, taskInfo.taskId);
		UIContext.Attach(gMissionCell.btn_get, taskInfo.taskId);
		UIContext.Attach(gMissionCell.btn_go, taskInfo.taskId);
		UIEventListener.Get(gMissionCell.btn_get).onClick = OnClickGetReward;
		UIEventListener.Get(gMissionCell.btn_go).onClick = OnClickGoMission;
	}

	private void OnClickGetReward(GameObject go) {
		AudioMgr.Instance.PlayEventComplete();
		// Reads the task id attached to the clicked button by fillMission.
		long taskId = UIContext.Get<long>(go);
		TaskMgr.Instance.AcceptReward(taskId);
	}

	private void OnClickGoMission(GameObject go) {
		AudioMgr.Instance.PlayClickButton();
		long taskId = UIContext.Get<long>(go);
		task.msg.TaskInfo taskInfo = TaskMgr.Instance.GetTaskInfo(taskId);
		cfg.TaskCfg taskCfg = cfg.TaskCfg.Get(taskInfo.taskTypeId);
		// Dest 1–4 open ZhanyiPanel at a chapter or stage, and 5–18 open the listed panels. Dest 0
		// and unknown codes do nothing.
		switch (taskCfg.dest) {
		case 0: break;
		case 1:
		case 2:
		case 3:
		case 4: {
				int chapterType = -1;
				switch (taskCfg.dest) {
				case 1:
					chapterType = cfg.ChapterType.PuTong; break;
				case 2:
					chapterType = cfg.ChapterType.YingXiong; break;
				case 3:
					// Tries the four chapter types in order and takes the first one whose first
					// chapter is open. If none is open, the break leaves chapterType at -1, and
					// the code still continues to the destParam check.
					List<Chapter> entity = ChapterMgr.Instance.GetChaptersByType((int)(cfg.ChapterType.ZhuanJiXianren));
					if (entity.Count > 0 && entity[0].open) chapterType = cfg.ChapterType.ZhuanJiXianren;
					else {
						entity = ChapterMgr.Instance.GetChaptersByType((int)(cfg.ChapterType.ZhuanJiShu));
						if (entity.Count > 0 && entity[0].open) chapterType = (int)(cfg.ChapterType.ZhuanJiShu);
						else {
							entity = ChapterMgr.Instance.GetChaptersByType((int)(cfg.ChapterType.ZhuanJiWei));
							if (entity.Count > 0 && entity[0].open) chapterType = (int)(cfg.ChapterType.ZhuanJiWei);
							else {
								entity = ChapterMgr.Instance.GetChaptersByType((int)(cfg.ChapterType.ZhuanJiWu));
								if (entity.Count > 0 && entity[0].open) chapterType = (int)(cfg.ChapterType.ZhuanJiWu);
								else {
									break;
								}
							}
						}
					}
					break;
				case 4:
					// Uses chapter type 3 if the chapter with MoneyChapterId is open, and 2
					// otherwise.
					Chapter chapter = ChapterMgr.Instance.GetChapter(ChapterMgr.Instance.MoneyChapterId);
					if (chapter.open)
						chapterType = 3;
					else
						chapterType = 2;
					break;
				default: break;
				}
				// A destParam of -1 means opening the last fightable chapter of chapterType. If
				// that lookup returns -1, an alert is shown and no panel opens. Otherwise
				// destParam is a stage id, its chapter comes from StageCfg, and chapterType is not
				// used.
				if (taskCfg.destParam == -1) {
					int chapterId = ChapterMgr.Instance.GetLastCanFightChapter(chapterType);
					if (chapterId == -1) {
						AlertBox.Show(TXT_CHAPTER_IS_NOT_OPEN);
						return;
					}
					OpenStageContext ctx1 = new OpenStageContext();
					ctx1.chapterId = chapterId;
					this.ShowChildView<ZhanyiPanel>(-1,ctx1,false);
				} else {
					int stageId = taskCfg.destParam;
					cfg.StageCfg stageCfg = cfg.StageCfg.Get(stageId);
					OpenStageContext ctx2 = new OpenStageContext();
					ctx2.chapterId = stageCfg.chapterId;
					ctx2.stageId = stageId;
					this.ShowChildView<ZhanyiPanel>(-1,ctx2,false);
				}
				break;
			}
		case 5: {
				// Opens EquipMainPanel on its equip function; dest 16 opens the frag function.
				this.ShowChildView<EquipMainPanel>(-1,EquipMainPanel.Function.equip,false);
				break;
		}
		case 6: {//竞技场
				this.ShowChildView<JJCPanel>(-1,null,false);
				break;
		}
		case 7: {//比武场
			this.ShowChildView<BiwuPanel>(-1,null,false);
			break;
		}
		case 8: {
			this.ShowChildView<ShopPanel>(-1,ShopPanel.PageIndex.Food,false);
			break;
		}
		case 9: {//兑换
			this.ShowChildView<ExchangePanel>(-1,null,false);
			break;
		}
		case 10: {
			this.ShowChildView<HeroPanel>(-1,null,false);
			break;
		}
		case 11: {//突破
			// This is the only destination opened as a modal child view.
			this.ShowModalChildView<BreakHeroPanel>(-1,null);
			break;
		}
		case 12: {
			this.ShowChildView<SellHeroPanel>(-1,null,false);
			break;
		}
		case 13: {
			this.ShowChildView<HeroPanel>(-1,null,false);
			break;
		}
		case 14: {
			this.ShowChildView<ZhenfaPanel>(-1,null,false);
			break;
		}
		case 15: {
			this.ShowChildView<FormationPanel>(-1,null,false);
			break;
		}
		case 16: {
			this.ShowChildView<EquipMainPanel>(-1,EquipMainPanel.Function.frag,false);
			break;
		}
		case 17: {
			this.ShowChildView<HeroPanel>(-1,null,false);
			break;
		}
		case 18: {
			this.ShowChildView<HeroFragPanel>(-1,null,false);
			break;
		}

		default: break;
		}
	}

	/// <summary>
	/// For type 5 or 6 tasks, refills the matching cell in place. If no cell carries the id,
	/// nothing changes.
	/// </summary>
	private void OnSyncTaskProgress(long taskId) {
		task.msg.TaskInfo taskInfo = TaskMgr.Instance.GetTaskInfo(taskId);
		cfg.TaskCfg taskCfg = cfg.TaskCfg.Get(taskInfo.taskTypeId);
		//日常或任务
		if (taskCfg.type == 6  || taskCfg.type == 5) {
			UIScrollPanel scroll = scp_task.GetComponent<UIScrollPanel>();
			foreach (GameObject go in scroll.ListCell) {
				long taskIdTmp = UIContext.Get<long>(go);
				if (taskIdTmp == taskId) {
					GMissionCell gMissionCell = go.GetComponent<GMissionCell>();
					this.fillMission(gMissionCell, taskInfo);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Removes the matching cell and lays out the list again. The loop stops at the first match,
	/// right after the cell list has changed.
	/// </summary>
	private void OnTaskLevelUp(long taskId) {
		task.msg.TaskInfo taskInfo = TaskMgr.Instance.GetTaskInfo(taskId);
		cfg.TaskCfg taskCfg =  cfg.TaskCfg.Get(taskInfo.taskTypeId);
		if (taskCfg.type == 6  || taskCfg.type == 5) {
			UIScrollPanel scroll = scp_task.GetComponent<UIScrollPanel>();
			foreach (GameObject go in scroll.ListCell) {
				long taskIdTmp = UIContext.Get<long>(go);
				if (taskIdTmp == taskId) {
					scroll.RemoveCell(go, true);
					scroll.ReRange();
					break;
				}
			}
		}
	}
	/// <summary>
	/// Rebuilds the whole list for type 5 or 6 tasks, without sorting it first the way onShow does.
	/// </summary>
	private void OnAddTask(long taskId) {
		task.msg.TaskInfo taskInfo = TaskMgr.Instance.GetTaskInfo(taskId);
		cfg.TaskCfg taskCfg =  cfg.TaskCfg.Get(taskInfo.taskTypeId);
		if (taskCfg.type != 6  && taskCfg.type != 5) return;
		this.fillMissions();
	}

	private void OnRemoveTask(long taskId) {
		task.msg.TaskInfo taskInfo = TaskMgr.Instance.GetTaskInfo(taskId);
		cfg.TaskCfg taskCfg =  cfg.TaskCfg.Get(taskInfo.taskTypeId);
		if (taskCfg.type != 6  && taskCfg.type != 5) return;
		this.fillMissions();
	}

	/// <summary>
	/// Looks up children by path, so these names must match the prefab hierarchy. Then registers
	/// the view with ViewManager.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		btn_close = transform.Find("btn_close").gameObject;
		m_mask = transform.Find("m_mask").gameObject;
		scp_task = transform.Find("scp_task").gameObject;
		m_cell = View.AddComponentIfNotExist<GMissionCell>(transform.Find("scp_task/panel/m_cell").gameObject);
		ViewManager.GetInstance().addView(this);
	}
}
