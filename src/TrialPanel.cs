/*
 * Drives a panel of three trial chapter tiles (exp, money and the current legend chapter). Awake
 * finds the tiles and onInit wires their clicks, onShow fills them from ChapterMgr and its config,
 * then keeps their open or close countdowns current through a repeating timer and the chapter open
 * and close events, all of which onHide cancels. Each tile carries its chapter id via UIContext,
 * so one click handler serves all three.
 */
using System;
using UnityEngine;

public class TrialPanel : View
{
    /// <summary>
    /// String table ids, resolved through Utils.GetString or AlertBox.Show; the time texts are
    /// combined in getTimeLeftString.
    /// </summary>
    private const int TXT_DAY = 920;
    private const int TXT_HOUR = 919;
    private const int TXT_MINUTE = 918;

    private const int TXT_CLOSE_TIME = 917;
    private const int TXT_OPEN_TIME = 916;
    private const int TXT_NOT_OPEN_YET = 921;

    private const int TXT_LEVEL_LIMIT = 969;

    /// <summary>
    /// Handle from TimeUtil.RepeatCall; 0 means no timer is running.
    /// </summary>
    private int mTimerId;

    private GameObject btn_back;

    private GTrialChapterGrid m_trial_exp;
    private GTrialChapterGrid m_trial_money;
    private GTrialChapterGrid m_trial_legend;

    public TrialPanel()
    {
    }

    /// <summary>
    /// Depends on Awake having already resolved btn_back and the three tiles.
    /// </summary>
    protected override void onInit()
    {
        UIEventListener.Get(btn_back).onClick = OnClickBack;

        UIEventListener.Get(m_trial_exp.gameObject).onClick = OnClickTrialChapter;
        UIEventListener.Get(m_trial_money.gameObject).onClick = OnClickTrialChapter;
        UIEventListener.Get(m_trial_legend.gameObject).onClick = OnClickTrialChapter;
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null,Type childView = null)
    {
        if (FunctionActivateEvent.OnOpenTrial != null)
        {
            FunctionActivateEvent.OnOpenTrial();
        }

        fillChapter(m_trial_exp, Singleton<ChapterMgr>.Instance.ExpChapterId);
        fillChapter(m_trial_money, Singleton<ChapterMgr>.Instance.MoneyChapterId);
        fillChapter(m_trial_legend, Singleton<ChapterMgr>.Instance.CurLegendChapterId);

        // Subscriptions made here must be matched by the removals in onHide, or showing the panel
        // again would add a second handler for each event.
        mTimerId = TimeUtil.RepeatCall(60, 60, chapterTimer);
        ChapterEvent.OnChapterOpen += OnChapterOpen;
        ChapterEvent.OnChapterClose += OnChapterClose;
    }

    protected override void onHide(Type childView = null)
    {
        // Resetting to 0 keeps a repeated hide from cancelling a stale id.
        if (mTimerId != 0)
        {
            TimeUtil.CancelCall(mTimerId);
            mTimerId = 0;
        }
        ChapterEvent.OnChapterOpen -= OnChapterOpen;
        ChapterEvent.OnChapterClose -= OnChapterClose;
    }

    /// <summary>
    /// Sets the static text and image from config, then the time-dependent part, then stores
    /// chapterId on the tile for OnClickTrialChapter to read back.
    /// </summary>
    private void fillChapter(GTrialChapterGrid gTrialChapterGrid,int chapterId)
    {
        var chapterCfg = cfg.ChapterCfg.Get(chapterId);
        View.SetLabelText(gTrialChapterGrid.txt_chapter_name, chapterCfg.trialName);
        View.SetLabelText(gTrialChapterGrid.txt_reward_desc, chapterCfg.desc);
        View.SetImagePath(gTrialChapterGrid.m_chapter_image, chapterCfg.resource);

        updateActivityChapterStatus(gTrialChapterGrid, chapterId);

        UIContext.Attach(gTrialChapterGrid.gameObject, chapterId);
    }

