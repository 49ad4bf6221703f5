/*
 * Runs a click-driven battle tutorial as a chain of UI steps: an opening text, then skill,
 * bingZhong, time, move and attack hints, then a closing text, after which the panel hides and
 * IntroductionEvent.continueBattle is invoked if set. Each step slides a hint in with a
 * TweenPosition and pulses its frame. The slide's finished callback sets status to that step's
 * DISPLAY value, and only then does a click on the full-screen collider advance. Leaving a step
 * sets a HIDE or in-between status and tweens the group out, and that tween's callback starts the
 * next step. Once status has left its first value, a show displays only the yuanJun hint.
 */
using System;
using UnityEngine;
using packages.msg;

public class BattleIntroPanel : View
{
    /// <summary>
    /// Step states held in status, compared only for equality. DISPLAY values mean a step is fully
    /// shown and waits for a click. HIDE values and DISPLAY_FIRST_INTRODUCTION_END mark a tween in
    /// progress, during which OnClickPanel matches no branch and clicks are ignored.
    /// </summary>
    private static readonly int DISPLAY_FIRST_INTRODUCTION = 0;
    private static readonly int DISPLAY_FIRST_INTRODUCTION_END = 1;
    private static readonly int DISPLAY_SKILL = 2;
    private static readonly int HIDE_SKILL = 3;
    private static readonly int DISPLAY_BING_ZHONG = 4;
    private static readonly int HIDE_BING_ZHONG = 5;
    private static readonly int DISPLAY_TIME = 6;
    private static readonly int HIDE_TIME = 7;
    private static readonly int DISPLAY_MOVE = 8;
    private static readonly int DISPLAY_ATTACK = 9;
    private static readonly int HIDE_ATTACK = 10;
    private static readonly int DISPLAY_END_INTRODUCTION = 11;
    private static readonly int HIDE_END_INTRODUCTION = 12;
    private static readonly int DISPLAY_YUAN_JUN = 13;
    private static readonly int HIDE_YUAN_JUN = 14;

    /// <summary>
    /// Extent and offset of the collider added to m_center, so clicks anywhere on the panel reach
    /// OnClickPanel.
    /// </summary>
    private readonly Vector3 size = new Vector3(10000, 10000, 0);
    private readonly Vector3 center = new Vector3(0, 0, -50);
    /// <summary>
    /// Start scale of each frame. The frame is tweened from 1.1 to 1 in PingPong style, so it keeps
    /// pulsing while shown.
    /// </summary>
    private readonly Vector3 scale = new Vector3(1.1f, 1.1f, 1f);

    // 动态计算
    private Vector3 skillBeginPos;
    /// <summary>
    /// Filled in onInit from the prefab's layout positions; the move and attack values are
    /// overwritten in DisplayMove from the heroes' on-screen places.
    /// </summary>
    private Vector3 skillTargetPos;
    private Vector3 skillHintEndPos;
    private Vector3 bingZhongBeginPos;
    private Vector3 bingZhongTargetPos;
    private Vector3 bingZhongHintEndPos;
    private Vector3 bingZhongFrameEndPos;
    private Vector3 timeBeginPos;
    private Vector3 timeTargetPos;
    private Vector3 timeEndPos;
    private Vector3 moveBeginPos;
    private Vector3 moveTargetPos;
    private Vector3 attackEndPos;
    private Vector3 endIntroductionBeginPos;
    private Vector3 endIntroductionTargetPos;
    private Vector3 endIntroductionEndPos;
    private Vector3 yuanJunBeginPos;
    private Vector3 yuanJunTargetPos;
    private Vector3 yuanJunEndPos;

    /// <summary>
    /// Starts at DISPLAY_FIRST_INTRODUCTION and is never set back to it here, so onShow plays the
    /// full sequence only on the first show.
    /// </summary>
    private int status = DISPLAY_FIRST_INTRODUCTION;
    /// <summary>
    /// Durations in seconds of the slide tweens and of each half of the frame pulse.
    /// </summary>
    private float flyTime = 0.3f;
    private float scaleTime = 0.23f;

