/*
 * Shows a stack of reward text tips. onShow takes a string array, resets the slots and runs
 * showTips, which puts each string in its own slot and starts the slots 0.2 seconds apart. Each
 * slot's text is set, then the slot slides and fades in, holds, slides out, and returns to its
 * hidden start position. The panel hides after the last tip ends.
 */
using UnityEngine;
using System.Collections;
using System;

public class RewardTip : View
{
    private const float MOVE_DISTANCE = 40f;
    private const float SHOW_DURATION = 0.7f;
    private const float MOVE_DURATION = 0.3f;

    /// <summary>
    /// Slots come from the UIGameObjectList on m_tips. Tip i goes into slot i, so tips.Length must
    /// not exceed the number of slots.
    /// </summary>
    private GameObject[] m_tips;
    private GameObject m_tipsObj;
    private GRewardTip grp_reward_tip_3;
    private GRewardTip grp_reward_tip_2;
    private GRewardTip grp_reward_tip_1;
    private GRewardTip grp_reward_tip_4;
    private GRewardTip grp_reward_tip_5;

    protected override void onInit()
    {
        mHideSceneOnShow = false;
        layer = LAYER_TOPPEST;
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, Type childView = null)
    {
        // A null param returns before any reset or tip.
        if (param == null) return;

        reset();
        string[] tips = (string[])param;
        StartCoroutine(showTips(tips));
    }

    protected override void onHide(Type childView = null)
    {
        reset();
    }

    private void reset()
    {
        // Also stops staggered tips that were started without being awaited, then parks every slot
        // 40 below the centre and hides it.
        StopAllCoroutines();
        foreach (GameObject go in m_tips)
        {
            go.transform.localPosition = new Vector3(0, -MOVE_DISTANCE, 0);
            go.SetActive(false);
        }
    }

    private IEnumerator showTip(GRewardTip gRewardTip, string tip)
    {
        gRewardTip.gameObject.SetActive(true);
        SetLabelText(gRewardTip.txt_tip, tip);

        // The rise and fade-in take 0.3 seconds and the slot holds until 1 second after its start;
        // it then rises another 40 while fading to 0.5 over 0.3 seconds.
        TweenAlphaEx.Begin(gRewardTip.gameObject, MOVE_DURATION, 0.5f, 1f);
        TweenPosition.Begin(gRewardTip.gameObject, MOVE_DURATION, Vector3.zero);
        yield return new WaitForSeconds(1f);
        TweenPosition.Begin(gRewardTip.gameObject, MOVE_DURATION, new Vector3(0f, MOVE_DISTANCE, 0f));
        TweenAlphaEx.Begin(gRewardTip.gameObject, MOVE_DURATION, 1f, 0.5f);
        yield return new WaitForSeconds(MOVE_DURATION);
        gRewardTip.gameObject.SetActive(false);
        gRewardTip.gameObject.transform.localPosition = new Vector3(0, -MOVE_DISTANCE, 0);
    }

    /// <summary>
    /// Example: three strings start at 0, 0.2 and 0.4 seconds; the third is awaited and ends at 1.7
    /// seconds, then Hide runs. An empty array hides at once.
    /// </summary>
    private IEnumerator showTips(string[] tips)
    {
        for (int i = 0; i < tips.Length; i++)
        {
            GRewardTip gRewardTip = m_tips[i].GetComponent<GRewardTip>();
            if (i != tips.Length - 1)
            {
                StartCoroutine(showTip(gRewardTip, tips[i]));
                yield return new WaitForSeconds(0.2f);
            }
            else
                yield return StartCoroutine(showTip(gRewardTip, tips[i]));
        }
        Hide();
    }

    protected override void Awake()
    {
        base.Awake();
        m_tips = transform.Find("m_tips").gameObject.GetComponent<UIGameObjectList>().objects;
        m_tipsObj = transform.Find("m_tips").gameObject;
        grp_reward_tip_3 = AddComponentIfNotExist<GRewardTip>(transform.Find("m_tips/tip3/grp_reward_tip_3").gameObject);
        grp_reward_tip_2 = AddComponentIfNotExist<GRewardTip>(transform.Find("m_tips/tip2/grp_reward_tip_2").gameObject);
        grp_reward_tip_1 = AddComponentIfNotExist<GRewardTip>(transform.Find("m_tips/tip1/grp_reward_tip_1").gameObject);
        grp_reward_tip_4 = AddComponentIfNotExist<GRewardTip>(transform.Find("m_tips/tip4/grp_reward_tip_4").gameObject);
        grp_reward_tip_5 = AddComponentIfNotExist<GRewardTip>(transform.Find("m_tips/tip5/grp_reward_tip_5").gameObject);
        ViewManager.GetInstance().addView(this);
    }
}
