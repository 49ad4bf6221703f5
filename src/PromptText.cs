/*
 * Floating battle texts (hit, critical, miss, buff) that follow an army on screen and animate out.
 * Init takes a pooled label from PromptTextMgr.ListPrompText or instantiates one, and places it
 * under a holder object on this component. It subscribes to army, camera and fight-end events and
 * queues itself with PromptTextMgr, which later calls Prompt. Each subclass's Do sets text, colour
 * and scale, starts a tween and hooks OnFinish to its end. OnFinish unsubscribes, strips the
 * animation components and returns the label to the pool.
 */
using cfg;
using UnityEngine;

public class PromptText : MonoBehaviour
{
    public string Text
    {
        get { return mText; }
    }

    /// <summary>
    /// The holder is placed right away by OnArmyPositionChanged(mId). Registration with
    /// PromptTextMgr comes last because it may call Destroy at once on a duplicate buff text, which
    /// needs mLabel and the event subscriptions already in place.
    /// </summary>
    public void Init(Camera mainCamera, GameObject label, int id, Vector3 deltaPosition, string text, Color color)
    {
        mMainCamera = mainCamera;
        mId = id;
        mDeltaPosition = deltaPosition;
        mText = text;
        mColor = color;
        if (Singleton<PromptTextMgr>.Instance.ListPrompText.Count > 0)
        {
            mLabel = Singleton<PromptTextMgr>.Instance.ListPrompText.First.Value;
            mParent = mLabel.transform.parent.gameObject;
            // A pooled label keeps its old holder, so the holder is moved under this component and
            // reset instead of a new one being created.
            mParent.transform.parent = transform;
            mParent.transform.position = Vector3.zero;
            mParent.transform.rotation = Quaternion.identity;
            mParent.transform.localScale = Vector3.one;
            mLabel.transform.parent = mParent.transform;
            mLabel.transform.localPosition = Vector3.zero;
            mLabel.transform.localRotation = Quaternion.identity;
            // Taking the label out of the pool keeps any other prompt from reusing it while this
            // one shows.
            Singleton<PromptTextMgr>.Instance.ListPrompText.RemoveFirst();
        }
        else
        {
            mParent = new GameObject("parent");
            mParent.transform.parent = transform;
            mParent.transform.position = Vector3.zero;
            mParent.transform.rotation = Quaternion.identity;
            mParent.transform.localScale = Vector3.one;
            mLabel = Instantiate(label) as GameObject;
            mLabel.transform.parent = mParent.transform;
            mLabel.transform.localPosition = Vector3.zero;
            mLabel.transform.localRotation = Quaternion.identity;
        }
        BattleEvent.OnArmyPositionChanged += OnArmyPositionChanged;
        BattleEvent.OnBattleFieldCameraPositionChanged += OnBattleFieldCameraPositionChanged;
        BattleEvent.OnFightEnd += OnFightEnd;
        OnArmyPositionChanged(mId);
        Singleton<PromptTextMgr>.Instance.PushPromptInArray(mId, this);
    }

    public void Prompt()
    {
        Do();
    }

    public void Destroy()
    {
        OnFinish();
    }

    public void OnDestroy()
    {
        BattleEvent.OnBattleFieldCameraPositionChanged -= OnBattleFieldCameraPositionChanged;
        BattleEvent.OnArmyPositionChanged -= OnArmyPositionChanged;
        BattleEvent.OnFightEnd -= OnFightEnd;
    }

    protected void OnArmyPositionChanged(int id)
    {
        // Events for other armies are ignored, and Unity's destroyed-object checks skip the update
        // once the holder or label is gone.
        if (id != mId || !mParent || !mLabel)
        {
            return;
        }
        var army = Singleton<ArmyMgr>.Instance.Get(mId);
        mParent.transform.position = getScreenPosition(army.position);
    }

    /// <summary>
    /// Any camera move changes the army's screen position, so this repositions regardless of which
    /// army moved.
    /// </summary>
    protected void OnBattleFieldCameraPositionChanged()
    {
        var army = Singleton<ArmyMgr>.Instance.Get(mId);
        mParent.transform.position = getScreenPosition(army.position);
    }

    protected virtual void Do()
    {

    }

    /// <summary>
    /// Destroy(this) removes only this component, and Unity carries it out at the end of the frame,
    /// so the lines after it still run. The label is reset to empty white text at unit scale, and
    /// its spring, alpha and scale tweens are removed so the next Init gets a plain label. The
    /// holder stays attached under it.
    /// </summary>
    protected void OnFinish()
    {
        BattleEvent.OnBattleFieldCameraPositionChanged -= OnBattleFieldCameraPositionChanged;
        BattleEvent.OnArmyPositionChanged -= OnArmyPositionChanged;
        BattleEvent.OnFightEnd -= OnFightEnd;
        Destroy(this);
        View.SetLabelText(mLabel, string.Empty, Color.white);
        mLabel.GetComponent<UILabel>().material.color = Color.white;
        mLabel.transform.localScale = Vector3.one;
        Destroy(mLabel.GetComponent<SpringPosition>());
        Destroy(mLabel.GetComponent<TweenAlphaEx>());
        Destroy(mLabel.GetComponent<TweenScale>());
        Destroy(mLabel.GetComponent<UITweener>());
        Singleton<PromptTextMgr>.Instance.ListPrompText.AddLast(mLabel);
    }

