/*
 * Pops up the announcement for one newly unlocked function. onShow fills the icon, caption and
 * text from its config and starts an animation coroutine. A click on the mask dismisses the panel
 * only after the animation has finished. On dismissal the panel either plays the function's intro
 * through FunctionActivateMgr or opens the general reward panel with the function id attached; the
 * reward panel is used when the config has a drop and the status is not yet rewarded.
 */
using UnityEngine;
using System.Collections;
using System;
using cfg;
public class FunctionActivatePanel : View
{
    private bool mCanHide = false;
    private int mFunctionId;
    private GameObject m_main;
    private GameObject txt_caption;
    private GameObject m_icon;
    private GameObject txt_content;
    private GameObject m_hint;
    private GameObject m_mask;
    private GameObject m_new_func_activated;

    protected override void onInit()
    {
        layer = LAYER_DIALOG;
        UIEventListener.Get(m_mask).onClick = OnClickMask;
    }

    protected override void onDestroy()
    {

    }

    /// <summary>
    /// A null param returns early, leaving the previous function id and mCanHide as they were.
    /// </summary>
    protected override void onShow(object param = null, System.Type childView = null)
    {
        if (param == null)
        {
            return;
        }
        mCanHide = false;
        Singleton<BattleMgr>.Instance.Context.Type = BattleContext.BattleType.None;
        mFunctionId = (int)param;
        fill(mFunctionId);
        StartCoroutine(play());
    }

    protected override void onHide(System.Type childView = null)
    {

    }

    private void fill(int id)
    {
        FunctionActivateCfg cfg = FunctionActivateCfg.Get(id);
        SetUISpriteName(m_icon, cfg.atlas, cfg.sprite);
        m_icon.GetComponent<UISprite>().MakePixelPerfect();
        SetLabelText(txt_caption, cfg.caption);
        SetLabelText(txt_content, cfg.content);
    }

    private IEnumerator play()
    {
        // Starts the main box off-screen to the right: on a 1280-pixel screen, x is (1280 + 1000)
        // * 0.5 = 1140. After the 1.5 s banner it slides to the centre in 0.2 s, and clicks are
        // accepted from 2.3 s on.
        m_main.transform.localPosition = new Vector3((Screen.width + 1000) * 0.5f, 0);
        m_hint.SetActive(false);
        m_new_func_activated.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        TweenPosition.Begin(m_main, 0.2f, Vector3.zero);
        yield return new WaitForSeconds(0.8f);
        m_new_func_activated.SetActive(false);
        m_hint.SetActive(true);
        mCanHide = true;
    }

    private void OnClickMask(GameObject go)
    {
        if (!mCanHide)
            return;

        Hide();
        FunctionActivateStatus status = Singleton<FunctionActivateMgr>.Instance.GetFunctionActivateStatus(mFunctionId);
        if (status == null)
        {
            return;
        }
        FunctionActivateCfg cfg = FunctionActivateCfg.Get(mFunctionId);
        // A negative drop id means there is no reward, so the intro plays directly.
        if (cfg.dropId < 0)
        {
            Singleton<FunctionActivateMgr>.Instance.PlayIntro(mFunctionId);
            return;
        }
        if (status.rewarded)
        {
            Singleton<FunctionActivateMgr>.Instance.PlayIntro(mFunctionId);
        }
        else
        {
            GeneralRewardPanel.RewardContext context = new GeneralRewardPanel.RewardContext();
            context.dropId = cfg.dropId;
            context.rewardFrom = GeneralRewardPanel.RewardContext.RewardFrom.FunctionActivate;
            context.userData = mFunctionId;
            ViewManager.GetInstance().ShowView<GeneralRewardPanel>(-1, context);
        }
    }

    /// <summary>
    /// Finds child objects by fixed hierarchy paths, which onInit relies on for the mask click, and
    /// registers the view with ViewManager.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_main = transform.Find("m_main").gameObject;
        txt_caption = transform.Find("m_main/content/txt_caption").gameObject;
        m_icon = transform.Find("m_main/content/m_icon").gameObject;
        txt_content = transform.Find("m_main/content/txt_content").gameObject;
        m_hint = transform.Find("m_main/m_hint").gameObject;
        m_mask = transform.Find("m_mask").gameObject;
        m_new_func_activated = transform.Find("m_new_func_activated").gameObject;

        ViewManager.GetInstance().addView((View)this);
    }

}
