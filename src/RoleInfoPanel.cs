/*
 * Shows the player's profile screen: name, portrait, level and experience, food and naili stock
 * with refill countdowns, currencies, combat power, VIP icon, furthest normal-chapter stage, arena
 * and biwu ranks, and the formation's hero cards. Awake resolves every child object by path and
 * registers the view, and onInit wires the three buttons. Each onShow subscribes to four RoleEvent
 * updates and redraws everything from the manager singletons; onHide removes those same four
 * subscriptions. While the panel is shown, only the food and naili labels and their timers update
 * live; everything else is a snapshot taken when it opens.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Net;
using cfg;
using battlelogic;

public class RoleInfoPanel : View
{
    /// <summary>
    /// String-table ids passed to Utils.GetString. TXT_RANK takes the rank as a format argument;
    /// the other two are used without arguments.
    /// </summary>
    private static readonly int TXT_RANK = 719;
    private static readonly int TXT_NO_RANK = 720;
    private static readonly int TXT_BREAK_THROUGH_ALL_STAGE = 735;
    /// <summary>
    /// Widget references assigned in Awake by hierarchy path; the fill methods and event handlers
    /// write to them, so renaming a child in the prefab breaks the matching Find call.
    /// </summary>
    private GameObject txt_food;
    private GameObject txt_food_time_left_one;
    private GameObject txt_food_time_left_all;
    private GameObject txt_rmb;
    private GameObject txt_naili_time_left_all;
    private GameObject txt_naili_time_left_one;
    private GameObject txt_naili;
    private GameObject txt_level;
    private GameObject pgsb_exp;
    private GameObject txt_exp;
    private GameObject txt_money;
    private GameObject m_vip_level;
    private GameObject txt_zhanli;
    private GameObject m_head;
    private GameObject m_head_frame;
    private GameObject txt_name;
    private GameObject btn_back;
    private GameObject txt_stage;
    private GameObject txt_arena;
    private GameObject txt_biwu;
    /// <summary>
    /// Card slot objects taken from the UIGameObjectList on team/m_cards; fillCards walks this
    /// array by index, so its order decides which slot shows which troop.
    /// </summary>
    private GameObject[] m_cards;
    private GameObject m_cardsObj;
    private GRoleInfoCard grp_card1;
    private GRoleInfoCard grp_card2;
    private GRoleInfoCard grp_card3;
    private GRoleInfoCard grp_card4;
    private GameObject btn_shezhi;
    private GameObject btn_gongao;
    protected override void onInit()
    {
        UIEventListener.Get(btn_back).onClick = OnClickBack;
        UIEventListener.Get(btn_shezhi).onClick = OnClickShezhi;
        UIEventListener.Get(btn_gongao).onClick = OnClickGonggao;
    }

    protected override void onDestroy()
    {
    }

    /// <summary>
    /// These subscriptions are matched one for one in onHide. Adding an event to only one list
    /// would leave a hidden panel receiving updates, or a shown one never refreshing.
    /// </summary>
    protected override void onShow(object param = null, Type childView = null)
    {
        RoleEvent.OnUpdateFoodTimeChanged += OnUpdateFoodTimeChanged;
        RoleEvent.foodChanged += OnFoodChanged;
        RoleEvent.OnUpdateNailiTimeChanged += OnUpdateNailiTimeChanged;
        RoleEvent.nailiChanged += OnNailiChanged;
        fillRoleInfo();
        fillBattleInfo();
        fillCards();
    }

    protected override void onHide(Type childView = null)
    {
        RoleEvent.OnUpdateFoodTimeChanged -= OnUpdateFoodTimeChanged;
        RoleEvent.foodChanged -= OnFoodChanged;
        RoleEvent.OnUpdateNailiTimeChanged -= OnUpdateNailiTimeChanged;
        RoleEvent.nailiChanged -= OnNailiChanged;
    }

    /// <summary>
    /// Reads the main hero from the formation to pick the portrait and its quality-based frame, so
    /// the formation's main hero id must resolve to an owned hero whose configs exist.
    /// </summary>
    private void fillRoleInfo()
    {
        long mainHeroId = FormationMgr.Instance.GetMainHeroId();
        HeroInfo main_hero = HeroMgr.Instance.GetHero(mainHeroId);
        HeroCfg heroCfg = HeroCfg.Get(main_hero.TypeId);
        HeroModelCfg heroModelCfg = HeroModelCfg.Get(heroCfg.modelId);

        View.SetLabelText(txt_name, RoleMgr.Instance.RoleName);
        View.SetUISpriteName(m_head, heroModelCfg.headAtlas, heroModelCfg.headSprite, false);
        View.SetUISpriteName(m_head_frame, HeroMgr.GetHeadFrameName(heroCfg.quality), false);
        View.SetLabelText(txt_level, RoleMgr.Instance.Level.ToString());
        // At the level cap the label shows 0/0 and an empty bar instead of a ratio. Below it the
        // bar is Exp/ExpMax as a float; for example, 30 of 120 gives 0.25.
        if (RoleMgr.Instance.Level < cfg.Consts.MAX_ROLE_LEVEL)
        {
            View.SetLabelText(txt_exp, (RoleMgr.Instance.Exp).ToString() + "/" + (RoleMgr.Instance.ExpMax).ToString());
            View.SetProgressBar(pgsb_exp, (float)RoleMgr.Instance.Exp / (float)RoleMgr.Instance.ExpMax);
        }
        else
        {
            View.SetLabelText(txt_exp, "0/0");
            View.SetProgressBar(pgsb_exp, 0);
        }
        View.SetLabelText(txt_food, RoleMgr.Instance.Food + "/" + RoleMgr.Instance.FoodMax);
        View.SetLabelText(txt_naili, RoleMgr.Instance.Naili + "/" + RoleMgr.Instance.NailiMax);
        View.SetLabelText(txt_money, RoleMgr.Instance.Money.ToString());
        View.SetLabelText(txt_rmb, RoleMgr.Instance.Yuanbao.ToString());
        View.SetLabelText(txt_zhanli, RoleMgr.Instance.GetZhanli().ToString());
        // The role's current VIP level selects the config that supplies the icon atlas and sprite.
        VipCfg vip_cfg = VipCfg.Get(RoleMgr.Instance.VipLevel);
        View.SetUISpriteName(m_vip_level, vip_cfg.iconAtlas, vip_cfg.iconSprite, false);

        // Calling the timer handlers directly with the manager's current milliseconds seeds both
        // countdown labels on every show, before any timer event fires.
        OnUpdateFoodTimeChanged(RoleMgr.Instance.NextUpdateFoodTimeInMilliseconds);
        OnUpdateNailiTimeChanged(RoleMgr.Instance.NextUpdateNailiTimeInMilliseconds);
    }

    private void fillBattleInfo()
    {
        // Takes the last chapter of the normal type, so at least one such chapter must exist.
        List<Chapter> awake_chapters = ChapterMgr.Instance.GetChaptersByType(ChapterType.PuTong);
        Chapter last_awake = awake_chapters[awake_chapters.Count - 1];
        StageCfg stageCfg = StageCfg.Get(last_awake.curStageId);
        // A current stage id of -1 shows the all-stages-cleared text. stageCfg is read only on the
        // other branch, so its lookup result for -1 is never used.
        if (last_awake.curStageId == -1)
        {
            View.SetLabelText(txt_stage, Utils.GetString(TXT_BREAK_THROUGH_ALL_STAGE));
        }
        else
        {
            View.SetLabelText(txt_stage, stageCfg.name);
        }

        // A rank of zero or below shows the no-rank text, and a positive rank is formatted into
        // TXT_RANK. The biwu block below follows the same rule.
        if (ArenaMgr.Instance.Rank <= 0)
        {
            View.SetLabelText(txt_arena, Utils.GetString(TXT_NO_RANK));
        }
        else
        {
            View.SetLabelText(txt_arena, Utils.GetString(TXT_RANK, ArenaMgr.Instance.Rank));
        }

        if (BiwuMgr.Instance.Rank <= 0)
        {
            View.SetLabelText(txt_biwu, Utils.GetString(TXT_NO_RANK));
        }
        else
        {
            View.SetLabelText(txt_biwu, Utils.GetString(TXT_RANK, BiwuMgr.Instance.Rank));
        }
    }

    /// <summary>
    /// Troops fill the slots in list order. Slots past the troop count are empty, and they are
    /// locked only from heroNum onward. Example: with four slots, two troops and heroNum 3, slots 0
    /// and 1 show heroes, slot 2 is empty but open, and slot 3 shows the lock.
    /// </summary>
    private void fillCards()
    {
        formation.msg.Formation formation = FormationMgr.Instance.GetFormation();
        List<formation.msg.Troop> troop_list = formation.troops;
        int troops_num = troop_list.Count;
        int open_pos = formation.heroNum;

        for (int i = 0; i < m_cards.Length; i++)
        {
            GRoleInfoCard gRoleInfoCard = m_cards[i].GetComponent<GRoleInfoCard>();
            if (i < troops_num)
            {
                fillCard(gRoleInfoCard, troop_list[i].heroId, false);
            }
            else
            {
                bool locked = (i >= open_pos);
                fillCard(gRoleInfoCard, -1, locked);
            }
        }
    }

    private void fillCard(GRoleInfoCard gRoleInfoCard, long heroId, bool locked)
    {
        // Any non-positive id, including the -1 that fillCards passes for empty slots, hides the
        // hero data and shows the lock only when locked is set.
        if (heroId <= 0L)
        {
            gRoleInfoCard.m_data.SetActive(false);
            gRoleInfoCard.m_lock.SetActive(locked);
            return;
        }

        gRoleInfoCard.m_data.SetActive(true);
        gRoleInfoCard.m_lock.SetActive(false);
        HeroInfo hero = HeroMgr.Instance.GetHero(heroId);
        HeroCfg heroCfg = HeroCfg.Get(hero.TypeId);
        HeroModelCfg heroModelCfg = HeroModelCfg.Get(heroCfg.modelId);
        for (int i = 0; i < gRoleInfoCard.m_stars.Length; i++)
        {
            // Star i is lit when i <= quality, so quality 0 shows one star and quality 2 shows
            // three, up to the number of star objects on the card.
            gRoleInfoCard.m_stars[i].SetActive(i <= heroCfg.quality);
        }

        View.SetLabelText(gRoleInfoCard.txt_name, hero.Name);
        View.SetImagePath(gRoleInfoCard.m_card_pic, heroModelCfg.card);
        BingZhongCfg bz_cfg = BingZhongCfg.Get(heroCfg.bingZhongCfgId);
        View.SetUISpriteName(gRoleInfoCard.m_bingzhong, bz_cfg.iconAtlas, bz_cfg.iconSprite, false);
        View.SetUISpriteName(gRoleInfoCard.m_frame, HeroMgr.GetCardFrameName(heroCfg.quality), false);
        View.SetLabelText(gRoleInfoCard.txt_level, hero.Level.ToString());
        // The text is assigned and then hidden straight away, so the bingke label stays invisible
        // whatever the config holds.
        View.SetLabelText(gRoleInfoCard.txt_bingke_level, BingKeCfg.Get(heroCfg.bingKe).levelDesc);
        gRoleInfoCard.txt_bingke_level.SetActive(false);
        // Marks the card whose hero is the formation's main hero.
        gRoleInfoCard.m_main.SetActive(FormationMgr.Instance.GetMainHeroId() == heroId);
    }

    /// <summary>
    /// Receives the milliseconds left until the next single food unit, and zero shows 00:00:00 on
    /// both labels. Otherwise the full-refill time adds one GENERATE_FOOD_TIME for each missing
    /// unit beyond the one in progress; because the sum is divided by 1000, the constant is treated
    /// as milliseconds as well.
    /// </summary>
    private void OnUpdateFoodTimeChanged(int milliseconds)
    {
        string str_user_time_left = string.Empty;
        string str_one_time_left = string.Empty;
        if (milliseconds != 0)
        {
            // Example: with FoodMax 10, Food 7, GENERATE_FOOD_TIME 300000 and 120000 ms left, the
            // total is (300000*2 + 120000)/1000 = 720 seconds, shown as 00:12:00. Integer division
            // drops any leftover milliseconds.
            int seconds_left = (cfg.Consts.GENERATE_FOOD_TIME * (RoleMgr.Instance.FoodMax - RoleMgr.Instance.Food - 1) + milliseconds) / 1000;
            // Hours are not capped, so 100 hours or more print with three digits. Minutes and
            // seconds are zero-padded to two digits.
            int hour = seconds_left / 3600;
            int minute = (seconds_left - hour * 3600) / 60;
            int second = seconds_left % 60;
            str_user_time_left = (hour < 10 ? "0" : string.Empty) + hour + ":" + (minute < 10 ? "0" : string.Empty) + minute + ":" + (second < 10 ? "0" : string.Empty) + second;

            // The single-unit timer uses only the passed milliseconds; for example, 3725000 gives
            // 3725 seconds, or 1 h, 2 min, 5 s, shown as 01:02:05.
            seconds_left = milliseconds / 1000;
            hour = seconds_left / 3600;
            minute = (seconds_left - hour * 3600) / 60;
            second = seconds_left % 60;
            str_one_time_left = (hour < 10 ? "0" : string.Empty) + hour + ":" + (minute < 10 ? "0" : string.Empty) + minute + ":" + (second < 10 ? "0" : string.Empty) + second;
        }
        else
        {
            str_user_time_left = "00:00:00";
            str_one_time_left = "00:00:00";
        }
        View.SetLabelText(txt_food_time_left_all, str_user_time_left);
        View.SetLabelText(txt_food_time_left_one, str_one_time_left);
    }

    /// <summary>
    /// Same computation as OnUpdateFoodTimeChanged, but it uses GENERATE_NAILI_TIME and the naili
    /// stock and writes the naili labels.
    /// </summary>
    private void OnUpdateNailiTimeChanged(int milliseconds)
    {
        string str_user_time_left = string.Empty;
        string str_one_time_left = string.Empty;
        if (milliseconds != 0)
        {
            int seconds_left = (cfg.Consts.GENERATE_NAILI_TIME * (RoleMgr.Instance.NailiMax - RoleMgr.Instance.Naili - 1) + milliseconds) / 1000;
            int hour = seconds_left / 3600;
            int minute = (seconds_left - hour * 3600) / 60;
            int second = seconds_left % 60;
            str_user_time_left = (hour < 10 ? "0" : string.Empty) + hour + ":" + (minute < 10 ? "0" : string.Empty) + minute + ":" + (second < 10 ? "0" : string.Empty) + second;

            seconds_left = milliseconds / 1000;
            hour = seconds_left / 3600;
            minute = (seconds_left - hour * 3600) / 60;
            second = seconds_left % 60;
            str_one_time_left = (hour < 10 ? "0" : string.Empty) + hour + ":" + (minute < 10 ? "0" : string.Empty) + minute + ":" + (second < 10 ? "0" : string.Empty) + second;
        }
        else
        {
            str_user_time_left = "00:00:00";
            str_one_time_left = "00:00:00";
        }

        View.SetLabelText(txt_naili_time_left_all, str_user_time_left);
        View.SetLabelText(txt_naili_time_left_one, str_one_time_left);
    }

    /// <summary>
    /// The event carries only the new amount, so the maximum is re-read from RoleMgr on each
    /// update.
    /// </summary>
    private void OnFoodChanged(int food)
    {
        View.SetLabelText(txt_food, food + "/" + RoleMgr.Instance.FoodMax);
    }

    private void OnNailiChanged(int naili)
    {
        View.SetLabelText(txt_naili, naili + "/" + RoleMgr.Instance.NailiMax);
    }

    private void OnClickBack(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        Hide();
    }

    private void OnClickGonggao(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        // Notice and settings both open as modal views through ViewManager; neither click hides
        // this panel.
        ViewManager.GetInstance().ShowModalView<NoticePanel>();
    }

    private void OnClickShezhi(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        ViewManager.GetInstance().ShowModalView<SystemPanel>();
    }

    /// <summary>
    /// Resolves every child reference by hierarchy path, then registers the view with ViewManager.
    /// The button wiring in onInit and every fill method depend on these fields.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        txt_food = transform.Find("basic_info/food/txt_food").gameObject;
        txt_food_time_left_one = transform.Find("basic_info/food/txt_food_time_left_one").gameObject;
        txt_food_time_left_all = transform.Find("basic_info/food/txt_food_time_left_all").gameObject;
        txt_rmb = transform.Find("basic_info/gem/txt_rmb").gameObject;
        txt_naili_time_left_all = transform.Find("basic_info/naili/txt_naili_time_left_all").gameObject;
        txt_naili_time_left_one = transform.Find("basic_info/naili/txt_naili_time_left_one").gameObject;
        txt_naili = transform.Find("basic_info/naili/txt_naili").gameObject;
        txt_level = transform.Find("basic_info/level/txt_level").gameObject;
        pgsb_exp = transform.Find("basic_info/exp/pgsb_exp").gameObject;
        txt_exp = transform.Find("basic_info/exp/txt_exp").gameObject;
        txt_money = transform.Find("basic_info/gold/txt_money").gameObject;
        m_vip_level = transform.Find("basic_info/m_vip_level").gameObject;
        txt_zhanli = transform.Find("basic_info/zhanli/txt_zhanli").gameObject;
        m_head = transform.Find("basic_info/head/m_head").gameObject;
        m_head_frame = transform.Find("basic_info/head/m_head_frame").gameObject;
        txt_name = transform.Find("basic_info/name/txt_name").gameObject;
        btn_back = transform.Find("GameObject/btn_back").gameObject;
        txt_stage = transform.Find("record/record/subject_1/txt_stage").gameObject;
        txt_arena = transform.Find("record/record/subject_2/txt_arena").gameObject;
        txt_biwu = transform.Find("record/record/subject_3/txt_biwu").gameObject;
        // fillCards reads GRoleInfoCard back with GetComponent on each m_cards entry, so each
        // entry must carry that component.
        m_cards = transform.Find("team/m_cards").gameObject.GetComponent<UIGameObjectList>().objects;
        m_cardsObj = transform.Find("team/m_cards").gameObject;
        grp_card1 = View.AddComponentIfNotExist<GRoleInfoCard>(transform.Find("team/m_cards/grp_card1").gameObject);
        grp_card2 = View.AddComponentIfNotExist<GRoleInfoCard>(transform.Find("team/m_cards/grp_card2").gameObject);
        grp_card3 = View.AddComponentIfNotExist<GRoleInfoCard>(transform.Find("team/m_cards/grp_card3").gameObject);
        grp_card4 = View.AddComponentIfNotExist<GRoleInfoCard>(transform.Find("team/m_cards/grp_card4").gameObject);
        btn_shezhi = transform.Find("btn_shezhi").gameObject;
        btn_gongao = transform.Find("btn_gongao").gameObject;

        ViewManager.GetInstance().addView(this);
    }
}