    private DisplayText startDisplay;
    /// <summary>
    /// Set once the opening text reports it has finished; until then a click completes the text
    /// instead of advancing.
    /// </summary>
    private bool startDisplayFinish = false;
    private DisplayText endDisplay;
    private bool endDisplayFinish = false;

	private GameObject m_center;
	private GameObject m_start;
	private GameObject m_startFrame;
	private GameObject txt_startHint;
	private GameObject txt_start;
	private GameObject m_endIntroduction;
	private GameObject m_endFrame;
	private GameObject txt_endHint;
	private GameObject txt_end;
	private GameObject m_yuanJun;
	private GameObject txt_yuanJunHint;
	private GameObject txt_yuanJun;
	private GameObject m_bingZhong;
	private GameObject m_bingZhongFrame;
	private GameObject m_bingZhongHint;
	private GameObject txt_bingZhongHint;
	private GameObject txt_bingZhong;
	private GameObject m_action;
	private GameObject m_move;
	private GameObject m_moveEffect;
	private GameObject m_moveFrame;
	private GameObject m_moveHint;
	private GameObject txt_moveHint;
	private GameObject txt_move;
	private GameObject m_attack;
	private GameObject m_attackEffect;
	private GameObject m_attackArrow;
	private GameObject m_attackFrame;
	private GameObject m_attackHint;
	private GameObject txt_ActionHint;
	private GameObject txt_action;
	private GameObject m_skill;
	private GameObject m_skillFrame;
	private GameObject m_skillHint;
	private GameObject txt_skillHint;
	private GameObject txt_skill;
	private GameObject m_time;
	private GameObject m_timeFrame;
	private GameObject m_timeHint;
	private GameObject txt_timeHint;
	private GameObject txt_time;

    protected override void onInit()
    {
        layer = LAYER_ALERT;

        // The collider is only added and sized when m_center has none; an existing collider keeps
        // its own size and center.
        BoxCollider bc = m_center.GetComponent<BoxCollider>();
        if (bc == null)
        {
            bc = m_center.AddComponent<BoxCollider>();
            bc.size = size;
            bc.center = center;
        }

        UIEventListener.Get(m_center).onClick = OnClickPanel;

        startDisplay = txt_start.GetComponent<DisplayText>();
        startDisplay.onDisplayFinish += OnStartDisplayFinish;
        endDisplay = txt_end.GetComponent<DisplayText>();
        endDisplay.onDisplayFinish += OnEndDisplayFinish;

        // Target positions are the hints' layout positions, and begin and end positions are
        // offsets from them. For example, a skill hint at (100, 50, 0) starts at (-700, 50, 0) and
        // slides 800 units right into place.
        skillTargetPos = m_skillHint.transform.localPosition;
        skillBeginPos = skillTargetPos - new Vector3(800, 0, 0);
        // The skill exit is measured from the whole m_skill group, which HideSkill moves, not from
        // the hint.
        skillHintEndPos = m_skill.transform.localPosition + new Vector3(500, 0, 0);

        timeTargetPos = m_timeHint.transform.localPosition;
        timeBeginPos = timeTargetPos - new Vector3(0, 500, 0);
        timeEndPos = m_time.transform.localPosition + new Vector3(0, 300f, 0);

        bingZhongTargetPos = m_bingZhongHint.transform.localPosition;
        bingZhongBeginPos = bingZhongTargetPos - new Vector3(0, 500, 0);
        bingZhongHintEndPos = bingZhongTargetPos + new Vector3(0, 300, 0);
        bingZhongFrameEndPos = m_bingZhongFrame.transform.localPosition + new Vector3(0, 300, 0);

        moveTargetPos = m_moveHint.transform.localPosition;
        moveBeginPos = moveTargetPos - new Vector3(0, 400, 0);

        // Overwritten in DisplayMove before HideAttack reads it.
        attackEndPos = m_action.transform.localPosition + new Vector3(0, 500f, 0);

        endIntroductionTargetPos = m_endIntroduction.transform.localPosition;
        endIntroductionBeginPos = endIntroductionTargetPos - new Vector3(0, 300, 0);
        endIntroductionEndPos = endIntroductionTargetPos + new Vector3(0, 800, 0);

        yuanJunTargetPos = m_yuanJun.transform.localPosition;
        yuanJunBeginPos = yuanJunTargetPos - new Vector3(0, 300, 0);
        yuanJunEndPos = yuanJunTargetPos + new Vector3(0, 800, 0);
    }

