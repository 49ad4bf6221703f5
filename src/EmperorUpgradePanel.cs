/*
 * Shows the level-up result screen. Awake caches the child objects under "result" and registers
 * the view with ViewManager. onShow reads the current and previous role level from RoleMgr, fills
 * the "before" labels at once and animates the "after" labels upward from zero with coroutines.
 * Clicking the full-screen mask hides the panel, and onHide stops the level-up sound and resumes
 * the main music.
 */
using UnityEngine;
using cfg;

public class EmperorUpgradePanel : View
{
    #region 自动生成代码
    GameObject m_food_recover;
    GameObject m_arrow;
    GameObject txt_foodBefore;
    GameObject txt_foodAfter;
    GameObject m_level_upgrade;
    GameObject txt_level;
    GameObject m_wujiangdengjishangxian_increase;
    GameObject m_arrow_0;
    GameObject txt_heroLevelBefore;
    GameObject txt_heroLevelAfter;
    GameObject m_wujiangshu_increase;
    GameObject m_arrow_1;
    GameObject txt_heroBefore;
    GameObject txt_heroAfter;
    GameObject m_mask;
    protected override void Awake()
    {
        base.Awake();
        m_food_recover = transform.Find("result/m_food_recover").gameObject;
        m_arrow = transform.Find("result/m_food_recover/m_arrow").gameObject;
        txt_foodBefore = transform.Find("result/m_food_recover/txt_foodBefore").gameObject;
        txt_foodAfter = transform.Find("result/m_food_recover/txt_foodAfter").gameObject;
        m_level_upgrade = transform.Find("result/m_level_upgrade").gameObject;
        txt_level = transform.Find("result/m_level_upgrade/txt_level").gameObject;
        m_wujiangdengjishangxian_increase = transform.Find("result/m_wujiangdengjishangxian_increase").gameObject;
        m_arrow_0 = transform.Find("result/m_wujiangdengjishangxian_increase/m_arrow").gameObject;
        txt_heroLevelBefore = transform.Find("result/m_wujiangdengjishangxian_increase/txt_heroLevelBefore").gameObject;
        txt_heroLevelAfter = transform.Find("result/m_wujiangdengjishangxian_increase/txt_heroLevelAfter").gameObject;
        m_wujiangshu_increase = transform.Find("result/m_wujiangshu_increase").gameObject;
        m_arrow_1 = transform.Find("result/m_wujiangshu_increase/m_arrow").gameObject;
        txt_heroBefore = transform.Find("result/m_wujiangshu_increase/txt_heroBefore").gameObject;
        txt_heroAfter = transform.Find("result/m_wujiangshu_increase/txt_heroAfter").gameObject;
        m_mask = transform.Find("m_mask").gameObject;
        ViewManager.GetInstance().addView(this);
    }
    #endregion

    int level;
    int mLevelupSoundInstanceId;

    protected override void onInit()
    {
        // The mask gets a BoxCollider, added if it is missing, sized 10000 by 10000, so a click
        // anywhere on screen lands on it and closes the panel.
        BoxCollider c = m_mask.GetComponent<BoxCollider>();
        if (c == null)
        {
            c = m_mask.AddComponent<BoxCollider>();
        }
        c.size = new Vector3(10000, 10000, 1);
        UIEventListener.Get(m_mask).onClick = OnClickMask;        
    }

    protected override void onDestroy()
    {
        
    }

    protected override void onHide(System.Type childView = null)
    {
        Singleton<AudioMgr>.Instance.StopLevelupSound(mLevelupSoundInstanceId);
        Singleton<AudioMgr>.Instance.PlayMainMusic();
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        mLevelupSoundInstanceId = 0;
        Singleton<AudioMgr>.Instance.PlayUIAppear();
        // Clearing the flag here means RoleMgr.ShowLevelupPanel will not open the panel again for
        // the same level change.
        Singleton<RoleMgr>.Instance.LevelUp = false;
        // Stops counters left over from an earlier showing, so they cannot keep writing into this
        // showing's labels.
        StopAllCoroutines();
        level = Singleton<RoleMgr>.Instance.Level;
        View.SetLabelText(txt_level, level.ToString());
        int oldLevel = Singleton<RoleMgr>.Instance.OldLevel;
        EmperorCfg oldEmperorCfg = EmperorCfg.Get(oldLevel);        
        EmperorCfg curEmperorCfg = EmperorCfg.Get(level);
        // The food before the level-up is taken as current food minus the new level's
        // increaseFood. For example, 50 food with increaseFood 20 shows 30, while 10 food gives
        // -10, which is clamped to 0.
        int beginFood = Singleton<RoleMgr>.Instance.Food - curEmperorCfg.increaseFood;
        if (beginFood < 0)
        {
            beginFood = 0;
        }

        int vipLevel = Singleton<RoleMgr>.Instance.VipLevel;
        VipCfg vipCfg = VipCfg.Get(vipLevel);

        View.SetLabelText(txt_foodBefore, beginFood.ToString());
        // The hero count is the level's heroesLimit plus VIP rights[3], the same formula as
        // RoleMgr.HeroNumMax but using the old level.
        View.SetLabelText(txt_heroBefore, (oldEmperorCfg.heroesLimit + vipCfg.rights[3]).ToString());
        View.SetLabelText(txt_heroLevelBefore, (oldLevel + Consts.LEVEL_DIFF_BETWEEN_HERO_AND_ROLE).ToString());
        //跳转动画、数值
        StartCoroutine(Utils.NumberChange(0, Singleton<RoleMgr>.Instance.Food, 15, txt_foodAfter, 1f/15));
        StartCoroutine(Utils.NumberChange(0, curEmperorCfg.heroesLimit + vipCfg.rights[3], 15, txt_heroAfter, 1f/15));
        StartCoroutine(Utils.NumberChange(0, level + Consts.LEVEL_DIFF_BETWEEN_HERO_AND_ROLE, 15, txt_heroLevelAfter, 1f / 15));
        // The returned id is kept so onHide can stop exactly this sound. It is reset to 0 at the
        // start of onShow.
        mLevelupSoundInstanceId = Singleton<AudioMgr>.Instance.PlayLevelupSound();
    }

    void OnClickMask(GameObject go)
    {
        Hide();
    }
}