    protected void OnFightEnd()
    {
        OnFinish();
    }

    /// <summary>
    /// Projects the world point with the main camera, adds mDeltaPosition in screen pixels, then
    /// maps the result back through the UI camera, so the offset is in screen space. Example: an
    /// army at screen (300,200) with delta (0,50,0) puts the holder where the UI camera shows
    /// (300,250).
    /// </summary>
    protected Vector3 getScreenPosition(Vector3 vWorldPos)
    {
        var vPos = mMainCamera.WorldToScreenPoint(vWorldPos);
        vPos += mDeltaPosition;
        vPos = ViewManager.GetInstance().uiCamera.camera.ScreenToWorldPoint(vPos);
        return vPos;
    }

    protected Camera mMainCamera;
    protected GameObject mLabel;
    protected GameObject mParent;
    protected int mId;
    protected Vector3 mDeltaPosition;
    protected string mText;
    protected Color mColor;
}

/// <summary>
/// Enlarges the label 1.5 times, springs it toward local (0,70,0) and finishes when the alpha
/// tween, given 0.5 as its last argument, completes.
/// </summary>
public class HitText : PromptText
{
    protected override void Do()
    {
        var uiLabel = mLabel.GetComponent<UILabel>();
        uiLabel.text = mText;
        uiLabel.MakePixelPerfect();
        uiLabel.color = mColor;
        uiLabel.gameObject.transform.localScale *= 1.5f;
        SpringPosition.Begin(mLabel, new Vector3(0, 70, 0), 2);
        var tween = TweenAlphaEx.Begin(mLabel, 0.8f, 1, 0.5f);
        EventDelegate.Add(tween.onFinished, OnFinish);
    }
}

/// <summary>
/// Like HitText, but it finishes on a 0.5 second scale tween that grows the already enlarged label
/// a further 1.7 times.
/// </summary>
public class BaojiText : PromptText
{
    protected override void Do()
    {
        var uiLabel = mLabel.GetComponent<UILabel>();
        uiLabel.text = mText;
        uiLabel.MakePixelPerfect();
        uiLabel.color = mColor;
        uiLabel.gameObject.transform.localScale *= 1.5f;
        SpringPosition.Begin(mLabel, new Vector3(0, 70, 0), 2);
        var tween = TweenScale.Begin(mLabel, 0.5f, uiLabel.gameObject.transform.localScale * 1.7f);
        EventDelegate.Add(tween.onFinished, OnFinish);
    }
}

/// <summary>
/// Doubles the label size and passes 0.7 as the last alpha-tween argument; otherwise the same as
/// HitText.
/// </summary>
public class MissText : PromptText
{
    protected override void Do()
    {
        var uiLabel = mLabel.GetComponent<UILabel>();
        uiLabel.text = mText;
        uiLabel.MakePixelPerfect();
        uiLabel.color = mColor;
        uiLabel.gameObject.transform.localScale *= 2;
        SpringPosition.Begin(mLabel, new Vector3(0, 70, 0), 2);
        var tween = TweenAlphaEx.Begin(mLabel, 0.8f, 1, 0.7f);
        EventDelegate.Add(tween.onFinished, OnFinish);
    }
}

/// <summary>
/// Passes 1.0 as the last alpha-tween argument, so it differs from HitText only there.
/// </summary>
public class PositiveBuffText : PromptText
{
    protected override void Do()
    {
        var uiLabel = mLabel.GetComponent<UILabel>();
        uiLabel.text = mText;
        uiLabel.MakePixelPerfect();
        uiLabel.color = mColor;
        uiLabel.gameObject.transform.localScale *= 1.5f;
        SpringPosition.Begin(mLabel, new Vector3(0, 70, 0), 2);
        var tween = TweenAlphaEx.Begin(mLabel, 0.8f, 1, 1.0f);
        EventDelegate.Add(tween.onFinished, OnFinish);
    }
}

/// <summary>
/// Springs toward local y -70 instead of +70, so negative buffs move the opposite way to positive
/// ones.
/// </summary>
public class NegativeBuffText : PromptText
{
    protected override void Do()
    {
        var uiLabel = mLabel.GetComponent<UILabel>();
        uiLabel.text = mText;
        uiLabel.MakePixelPerfect();
        uiLabel.color = mColor;
        uiLabel.gameObject.transform.localScale *= 1.5f;
        SpringPosition.Begin(mLabel, new Vector3(0, -70, 0), 2);
        var tween = TweenAlphaEx.Begin(mLabel, 0.8f, 1, 1.0f);
        EventDelegate.Add(tween.onFinished, OnFinish);
    }
}

/// <summary>
/// Has no spring motion: the label stays over the army and grows 1.7 times over one second before
/// finishing.
/// </summary>
public class StatusBuffText : PromptText
{
    protected override void Do()
    {
        var uiLabel = mLabel.GetComponent<UILabel>();
        uiLabel.text = mText;
        uiLabel.MakePixelPerfect();
        uiLabel.color = mColor;
        uiLabel.gameObject.transform.localScale *= 1.5f;
        var tween = TweenScale.Begin(mLabel, 1.0f, uiLabel.gameObject.transform.localScale * 1.7f);
        EventDelegate.Add(tween.onFinished, OnFinish);
    }
}