    protected override void onDestroy()
    {
    }

    /// <summary>
    /// Any status other than the first, including the end states left by a finished sequence, shows
    /// the yuanJun hint.
    /// </summary>
    protected override void onShow(object param = null, Type childView = null)
    {
        if (status == DISPLAY_FIRST_INTRODUCTION)
        {
            DisplayBattleIntroduction();
        }
        else
        {
            DisplayYuanJun();
        }
    }

    /// <summary>
    /// Unsubscribes on the first call so the flag is set once. OnClickPanel reads the flag to
    /// decide whether a click finishes the text or moves to the skill step.
    /// </summary>
    private void OnStartDisplayFinish()
    {
        startDisplayFinish = true;
        startDisplay.onDisplayFinish -= OnStartDisplayFinish;
    }

    private void OnEndDisplayFinish()
    {
        endDisplayFinish = true;
        endDisplay.onDisplayFinish -= OnEndDisplayFinish;
    }

    /// <summary>
    /// Deactivates every top-level step group so the next step can show just its own.
    /// </summary>
    private void HideAll()
    {
        m_bingZhong.SetActive(false);
        m_skill.SetActive(false);
        m_action.SetActive(false);
        m_time.SetActive(false);
        m_start.SetActive(false);
        m_endIntroduction.SetActive(false);
        m_yuanJun.SetActive(false);
    }

    /// <summary>
    /// Two separate if chains test status. Every branch of the first chain leaves status at a value
    /// the second chain does not match (0 unchanged, DISPLAY_FIRST_INTRODUCTION_END or
    /// HIDE_BING_ZHONG), so one click never triggers two steps.
    /// </summary>
    private void OnClickPanel(GameObject go)
    {
        if (status == DISPLAY_FIRST_INTRODUCTION)
        {
            if (!startDisplayFinish)
            {
                startDisplay.Finish();
            }
            else
            {
                DisplaySkill();
            }
        }
        else if (status == DISPLAY_BING_ZHONG)
        {
            HideBingZhong();
        }

        if (status == DISPLAY_SKILL)
        {
            HideSkill();
        }
        else if (status == DISPLAY_TIME)
        {
            HideTime();
        }
        else if (status == DISPLAY_MOVE)
        {
            // Leaving the move step swaps straight to the attack hint with no slide.
            HideMove();
        }
        else if (status == DISPLAY_ATTACK)
        {
            HideAttack();
        }
        else if (status == DISPLAY_END_INTRODUCTION)
        {
            // As with the opening text, the first click only completes the typing text, and a
            // later click slides the panel away.
            if (!endDisplayFinish)
            {
                endDisplay.Finish();
            }
            else
            {
                HideEndIntroduction();
            }
        }
        else if (status == DISPLAY_YUAN_JUN)
        {
            HideYuanJun();
        }
    }

    /// <summary>
    /// Called when HideSkill's tween finishes. Status stays HIDE_SKILL until the hint lands, so
    /// clicks are ignored meanwhile.
    /// </summary>
    private void DisplayBingZhong()
    {
        HideAll();

        m_bingZhong.SetActive(true);

        m_bingZhongHint.transform.localPosition = bingZhongBeginPos;
        // The hint jumps 500 below its layout place and rises into it in flyTime seconds.
        TweenPosition bingZhongHintTween = TweenPosition.Begin(m_bingZhongHint, flyTime, bingZhongTargetPos);
        bingZhongHintTween.AddOnFinished(new EventDelegate(OnDisplayBingZhongFinish));

        m_bingZhongFrame.transform.localScale = scale;
        TweenScale tweenScale = TweenScale.Begin(m_bingZhongFrame, scaleTime, Vector3.one);
        tweenScale.style = UITweener.Style.PingPong;
    }