    private void OnClickBack(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        Hide();
        ViewManager.GetInstance().ShowView<MainPanel>();
    }

    /// <summary>
    /// Checks run in order: chapter open, the zhuanji limit for zhuanji-type chapters, then role
    /// level. Any failure stops before the panel hides.
    /// </summary>
    private void OnClickTrialChapter(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();

        int chapterId = UIContext.Get<int>(go);

        Chapter chapter = Singleton<ChapterMgr>.Instance.GetChapter(chapterId);
        if (!chapter.open)
        {
            AlertBox.Show(TXT_NOT_OPEN_YET);
        }
        else
        {
            var chapterCfg = cfg.ChapterCfg.Get(chapter.id);
            if (Singleton<ChapterMgr>.Instance.IsZhuanji(chapterCfg.type))
            {
                bool checkZhuanji = Singleton<FunctionActivateMgr>.Instance.CheckZhuanjiLimit(true);
                if (!checkZhuanji)
                {
                    return;
                }
            }

            if (Singleton<RoleMgr>.Instance.Level < chapterCfg.openLevel)
            {
                AlertBox.Show(TXT_LEVEL_LIMIT, chapterCfg.openLevel);
                return;
            }

            Hide();
            OpenStageContext context = new OpenStageContext();
            context.chapterId = chapterId;
            
            // The OnOpenZhuanji event fires only after ZhanyiPanel has been shown.
            ShowChildView<ZhanyiPanel>(-1, context);

            if (Singleton<ChapterMgr>.Instance.IsZhuanji(chapterCfg.type))
            {
                if (FunctionActivateEvent.OnOpenZhuanji != null)
                {
                    FunctionActivateEvent.OnOpenZhuanji();
                }
            }
        }
    }

    /// <summary>
    /// Only the countdown and level-limit state are refreshed here; names and images stay as
    /// fillChapter set them.
    /// </summary>
    private void chapterTimer(object[] arg)
    {
        updateActivityChapterStatus(m_trial_exp, Singleton<ChapterMgr>.Instance.ExpChapterId);
        updateActivityChapterStatus(m_trial_money, Singleton<ChapterMgr>.Instance.MoneyChapterId);
        updateActivityChapterStatus(m_trial_legend, Singleton<ChapterMgr>.Instance.CurLegendChapterId);
    }

    /// <summary>
    /// A chapter id that is neither the exp nor the money chapter is treated as the new legend
    /// chapter, and the legend tile is fully refilled with it rather than just updated.
    /// </summary>
    private void OnChapterOpen(int chapterId)
    {
        if (Singleton<ChapterMgr>.Instance.ExpChapterId == chapterId)
        {
            updateActivityChapterStatus(m_trial_exp, Singleton<ChapterMgr>.Instance.ExpChapterId);
        }
        else if(Singleton<ChapterMgr>.Instance.MoneyChapterId == chapterId)
        {
            updateActivityChapterStatus(m_trial_money, Singleton<ChapterMgr>.Instance.MoneyChapterId);
        }
        else 
        {
            fillChapter(m_trial_legend,chapterId);
        }
    }

