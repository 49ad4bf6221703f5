/*
 * Shows a short animated panel of stat changes. onShow takes a PropChangeContext, resets the tip
 * slots and starts showTips, which gives each nonzero stat its own slot in a fixed order and runs
 * showTip on it. showTip fills a slot with sign, stat and digit sprites from the atlas named in
 * onInit, then slides and fades the slot in, holds it, and slides it out. Tips start 0.2 seconds
 * apart, and the panel hides itself once the last one ends. reset runs on every show and hide: it
 * stops all running coroutines and moves every slot back to its hidden start position below the
 * centre.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Carries one change per stat. A zero field gets no tip, and the sign of a nonzero field picks
/// plus or minus sprites.
/// </summary>
public sealed class PropChangeContext
{
    /// <summary>
    /// These values reach showTip as its int type argument, where they choose the stat sprite.
    /// </summary>
    public enum Type
    {
        Zhanli,
        Bingli,
        Wuli,
        Zhili
    }

    public int zhanli;
    public int bingli;
    public int wuli;
    public int zhili;
}

public class PropChangeTipPanel : View
{
    private const float MOVE_DISTANCE = 40f;
    private const float SHOW_DURATION = 0.7f;
    private const float MOVE_DURATION = 0.3f;

    /// <summary>
    /// Text ids are looked up through Utils.GetString to get sprite names; the MINUS group gives
    /// the stat sprite for a loss and the PLUS group the one for a gain.
    /// </summary>
    private const int TXT_ZHANLI_MINUS = 128;
    private const int TXT_BINGLI_MINUS = 129;
    private const int TXT_WULI_MINUS = 130;
    private const int TXT_ZHILI_MINUS = 131;

    private const int TXT_ZHANLI_PLUS = 132;
    private const int TXT_BINGLI_PLUS = 133;
    private const int TXT_WULI_PLUS = 134;
    private const int TXT_ZHILI_PLUS = 135;

    /// <summary>
    /// Base ids for digit sprites: the digit is added to one of these, so digit 7 of a gain uses id
    /// 118 + 7 = 125.
    /// </summary>
    private const int TXT_MINUS_0 = 108;
    private const int TXT_PLUS_0 = 118;

    private const int TXT_ATLAS = 105;
    private const int TXT_MINUS = 107;
    private const int TXT_PLUS = 106;

    /// <summary>
    /// Atlas name fetched once in onInit and used for every sprite that showTip sets.
    /// </summary>
    private string mAtlas;
    private PropChangeContext mPropChangeContext;

    /// <summary>
    /// Tip slots in the order listed by the UIGameObjectList on the m_tips child; showTips fills
    /// them from index 0.
    /// </summary>
    private GameObject[] m_tips;
    private GameObject m_tipsObj;
    private GPropChangeTip grp_prop_tip_1;
    private GPropChangeTip grp_prop_tip_3;
    private GPropChangeTip grp_prop_tip_4;
    private GPropChangeTip grp_prop_tip_2;

    protected override void onInit()
    {
        mHideSceneOnShow = false;
        layer = LAYER_TOPPEST;
        mAtlas = Utils.GetString(TXT_ATLAS);
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, Type childView = null)
    {
        // Without a context, nothing is reset or started.
        if (param == null) return;

        // Reset comes first so coroutines and slots left from an earlier show can't overlap the
        // new run.
        reset();
        // A param of any other type fails this cast.
        mPropChangeContext = (PropChangeContext)param;
        StartCoroutine(showTips());
    }

    protected override void onHide(Type childView = null)
    {
        reset();
    }

    private void reset()
    {
        // Stopping all coroutines also stops showTip runs that were started without being awaited,
        // so no slot keeps animating after a reset.
        StopAllCoroutines();
        foreach (GameObject go in m_tips)
        {
            go.transform.localPosition = new Vector3(0, -MOVE_DISTANCE, 0);
            go.SetActive(false);
        }
    }

    private IEnumerator showTip(GPropChangeTip gPropChangeTip, int type, int propChange)
    {
        gPropChangeTip.gameObject.SetActive(true);

        // Zero would count as a loss here, though showTips never passes a zero.
        bool plus = propChange > 0;
        SetUISpriteName(gPropChangeTip.m_sign, mAtlas, Utils.GetString(plus ? TXT_PLUS : TXT_MINUS));
        string prop = string.Empty;
        // At most one of these four checks can match; a type outside the enum leaves the stat
        // sprite name empty.
        if (type == (int)PropChangeContext.Type.Zhanli) prop = Utils.GetString(plus ? TXT_ZHANLI_PLUS : TXT_ZHANLI_MINUS);
        if (type == (int)PropChangeContext.Type.Bingli) prop = Utils.GetString(plus ? TXT_BINGLI_PLUS : TXT_BINGLI_MINUS);
        if (type == (int)PropChangeContext.Type.Wuli) prop = Utils.GetString(plus ? TXT_WULI_PLUS : TXT_WULI_MINUS);
        if (type == (int)PropChangeContext.Type.Zhili) prop = Utils.GetString(plus ? TXT_ZHILI_PLUS : TXT_ZHILI_MINUS);
        SetUISpriteName(gPropChangeTip.m_prop, mAtlas, prop);
        int absPropChange = Mathf.Abs(propChange);
        // The decimal text of the magnitude gives one digit per m_nums slot: -27 becomes "27", so
        // m_nums[0] gets id 108 + 2 and m_nums[1] gets id 108 + 7, and later slots are hidden.
        // Digits beyond m_nums.Length are not shown.
        string strPropChange = absPropChange + string.Empty;
        for (int i = 0; i < gPropChangeTip.m_nums.Length; i++)
        {
            gPropChangeTip.m_nums[i].SetActive(i < strPropChange.Length);
            if (i < strPropChange.Length)
            {
                int num = int.Parse(strPropChange[i].ToString());
                SetUISpriteName(gPropChangeTip.m_nums[i], mAtlas, Utils.GetString((plus ? TXT_PLUS_0 : TXT_MINUS_0) + num));
            }
        }


        // Fades from 0.5 to full alpha while rising from 40 below the centre to the centre over
        // 0.3 seconds. The 1-second wait includes that rise, so the tip rests for about 0.7
        // seconds.
        TweenAlphaEx.Begin(gPropChangeTip.gameObject, MOVE_DURATION, 0.5f, 1f);
        TweenPosition.Begin(gPropChangeTip.gameObject, MOVE_DURATION, Vector3.zero);
        yield return new WaitForSeconds(1f);
        // Rises a further 40 while fading back to 0.5, then the slot is hidden and moved back down
        // so it can be reused; one run lasts 1.3 seconds.
        TweenPosition.Begin(gPropChangeTip.gameObject, MOVE_DURATION, new Vector3(0f, MOVE_DISTANCE, 0f));
        TweenAlphaEx.Begin(gPropChangeTip.gameObject, MOVE_DURATION, 1f, 0.5f);
        yield return new WaitForSeconds(MOVE_DURATION);
        gPropChangeTip.gameObject.SetActive(false);
        gPropChangeTip.gameObject.transform.localPosition = new Vector3(0, -MOVE_DISTANCE, 0);
    }

    private IEnumerator showTips()
    {
        // The count tells which stat is shown last, since only the last tip is awaited.
        int totalNum = 0;
        if (mPropChangeContext.zhanli != 0) totalNum++;
        if (mPropChangeContext.bingli != 0) totalNum++;
        if (mPropChangeContext.wuli != 0) totalNum++;
        if (mPropChangeContext.zhili != 0) totalNum++;

        int idx = 0;
        // Each nonzero stat takes the next slot in the order zhanli, bingli, wuli, zhili. Example:
        // zhanli 5 and wuli -3 give totalNum 2; zhanli starts in slot 0 at 0 s, wuli in slot 1 at
        // 0.2 s, and the panel hides at 1.5 s when wuli's run ends.
        if (mPropChangeContext.zhanli != 0)
        {
            GPropChangeTip gPropChangeTip = m_tips[idx].GetComponent<GPropChangeTip>();
            // Earlier tips run on their own and only delay the next start by 0.2 seconds; the last
            // tip is yielded on so that Hide waits for it.
            if (idx != totalNum - 1)
            {
                StartCoroutine(showTip(gPropChangeTip, (int)PropChangeContext.Type.Zhanli, mPropChangeContext.zhanli));
                yield return new WaitForSeconds(0.2f);
            }
            else
                yield return StartCoroutine(showTip(gPropChangeTip, (int)PropChangeContext.Type.Zhanli, mPropChangeContext.zhanli));
            idx++;
        }
        if (mPropChangeContext.bingli != 0)
        {
            GPropChangeTip gPropChangeTip = m_tips[idx].GetComponent<GPropChangeTip>();
            if (idx != totalNum - 1)
            {
                StartCoroutine(showTip(gPropChangeTip, (int)PropChangeContext.Type.Bingli, mPropChangeContext.bingli));
                yield return new WaitForSeconds(0.2f);
            }
            else
                yield return StartCoroutine(showTip(gPropChangeTip, (int)PropChangeContext.Type.Bingli, mPropChangeContext.bingli));
            idx++;
        }
        if (mPropChangeContext.wuli != 0)
        {
            GPropChangeTip gPropChangeTip = m_tips[idx].GetComponent<GPropChangeTip>();
            if (idx != totalNum - 1)
            {
                StartCoroutine(showTip(gPropChangeTip, (int)PropChangeContext.Type.Wuli, mPropChangeContext.wuli));
                yield return new WaitForSeconds(0.2f);
            }
            else
                yield return StartCoroutine(showTip(gPropChangeTip, (int)PropChangeContext.Type.Wuli, mPropChangeContext.wuli));
            idx++;
        }
        if (mPropChangeContext.zhili != 0)
        {
            GPropChangeTip gPropChangeTip = m_tips[idx].GetComponent<GPropChangeTip>();
            if (idx != totalNum - 1)
            {
                StartCoroutine(showTip(gPropChangeTip, (int)PropChangeContext.Type.Zhili, mPropChangeContext.zhili));
                yield return new WaitForSeconds(0.2f);
            }
            else
                yield return StartCoroutine(showTip(gPropChangeTip, (int)PropChangeContext.Type.Zhili, mPropChangeContext.zhili));
            idx++;
        }
        // Also reached at once when all four values are zero.
        Hide();
    }

    protected override void Awake()
    {
        base.Awake();
        // Slots come from this list; the grp_prop_tip lookups below only make sure each of those
        // objects carries a GPropChangeTip.
        m_tips = transform.Find("m_tips").gameObject.GetComponent<UIGameObjectList>().objects;
        m_tipsObj = transform.Find("m_tips").gameObject;
        grp_prop_tip_1 = AddComponentIfNotExist<GPropChangeTip>(transform.Find("m_tips/tip1/grp_prop_tip_1").gameObject);
        grp_prop_tip_3 = AddComponentIfNotExist<GPropChangeTip>(transform.Find("m_tips/tip3/grp_prop_tip_3").gameObject);
        grp_prop_tip_4 = AddComponentIfNotExist<GPropChangeTip>(transform.Find("m_tips/tip4/grp_prop_tip_4").gameObject);
        grp_prop_tip_2 = AddComponentIfNotExist<GPropChangeTip>(transform.Find("m_tips/tip2/grp_prop_tip_2").gameObject);
        // Registers this view with ViewManager.
        ViewManager.GetInstance().addView(this);
    }
}