    private void OnDisplayBingZhongFinish()
    {
        status = DISPLAY_BING_ZHONG;
    }

    private void HideBingZhong()
    {
        // Set before the tweens so the second chain in OnClickPanel and any further clicks do
        // nothing until DisplayTime runs.
        status = HIDE_BING_ZHONG;

        TweenPosition.Begin(m_bingZhongFrame, flyTime, bingZhongFrameEndPos);

        TweenPosition bingZhongHintTween = TweenPosition.Begin(m_bingZhongHint, flyTime, bingZhongHintEndPos);
        // TweenPosition.Begin reuses the tweener already on m_bingZhongHint, which still holds
        // OnDisplayBingZhongFinish. Clearing it stops that callback from setting status back to
        // DISPLAY_BING_ZHONG when the exit ends, and leaves DisplayTime as the only follow-up.
        bingZhongHintTween.onFinished.Clear();
        bingZhongHintTween.AddOnFinished(new EventDelegate(DisplayTime));
    }

    /// <summary>
    /// Shows the opening group, whose text types out through startDisplay. There is no tween, so
    /// status stays DISPLAY_FIRST_INTRODUCTION and waits for clicks.
    /// </summary>
    private void DisplayBattleIntroduction()
    {
        HideAll();
        m_start.SetActive(true);
    }

    private void DisplaySkill()
    {
        HideAll();
        // Status moves off the first value at once, so a click during the slide-in neither reruns
        // this step nor matches the second chain.
        status = DISPLAY_FIRST_INTRODUCTION_END;
        m_skill.SetActive(true);

        m_skillHint.transform.localPosition = skillBeginPos;
        TweenPosition skillHintTween = TweenPosition.Begin(m_skillHint, flyTime, skillTargetPos);
        skillHintTween.AddOnFinished(new EventDelegate(OnDisplaySkillFinish));


        m_skillFrame.transform.localScale = scale;
        TweenScale tweenScale = TweenScale.Begin(m_skillFrame, scaleTime, Vector3.one);
        tweenScale.style = UITweener.Style.PingPong;
    }

    private void OnDisplaySkillFinish()
    {
        status = DISPLAY_SKILL;
    }

    private void HideSkill()
    {
        status = HIDE_SKILL;

        // Slides the whole skill group 500 units right; its callback list is cleared so only
        // DisplayBingZhong follows.
        TweenPosition skillTween = TweenPosition.Begin(m_skill, flyTime, skillHintEndPos);
        skillTween.onFinished.Clear();
        skillTween.AddOnFinished(new EventDelegate(DisplayBingZhong));
    }

    private void DisplayTime()
    {
        HideAll();

        m_time.SetActive(true);

        m_timeHint.transform.localPosition = timeBeginPos;
        TweenPosition timeHintTween = TweenPosition.Begin(m_timeHint, flyTime, timeTargetPos);
        timeHintTween.AddOnFinished(new EventDelegate(OnDisplayTimeFinish));


        m_timeFrame.transform.localScale = scale;
        TweenScale tweenScale = TweenScale.Begin(m_timeFrame, scaleTime, Vector3.one);
        tweenScale.style = UITweener.Style.PingPong;
    }

    private void OnDisplayTimeFinish()
    {
        status = DISPLAY_TIME;
    }

    private void HideTime()
    {
        status = HIDE_TIME;

        // Moves the time group 300 units up, then starts the move step.
        TweenPosition timeTween = TweenPosition.Begin(m_time, flyTime, timeEndPos);
        timeTween.onFinished.Clear();
        timeTween.AddOnFinished(new EventDelegate(DisplayMove));
    }