    /// <summary>
    /// Does nothing unless the chapter exists and is a trial chapter, so the tile keeps its
    /// previous state otherwise.
    /// </summary>
    private void updateActivityChapterStatus(GTrialChapterGrid gTrialChapterGrid, int chapterId)
    {
        Chapter chapter = Singleton<ChapterMgr>.Instance.GetChapter(chapterId);
        if (chapter != null && Singleton<ChapterMgr>.Instance.IsTrialChapter(chapterId))
        {
            if (chapter.open)
            {
                gTrialChapterGrid.txt_close_time.SetActive(true);
                gTrialChapterGrid.txt_open_time.SetActive(false);
                // chapter.timeLeft is used as a moment on the realtimeSinceStartup clock, so the
                // difference is the seconds still to run.
                View.SetLabelText(gTrialChapterGrid.txt_close_time, getTimeLeftString(chapter.open, chapter.timeLeft - (int)Time.realtimeSinceStartup));
            }
            else
            {
                gTrialChapterGrid.txt_close_time.SetActive(false);
                gTrialChapterGrid.txt_open_time.SetActive(true);
                View.SetLabelText(gTrialChapterGrid.txt_open_time, getTimeLeftString(chapter.open, chapter.timeLeft - (int)Time.realtimeSinceStartup));
            }

            // For zhuanji chapters this runs after the countdown step and overrides it. When the
            // limit check fails, both time labels are hidden and only the level-limit marker
            // shows.
            var chapterCfg = cfg.ChapterCfg.Get(chapterId);
            if (Singleton<ChapterMgr>.Instance.IsZhuanji(chapterCfg.type))
            {
                bool zhuanjiOpen = Singleton<FunctionActivateMgr>.Instance.CheckZhuanjiLimit(false);
                if (!zhuanjiOpen)
                {//等级不够
                    gTrialChapterGrid.txt_open_time.SetActive(false);
                    gTrialChapterGrid.txt_close_time.SetActive(false);
                    gTrialChapterGrid.m_level_limit.SetActive(true);
                   
                }
                else
                {
                    gTrialChapterGrid.m_level_limit.SetActive(false);
                }
            }
            else 
            {
                gTrialChapterGrid.m_level_limit.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Picks the largest whole unit. For 90000 s, day is 1 and the result uses the day text. For
    /// 5000 s, day is 0 and hour is 1. For 3000 s, day and hour are 0 and minute is 50. Open
    /// chapters use the close-time text and closed ones use the open-time text.
    /// </summary>
    private string getTimeLeftString(bool open,int timeLeft)
    {
        int day = timeLeft / 3600 / 24;
		int hour = timeLeft / 3600;
		int minute = timeLeft / 60;
        if(day > 0)
        {
            return Utils.GetString(open?TXT_CLOSE_TIME:TXT_OPEN_TIME,day,Utils.GetString(TXT_DAY));
        }
        else if (hour > 0)
        {
            return Utils.GetString(open?TXT_CLOSE_TIME:TXT_OPEN_TIME, hour, Utils.GetString(TXT_HOUR));
		}
		else
		{
			// A deadline already passed gives a negative timeLeft. For -100 s, day and hour
			// truncate to 0 and minute is -1, which is shown as 0.
			if(minute < 0)
				minute = 0;
			return Utils.GetString(open?TXT_CLOSE_TIME:TXT_OPEN_TIME, minute, Utils.GetString(TXT_MINUTE));
        }
    }

    /// <summary>
    /// Only the exp and money tiles react to a close. The legend tile is left as it is.
    /// </summary>
    private void OnChapterClose(int chapterId)
    {
        if(chapterId == Singleton<ChapterMgr>.Instance.ExpChapterId)
        {
            updateActivityChapterStatus(m_trial_exp, chapterId);
        }
        else if (chapterId == Singleton<ChapterMgr>.Instance.MoneyChapterId)
        {
            updateActivityChapterStatus(m_trial_money, chapterId);
        }
    }

    /// <summary>
    /// Looks up the children by name and adds GTrialChapterGrid where missing. This must come
    /// before onInit uses these fields, and then the panel registers itself with ViewManager.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        btn_back = transform.Find("btn_back").gameObject;
        m_trial_exp = View.AddComponentIfNotExist<GTrialChapterGrid>(transform.Find("m_trial_exp").gameObject);
        m_trial_money = View.AddComponentIfNotExist<GTrialChapterGrid>(transform.Find("m_trial_money").gameObject);
        m_trial_legend = View.AddComponentIfNotExist<GTrialChapterGrid>(transform.Find("m_trial_legend").gameObject);
        ViewManager.GetInstance().addView(this);
    }
}