    /// <summary>
    /// Places the move and attack hints over the blue main hero on screen and aims the attack arrow
    /// at the red main hero. Both sides' main heroes must be found through ArmyMgr when this runs.
    /// </summary>
    private void DisplayMove()
    {
        HideAll();

        m_action.SetActive(true);
        m_move.SetActive(true);
        m_attack.SetActive(false);

        Army army = Singleton<ArmyMgr>.Instance.Get(Singleton<BattleMgr>.Instance.BlueSide.mainHero.id);
        // Converts the battlefield world position to screen pixels, then through the UI camera to
        // UI world space. screen1 keeps the pixel position with z dropped, for the arrow angle.
        Vector3 view1 = Singleton<BattleFieldCamera>.Instance.MainCamera.WorldToScreenPoint(army.position);
        Vector3 screen1 = view1;
        screen1.z = 0;
        view1 = ViewManager.GetInstance().uiCamera.camera.ScreenToWorldPoint(view1);
        // The hint and effect offsets from the frame are taken before the frame moves, so the
        // group keeps its layout shape around the hero.
        Vector3 offset1Hint = m_moveHint.transform.position - m_moveFrame.transform.position;
        Vector3 offset1Effect = m_moveEffect.transform.position - m_moveFrame.transform.position;
        m_moveFrame.transform.position = view1;
        m_moveHint.transform.position = view1 + offset1Hint;
        m_moveEffect.transform.position = view1 + offset1Effect;

        // The attack parts reuse the move offsets, so both hints appear at the same spot.
        m_attackFrame.transform.position = view1;
        m_attackHint.transform.position = view1 + offset1Hint;
        m_attackEffect.transform.position = view1 + offset1Effect;

        // Recomputed from the hint's new place, replacing onInit's values. For example, a hint now
        // at local (200, -100, 0) starts at (200, -600, 0), and the attack group later flies to
        // (200, 700, 0).
        moveTargetPos = m_moveHint.transform.localPosition;
        moveBeginPos = moveTargetPos + new Vector3(0f, -500f, 0f);
        attackEndPos = moveTargetPos + new Vector3(0, 800, 0);
        m_moveHint.transform.localPosition = moveBeginPos;

        Army redArmy = Singleton<ArmyMgr>.Instance.Get(Singleton<BattleMgr>.Instance.RedSide.mainHero.id);
        Vector3 view2 = Singleton<BattleFieldCamera>.Instance.MainCamera.WorldToScreenPoint(redArmy.position);
        Vector3 screen2 = view2;
        screen2.z = 0;

        // Only the pitch of a look rotation along the screen vector from blue to red is used,
        // subtracted from 270 degrees. For red up and to the right at 45 degrees, the pitch reads
        // 315, giving -45 degrees about z.
        m_attackArrow.transform.localRotation = Quaternion.Euler(0, 0, 270 - Quaternion.LookRotation(screen2 - screen1).eulerAngles.x);

        TweenPosition moveTween = TweenPosition.Begin(m_moveHint, flyTime, moveTargetPos);
        moveTween.AddOnFinished(new EventDelegate(OnDisplayMoveFinish));

        m_moveFrame.transform.localScale = scale;
        TweenScale tweenScale = TweenScale.Begin(m_moveFrame, scaleTime, Vector3.one);
        tweenScale.style = UITweener.Style.PingPong;
    }

    private void OnDisplayMoveFinish()
    {
        status = DISPLAY_MOVE;
    }

    private void HideMove()
    {
        DisplayAttack();
    }

    /// <summary>
    /// Swaps within m_action without HideAll, since move and attack share that group and the
    /// positions set in DisplayMove. Status becomes DISPLAY_ATTACK at once, so the next click hides
    /// it.
    /// </summary>
    private void DisplayAttack()
    {
        m_move.SetActive(false);
        m_attack.SetActive(true);
        m_attackFrame.transform.localScale = scale;
        TweenScale tweenScale = TweenScale.Begin(m_attackFrame, scaleTime, Vector3.one);
        tweenScale.style = UITweener.Style.PingPong;

        status = DISPLAY_ATTACK;
    }

    private void HideAttack()
    {
        status = HIDE_ATTACK;

        // Flies the attack group to attackEndPos, then shows the closing text.
        TweenPosition tween = TweenPosition.Begin(m_attack, flyTime, attackEndPos);
        tween.onFinished.Clear();
        tween.AddOnFinished(new EventDelegate(DisplayEndIntroduction));
    }

    /// <summary>
    /// Status stays HIDE_ATTACK until the slide-in ends, so clicks during it are ignored.
    /// </summary>
    private void DisplayEndIntroduction()
    {
        HideAll();

        m_endIntroduction.SetActive(true);
        m_endIntroduction.transform.localPosition = endIntroductionBeginPos;
        TweenPosition inTween = TweenPosition.Begin(m_endIntroduction, flyTime, endIntroductionTargetPos);
        inTween.AddOnFinished(new EventDelegate(OnDisplayEndIntroductionFinish));
    }

    private void OnDisplayEndIntroductionFinish()
    {
        status = DISPLAY_END_INTRODUCTION;
    }

    private void HideEndIntroduction()
    {
        status = HIDE_END_INTRODUCTION;
        TweenPosition tween = TweenPosition.Begin(m_endIntroduction, flyTime, endIntroductionEndPos);
        tween.onFinished.Clear();
        tween.AddOnFinished(new EventDelegate(OnHideEndIntroductionFinish));
    }

    /// <summary>
    /// Ends the sequence by hiding the panel and, if a handler is attached, resuming the battle.
    /// Status stays HIDE_END_INTRODUCTION, so the next onShow goes to yuanJun.
    /// </summary>
    private void OnHideEndIntroductionFinish()
    {
        Hide();
        if (IntroductionEvent.continueBattle != null)
        {
            IntroductionEvent.continueBattle();
        }
    }

    /// <summary>
    /// Slides the yuanJun group 300 units up into place. The callback list is cleared so earlier
    /// handlers on this tweener do not fire.
    /// </summary>
    private void DisplayYuanJun()
    {
        HideAll();

        m_yuanJun.SetActive(true);
        m_yuanJun.transform.localPosition = yuanJunBeginPos;
        TweenPosition inTween = TweenPosition.Begin(m_yuanJun, flyTime, yuanJunTargetPos);
        inTween.onFinished.Clear();
        inTween.AddOnFinished(new EventDelegate(OnDisplayYuanJunFinish));
    }

    private void OnDisplayYuanJunFinish()
    {
        status = DISPLAY_YUAN_JUN;
    }

    private void HideYuanJun()
    {
        status = HIDE_YUAN_JUN;
        TweenPosition tween = TweenPosition.Begin(m_yuanJun, flyTime, yuanJunEndPos);
        tween.onFinished.Clear();
        tween.AddOnFinished(new EventDelegate(OnHideYuanJunFinish));
    }

    /// <summary>
    /// Same ending as OnHideEndIntroductionFinish. Status stays HIDE_YUAN_JUN, so later shows
    /// repeat this hint.
    /// </summary>
    private void OnHideYuanJunFinish()
    {
        Hide();
        if (IntroductionEvent.continueBattle != null)
        {
            IntroductionEvent.continueBattle();
        }
    }

	/// <summary>
	/// Looks up every child by a fixed hierarchy path, so a renamed or missing child makes Find
	/// return null and the .gameObject access throw. Registers the panel with ViewManager
	/// afterwards.
	/// </summary>
	protected override void Awake() 
	{
	    base.Awake();  
		this.m_center = base.transform.Find("m_center").gameObject;
		this.m_start = base.transform.Find("m_center/m_start").gameObject;
		this.m_startFrame = base.transform.Find("m_center/m_start/m_startFrame").gameObject;
		this.txt_startHint = base.transform.Find("m_center/m_start/txt_startHint").gameObject;
		this.txt_start = base.transform.Find("m_center/m_start/txt_start").gameObject;
		this.m_endIntroduction = base.transform.Find("m_center/m_endIntroduction").gameObject;
		this.m_endFrame = base.transform.Find("m_center/m_endIntroduction/m_endFrame").gameObject;
		this.txt_endHint = base.transform.Find("m_center/m_endIntroduction/txt_endHint").gameObject;
		this.txt_end = base.transform.Find("m_center/m_endIntroduction/txt_end").gameObject;
		this.m_yuanJun = base.transform.Find("m_center/m_yuanJun").gameObject;
		this.txt_yuanJunHint = base.transform.Find("m_center/m_yuanJun/txt_yuanJunHint").gameObject;
		this.txt_yuanJun = base.transform.Find("m_center/m_yuanJun/txt_yuanJun").gameObject;
		this.m_bingZhong = base.transform.Find("m_center/m_bingZhong").gameObject;
		this.m_bingZhongFrame = base.transform.Find("m_center/m_bingZhong/m_bingZhongFrame").gameObject;
		this.m_bingZhongHint = base.transform.Find("m_center/m_bingZhong/m_bingZhongHint").gameObject;
		this.txt_bingZhongHint = base.transform.Find("m_center/m_bingZhong/m_bingZhongHint/txt_bingZhongHint").gameObject;
		this.txt_bingZhong = base.transform.Find("m_center/m_bingZhong/m_bingZhongHint/txt_bingZhong").gameObject;
		this.m_action = base.transform.Find("m_center/m_action").gameObject;
		this.m_move = base.transform.Find("m_center/m_action/m_move").gameObject;
		this.m_moveEffect = base.transform.Find("m_center/m_action/m_move/m_moveEffect").gameObject;
		this.m_moveFrame = base.transform.Find("m_center/m_action/m_move/m_moveFrame").gameObject;
		this.m_moveHint = base.transform.Find("m_center/m_action/m_move/m_moveHint").gameObject;
		this.txt_moveHint = base.transform.Find("m_center/m_action/m_move/m_moveHint/txt_moveHint").gameObject;
		this.txt_move = base.transform.Find("m_center/m_action/m_move/m_moveHint/txt_move").gameObject;
		this.m_attack = base.transform.Find("m_center/m_action/m_attack").gameObject;
		this.m_attackEffect = base.transform.Find("m_center/m_action/m_attack/m_attackEffect").gameObject;
		this.m_attackArrow = base.transform.Find("m_center/m_action/m_attack/m_attackEffect/m_attackArrow").gameObject;
		this.m_attackFrame = base.transform.Find("m_center/m_action/m_attack/m_attackFrame").gameObject;
		this.m_attackHint = base.transform.Find("m_center/m_action/m_attack/m_attackHint").gameObject;
		this.txt_ActionHint = base.transform.Find("m_center/m_action/m_attack/m_attackHint/txt_ActionHint").gameObject;
		this.txt_action = base.transform.Find("m_center/m_action/m_attack/m_attackHint/txt_action").gameObject;
		this.m_skill = base.transform.Find("m_center/m_skill").gameObject;
		this.m_skillFrame = base.transform.Find("m_center/m_skill/m_skillFrame").gameObject;
		this.m_skillHint = base.transform.Find("m_center/m_skill/m_skillHint").gameObject;
		this.txt_skillHint = base.transform.Find("m_center/m_skill/m_skillHint/txt_skillHint").gameObject;
		this.txt_skill = base.transform.Find("m_center/m_skill/m_skillHint/txt_skill").gameObject;
		this.m_time = base.transform.Find("m_center/m_time").gameObject;
		this.m_timeFrame = base.transform.Find("m_center/m_time/m_timeFrame").gameObject;
		this.m_timeHint = base.transform.Find("m_center/m_time/m_timeHint").gameObject;
		this.txt_timeHint = base.transform.Find("m_center/m_time/m_timeHint/txt_timeHint").gameObject;
		this.txt_time = base.transform.Find("m_center/m_time/m_timeHint/txt_time").gameObject;
		ViewManager.GetInstance().addView(this);
	}

}
