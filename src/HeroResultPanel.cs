/*
 * Plays the result sequence after a hero absorbs material heroes, then shows before and after
 * stats. onShow takes a HeroResult, resets the panel, and fills the main card with its pre-change
 * values. It then builds up to four material card and effect clones, fills the comparison rows,
 * and starts the play coroutine. play awaits eatCards, which also awaits expGrow for upgrades, and
 * then showResult. A mask click during play calls skipAnimation, which stops every coroutine and
 * sound and jumps to the final layout; a later click hides the panel. onHide destroys every clone.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using cfg;
using battlelogic;

public class HeroResultPanel : View
{
    /// <summary>
    /// All GameObject and component fields below are found by hierarchy path in Awake. Each
    /// GHeroPropChange row is used here only through its txt_before and txt_after labels.
    /// </summary>
    private GameObject m_caption;
    private GameObject m_caption_evolve;
    private GameObject m_caption_upgrade;
    private GameObject m_exp_grow;
    private GameObject txt_cur_level;
    private GameObject pgsb_exp;

    private GameObject m_continue;
    private GameObject m_skip_animation;

    private GameObject m_result;

    private GameObject m_result_evolve;
    private GHeroPropChange m_bingli_evolve;
    private GHeroPropChange m_name_evolve;
    private GHeroPropChange m_wuli_evolve;
    private GHeroPropChange m_zhanli_evolve;
    private GHeroPropChange m_zhili_evolve;
    private GameObject m_jiban_evolve;
    private GameObject txt_after;
    private GameObject m_result_upgrade;
    private GHeroPropChange m_bingli_upgrade;
    private GHeroPropChange m_level_upgrade;
    private GHeroPropChange m_wuli_upgrade;
    private GHeroPropChange m_zhanli_upgrade;
    private GHeroPropChange m_zhili_upgrade;
    private GameObject m_evolve_upgrade;
    private GameObject txt_evolve_name;

    /// <summary>
    /// The two main card effects, m_material_card, m_material_effect and m_material_explode_effect
    /// are templates: onInit hides them and only their Instantiate clones are shown.
    /// </summary>
    private GameObject m_main_card_effect1;
    private GameObject m_main_card_effect2;
    private GHeroResultMainCard m_main_card;
    private GHeroResultMaterialCard m_material_card;
    private GameObject m_material_cards;

    private GameObject m_material_explode_effect;
    /// <summary>
    /// Only its local y is read, as the height that material effects spring down to in the strike
    /// phase.
    /// </summary>
    private GameObject m_main_card_pos;
    private GameObject m_material_effects;
    private GameObject m_material_effect;
    private GameObject m_material_explode_effects;

    private GameObject m_mask;

    /// <summary>
    /// Set in onShow and read by every fill method and coroutine, so onShow must assign it before
    /// calling any of them.
    /// </summary>
    private HeroResult mHeroResult;
    /// <summary>
    /// True from the start of play until it ends or a mask click skips it; OnClickMask uses it to
    /// choose between skipping and hiding.
    /// </summary>
    private bool mPlaying;
    /// <summary>
    /// The panel owns these clones and destroys them in onHide. mListOtherEffect collects main card
    /// effects and explode clones, which skipAnimation also hides.
    /// </summary>
    private readonly List<GameObject> mListMaterialCard = new List<GameObject>();
    private readonly List<GameObject> mListMaterialEffect = new List<GameObject>();
    private readonly List<GameObject> mListOtherEffect = new List<GameObject>();
    /// <summary>
    /// Number of material clones actually built, capped at 4. eatCards uses it to spread its
    /// off-screen launches over about 0.4 s.
    /// </summary>
    private int mMaterialCardCount;

    /// <summary>
    /// Passed as spring strengths to SpringPosition.Begin; MATERIAL_CARDS_MOVE_STRENGTH is also
    /// passed twice to Utils.Vibration for the main card shake.
    /// </summary>
    private const float MATERIAL_CARDS_MOVE_STRENGTH = 10;
    private const float MATERIAL_EFFECTS_MOVE_STRENGTH = 25;
    /// <summary>
    /// Horizontal gap in local units between neighbouring material card centres.
    /// </summary>
    private const int CARD_INTERVAL = 150;
    /// <summary>
    /// Levels added per second to the exp value in expGrow, so one full level takes 0.25 s.
    /// </summary>
    private const float EXP_GROW_SPEED = 4;

    /// <summary>
    /// Instance ids of sounds that are playing, kept so skipAnimation can stop them; 0 means no id
    /// is tracked.
    /// </summary>
    private int mCardFlyInstanceId;
    private int mCardShineInstanceId;
    private int mExpMoveInstanceId;

    override protected void onInit()
    {
        // Templates are hidden here once, so only clones made in fillMaterialCards and eatCards
        // ever appear.
        layer = LAYER_UP_DIALOG;
        UIEventListener.Get(m_mask).onClick = OnClickMask;

        m_material_card.gameObject.SetActive(false);
        m_material_effect.SetActive(false);
        m_material_explode_effect.SetActive(false);
        m_main_card_effect1.SetActive(false);
        m_main_card_effect2.SetActive(false);
    }

    override protected void onDestroy()
    {
    }

    override protected void onShow(object param = null, Type childView = null)
    {
        // A null parameter hides the panel at once. Any other value must be a HeroResult, or the
        // cast below throws InvalidCastException.
        if (param == null)
        {
            Hide();
            return;
        }

        // Clears sound ids left from an earlier showing, so a skip does not stop a sound it did
        // not start.
        mCardFlyInstanceId = 0;
        mCardShineInstanceId = 0;
        mExpMoveInstanceId = 0;

        // reset runs before the fills so visibility and positions from a previous run are cleared.
        // fillInfo and later steps read the post-change hero from HeroMgr by heroId, so that hero
        // must already exist there.
        reset();

        mHeroResult = (HeroResult)param;
        fillMainCard(true);
        fillMaterialCards();
        fillInfo();

        StartCoroutine(play());
    }

    override protected void onHide(Type childView = null)
    {
        // Only clones are destroyed; the templates and containers stay for the next showing. The
        // lists are cleared so the next onShow starts with no clones.
        foreach (GameObject cloneCard in mListMaterialCard)
        {
            Destroy(cloneCard);
        }
        mListMaterialCard.Clear();

        foreach (GameObject cloneEffect in mListMaterialEffect)
        {
            Destroy(cloneEffect);
        }
        mListMaterialEffect.Clear();

        foreach (GameObject cloneEffect in mListOtherEffect)
        {
            Destroy(cloneEffect);
        }
        mListOtherEffect.Clear();
    }

    void OnClickMask(GameObject go)
    {
        // mPlaying is cleared before skipping, so the next click goes to Hide.
        if (mPlaying)
        {
            mPlaying = false;
            skipAnimation();
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// With original true, the level and name come from the stored pre-change level and evolve;
    /// with false, they come from the current hero that HeroMgr returns for heroId. Stars, art,
    /// frame and troop icon depend only on heroTypeId, so they look the same either way.
    /// </summary>
    void fillMainCard(bool original)
    {
        GHeroResultMainCard gHeroResultMainCard = m_main_card;
        HeroCfg heroCfg = HeroCfg.Get(mHeroResult.heroTypeId);
        HeroModelCfg modelCfg = HeroModelCfg.Get(heroCfg.modelId);
        for (int i = 0; i < gHeroResultMainCard.m_stars.Length; i++)
        {
            // A star shows while its index is at most quality; for example, quality 2 lights stars
            // 0, 1 and 2.
            gHeroResultMainCard.m_stars[i].SetActive(i <= heroCfg.quality);
        }
        View.SetImagePath(gHeroResultMainCard.m_card_pic, modelCfg.card);
        BingZhongCfg bingZhongCfg = BingZhongCfg.Get(heroCfg.bingZhongCfgId);
        View.SetUISpriteName(gHeroResultMainCard.m_bingzhong, bingZhongCfg.iconAtlas, bingZhongCfg.iconSprite);
        View.SetUISpriteName(gHeroResultMainCard.m_card_frame, HeroMgr.GetCardFrameName(heroCfg.quality));
        // The troop-class level text is filled but kept hidden on this card.
        View.SetLabelText(gHeroResultMainCard.txt_bingke_level, BingKeCfg.Get(heroCfg.bingKe).levelDesc);
        gHeroResultMainCard.txt_bingke_level.SetActive(false);

        if (original)
        {
            View.SetLabelText(gHeroResultMainCard.txt_level, mHeroResult.level.ToString());
            View.SetLabelText(gHeroResultMainCard.txt_name, HeroInfo.GetName(heroCfg.id, mHeroResult.evolve));
        }
        else
        {
            HeroInfo heroInfo = HeroMgr.Instance.GetHero(mHeroResult.heroId);
            View.SetLabelText(gHeroResultMainCard.txt_level, heroInfo.Level.ToString());
            View.SetLabelText(gHeroResultMainCard.txt_name, heroInfo.Name);
        }
    }

    void fillMaterialCards()
    {
        // Cards stay hidden until eatCards slides them in.
        m_material_cards.SetActive(false);

        mMaterialCardCount = mHeroResult.materials.Count;
        // Materials beyond the fourth get no card or effect clone.
        if (mMaterialCardCount > 4)
        {
            mMaterialCardCount = 4;
        }
        // Clones take the template's y and z so that they share its row.
        float originY = m_material_card.gameObject.transform.localPosition.y;
        float originZ = m_material_card.gameObject.transform.localPosition.z;
        // Centres the row on x = 0. With 3 cards the offset is 2 * 150 * 0.5 = 150, giving x =
        // -150, 0, 150. With 4 cards it is 225, giving -225, -75, 75, 225.
        float xCentralizeOffset = (mMaterialCardCount - 1) * CARD_INTERVAL * 0.5f;
        for (int i = 0; i < mMaterialCardCount; i++)
        {
            //Core of Card
            GameObject cloneCard = Instantiate(m_material_card.gameObject) as GameObject;
            // The clone is parented under m_material_cards, so switching that container on or off
            // shows or hides every card together.
            mListMaterialCard.Add(cloneCard);
            cloneCard.transform.parent = m_material_cards.gameObject.transform;
            float x = i * CARD_INTERVAL - xCentralizeOffset;
            cloneCard.transform.localPosition = new Vector3(x, originY, originZ);
            cloneCard.transform.localScale = m_material_card.gameObject.transform.localScale;
            cloneCard.SetActive(true);

            GHeroResultMaterialCard gHeroResultMaterialCard = cloneCard.GetComponent<GHeroResultMaterialCard>();
            fillMaterialCard(gHeroResultMaterialCard, mHeroResult.materials[i]);

            //Effect
            GameObject cloneEffect = Instantiate(m_material_effect) as GameObject;
            // Each card gets an effect clone at the same x under m_material_effects. eatCards
            // later animates these effects, not the cards.
            mListMaterialEffect.Add(cloneEffect);
            cloneEffect.transform.parent = m_material_effects.gameObject.transform;
            cloneEffect.transform.localPosition = new Vector3(x, originY, originZ);
            cloneEffect.transform.localScale = Vector3.one;
            cloneEffect.SetActive(true);
        }
    }

    void fillMaterialCard(GHeroResultMaterialCard gHeroResultMaterialCard, HeroInfo heroInfo)
    {
        // Matches fillMainCard's display, but the name comes from config and the level from the
        // material's HeroInfo.
        HeroCfg heroCfg = HeroCfg.Get(heroInfo.TypeId);
        HeroModelCfg modelCfg = HeroModelCfg.Get(heroCfg.modelId);
        for (int i = 0; i < gHeroResultMaterialCard.m_stars.Length; i++)
        {
            gHeroResultMaterialCard.m_stars[i].SetActive(i <= heroCfg.quality);
        }
        View.SetLabelText(gHeroResultMaterialCard.txt_name, heroCfg.name);
        View.SetImagePath(gHeroResultMaterialCard.m_card_pic, modelCfg.card);
        View.SetUISpriteName(gHeroResultMaterialCard.m_card_frame, HeroMgr.GetCardFrameName(heroCfg.quality));
        BingZhongCfg bingZhongCfg = BingZhongCfg.Get(heroCfg.bingZhongCfgId);
        View.SetUISpriteName(gHeroResultMaterialCard.m_bingzhong, bingZhongCfg.iconAtlas, bingZhongCfg.iconSprite);
        View.SetLabelText(gHeroResultMaterialCard.txt_bingke_level, BingKeCfg.Get(heroCfg.bingKe).levelDesc);
        gHeroResultMaterialCard.txt_bingke_level.SetActive(false);
        View.SetLabelText(gHeroResultMaterialCard.txt_level, heroInfo.Level.ToString());
    }

    void fillInfo()
    {
        // Original bingli, wuli and zhili are recomputed by HeroInfo's static formulas from the
        // stored type, level, evolve and addOn. Original zhanli is taken as stored. Every target
        // value is read from the updated hero.
        long newHeroId = mHeroResult.heroId;
        HeroInfo newHeroInfo = HeroMgr.Instance.GetHero(newHeroId);
        int originBingli = HeroInfo.GetBingLi(mHeroResult.heroTypeId, mHeroResult.level, mHeroResult.evolve, mHeroResult.addOn);
        int targetBingli = newHeroInfo.Bingli;
        int originWuli = HeroInfo.GetWuli(mHeroResult.heroTypeId, mHeroResult.level, mHeroResult.evolve, mHeroResult.addOn);
        int targetWuli = newHeroInfo.Wuli;
        int originZhili = HeroInfo.GetZhili(mHeroResult.heroTypeId, mHeroResult.level, mHeroResult.evolve, mHeroResult.addOn);
        int targetZhili = newHeroInfo.Zhili;
        int originLevel = mHeroResult.level;
        int targetLevel = newHeroInfo.Level;
        int originEvolve = mHeroResult.evolve;
        int targetEvolve = newHeroInfo.EvolveLevel;
        int originZhanli = mHeroResult.zhanli;
        int targetZhanli = newHeroInfo.Zhanli;
        // The result type picks which comparison block and caption are active; the other pair is
        // switched off.
        switch (mHeroResult.type)
        {
            case HeroResult.Type.Upgrade:
                {
                    m_result_upgrade.SetActive(true);
                    m_result_evolve.SetActive(false);
                    m_caption_upgrade.SetActive(true);
                    m_caption_evolve.SetActive(false);
                    View.SetLabelText(m_zhanli_upgrade.txt_before, originZhanli.ToString());
                    View.SetLabelText(m_zhanli_upgrade.txt_after, targetZhanli.ToString());
                    View.SetLabelText(m_bingli_upgrade.txt_before, originBingli.ToString());
                    View.SetLabelText(m_bingli_upgrade.txt_after, targetBingli.ToString());
                    View.SetLabelText(m_wuli_upgrade.txt_before, originWuli.ToString());
                    View.SetLabelText(m_wuli_upgrade.txt_after, targetWuli.ToString());
                    View.SetLabelText(m_zhili_upgrade.txt_before, originZhili.ToString());
                    View.SetLabelText(m_zhili_upgrade.txt_after, targetZhili.ToString());
                    View.SetLabelText(m_level_upgrade.txt_before, originLevel.ToString());
                    View.SetLabelText(m_level_upgrade.txt_after, targetLevel.ToString());
                    // After an upgrade, if the hero can now evolve, this shows the name it would
                    // have at the evolve level matching its new level.
                    bool canEvolve = newHeroInfo.CanEvolve();
                    m_evolve_upgrade.SetActive(canEvolve);
                    if (canEvolve)
                    {
                        int newEvolveLevel = HeroMgr.Instance.GetEvolveLevelByLevel(newHeroInfo.Level);
                        View.SetLabelText(txt_evolve_name, newHeroInfo.GetNameByEvolveLevel(newEvolveLevel));
                    }
                }
                break;
            case HeroResult.Type.Evolve:
                {
                    m_result_upgrade.SetActive(false);
                    m_result_evolve.SetActive(true);
                    m_caption_upgrade.SetActive(false);
                    m_caption_evolve.SetActive(true);
                    View.SetLabelText(m_zhanli_evolve.txt_before, originZhanli.ToString());
                    View.SetLabelText(m_zhanli_evolve.txt_after, targetZhanli.ToString());
                    View.SetLabelText(m_bingli_evolve.txt_before, originBingli.ToString());
                    View.SetLabelText(m_bingli_evolve.txt_after, targetBingli.ToString());
                    View.SetLabelText(m_wuli_evolve.txt_before, originWuli.ToString());
                    View.SetLabelText(m_wuli_evolve.txt_after, targetWuli.ToString());
                    View.SetLabelText(m_zhili_evolve.txt_before, originZhili.ToString());
                    View.SetLabelText(m_zhili_evolve.txt_after, targetZhili.ToString());
                    // Both names use the updated hero's TypeId, with only the evolve level
                    // changing.
                    View.SetLabelText(m_name_evolve.txt_before, HeroInfo.GetName(newHeroInfo.TypeId, originEvolve));
                    View.SetLabelText(m_name_evolve.txt_after, HeroInfo.GetName(newHeroInfo.TypeId, targetEvolve));
                    View.SetLabelText(txt_evolve_name, HeroInfo.GetName(newHeroInfo.TypeId, targetEvolve));
                    // The row is shown only when the new evolve level is above 1.
                    m_jiban_evolve.SetActive(newHeroInfo.EvolveLevel > 1);
                }
                break;
        }
    }

    void reset()
    {
        // Returns the panel to its pre-animation state: captions, results, exp bar and every
        // effect container hidden, main card at the origin with scale 1, and the skip hint shown.
        m_caption.SetActive(false);
        m_result.SetActive(false);
        m_continue.SetActive(false);
        m_exp_grow.SetActive(false);
        m_skip_animation.SetActive(true);
        m_material_effects.SetActive(false);
        m_material_explode_effects.SetActive(false);
        m_main_card.gameObject.transform.localPosition = Vector3.zero;
        m_main_card.gameObject.transform.localScale = Vector3.one;
        m_material_cards.SetActive(false);
        m_material_cards.gameObject.transform.localPosition = Vector3.zero;
    }

    IEnumerator eatCards()
    {
        // After 0.4 s the card row starts 400 units below its rest position and springs back up to
        // the origin.
        yield return new WaitForSeconds(0.4f);
        m_material_cards.gameObject.SetActive(true);
        m_material_cards.gameObject.transform.localPosition = new Vector3(0, -400, 0);
        SpringPosition.Begin(m_material_cards.gameObject, Vector3.zero, MATERIAL_CARDS_MOVE_STRENGTH);

        yield return new WaitForSeconds(0.8f);

        // After the cards settle, they are swapped for their effect clones at the same x
        // positions. The spring component that Begin attached to the container is removed before
        // the container is hidden.
        mCardFlyInstanceId = AudioMgr.Instance.PlayCardFly();
        // <重置材料卡片容器显示状态>
        Destroy(m_material_cards.gameObject.GetComponent<SpringPosition>());
        m_material_cards.gameObject.SetActive(false);
        m_material_effects.SetActive(true);

        // Working copy: random picks remove items from it while mListMaterialEffect stays whole
        // for the next phase and for onHide.
        List<GameObject> listEffect = new List<GameObject>(mListMaterialEffect);
        yield return new WaitForSeconds(0.5f);
        while (listEffect.Count > 0)
        {
            GameObject effect = listEffect[Utils.Random(0, listEffect.Count)];
            listEffect.Remove(effect);
            Vector3 targetPos = effect.transform.localPosition;
            // Raising the target by a full screen height sends the effect off the top.
            targetPos.y += Screen.height; // Top
            SpringPosition.Begin(effect, targetPos, MATERIAL_EFFECTS_MOVE_STRENGTH);
            // Launches are spread over about 0.4 s in total; with 4 materials each one waits 0.1
            // s.
            yield return new WaitForSeconds(0.4f / mMaterialCardCount);
        }
        // </重置材料卡片容器显示状态>

        // <特效-主动图标撞击>
        m_material_explode_effects.SetActive(true);
        // Second random pass over the same effects. Each is flipped 180 degrees, scaled to 60
        // percent and pulled toward the centre line, for example x 225 becomes 135. It then
        // springs down to the main card's y.
        listEffect = new List<GameObject>(mListMaterialEffect);

        bool startMainCardEffect = false;
        GameObject mainEffect1 = null;

        while (listEffect.Count > 0)
        {
            GameObject effect = listEffect[Utils.Random(0, listEffect.Count)];
            effect.transform.rotation = Quaternion.Euler(0, 0, 180);
            listEffect.Remove(effect);
            Vector3 scale = effect.transform.localScale * 0.6f;
            effect.transform.localScale = scale;
            Vector3 pos = effect.transform.localPosition;
            pos.x *= 0.6f;
            effect.transform.localPosition = pos;
            Vector3 targetPos = pos;
            targetPos.y = m_main_card_pos.transform.localPosition.y;
            SpringPosition.Begin(effect, targetPos, MATERIAL_EFFECTS_MOVE_STRENGTH);
            yield return new WaitForSeconds(0.15f);
            // On the first strike only, effect1 is attached under the main card so it moves with
            // it, and is kept in mListOtherEffect for later hiding.
            if (startMainCardEffect == false)
            {
                startMainCardEffect = true;
                mainEffect1 = Instantiate(m_main_card_effect1) as GameObject;
                mListOtherEffect.Add(mainEffect1);
                mainEffect1.transform.parent = m_main_card.gameObject.transform;
                mainEffect1.transform.localPosition = Vector3.zero;
                mainEffect1.transform.localScale = Vector3.one;

                mainEffect1.SetActive(true);
            }
            // 0.15 s after each launch the effect hides and an explode clone appears at its
            // current position.
            effect.SetActive(false);

            GameObject explode = Instantiate(m_material_explode_effect) as GameObject;
            mListOtherEffect.Add(explode);
            explode.transform.parent = m_material_explode_effects.transform;
            explode.transform.localPosition = effect.transform.localPosition;
            explode.transform.localScale = Vector3.one;
            explode.SetActive(true);
        }
        // The main card shakes once all strikes are done. This coroutine is started but not
        // awaited, so the 1 s wait below runs alongside it.
        StartCoroutine(Utils.Vibration(m_main_card.gameObject, 0.2f, MATERIAL_CARDS_MOVE_STRENGTH, MATERIAL_CARDS_MOVE_STRENGTH));
        // </特效-主动图标撞击>

        yield return new WaitForSeconds(1f);
        // Explode clones stay alive but are hidden through their container.
        m_material_explode_effects.SetActive(false);

        // <特效-主动图标上浮>
        if (mHeroResult.type == HeroResult.Type.Upgrade)
        {
            // Only upgrades wait for the exp bar to fill; evolves go straight to effect2.
            yield return StartCoroutine(expGrow());
        }

        // Like effect1, effect2 is parented to the main card and tracked for later hiding.
        GameObject mainEffect2 = Instantiate(m_main_card_effect2) as GameObject;
        mListOtherEffect.Add(mainEffect2);
        mainEffect2.transform.parent = m_main_card.gameObject.transform;
        mainEffect2.transform.localPosition = Vector3.zero;
        mainEffect2.transform.localScale = Vector3.one;
        mainEffect2.SetActive(true);
        // </特效-主动图标上浮>

        mCardShineInstanceId = AudioMgr.Instance.PlayCardShine();
        // The card switches to the post-change level and name 0.5 s into the shine. Both main
        // effects are hidden 0.5 s after that.
        yield return new WaitForSeconds(0.5f);
        fillMainCard(false);

        yield return new WaitForSeconds(0.5f);
        mainEffect1.SetActive(false);
        mainEffect2.SetActive(false);
    }

    IEnumerator showResult()
    {
        // The caption is shown, animated by Utils.CastGameObject, held for 0.4 s and hidden again.
        // The result block then fades from alpha 0 to 1 over 0.4 s.
        m_caption.SetActive(true);
        yield return StartCoroutine(Utils.CastGameObject(m_caption, 3, 0.4f, 0.2f));
        yield return new WaitForSeconds(0.4f);
        m_caption.SetActive(false);
        m_result.SetActive(true);
        TweenAlphaEx.Begin(m_result, 0.4f, 0, 1);
        yield return new WaitForSeconds(0.4f);
        yield return 0;
    }

    IEnumerator expGrow()
    {
        // Experience is encoded as level plus the fraction of that level's bar. For example, level
        // 5 with 30 of 100 exp gives 5.3, and level 7 with 50 of 200 gives 7.25. The bar shows the
        // fractional part and the label the whole part. The start value's denominator comes from
        // HeroExpCfg for the old level, indexed by hero quality.
        m_exp_grow.SetActive(true);
        HeroInfo heroInfo = HeroMgr.Instance.GetHero(mHeroResult.heroId);
        float originExp = mHeroResult.level + mHeroResult.exp / (float)HeroExpCfg.Get(mHeroResult.level).exp[heroInfo.Cfg.quality];
        float targetExp = heroInfo.Level + heroInfo.Exp / (float)heroInfo.ExpMax;
        View.SetProgressBar(pgsb_exp, originExp - (int)originExp);

        float deltaTime = 0;
        float waitTime = 0.8f;
        mExpMoveInstanceId = AudioMgr.Instance.PlayExpMove();

        // Advances once per frame at EXP_GROW_SPEED; 5.3 to 7.25 takes about 0.49 s. If the target
        // is not above the start value, the loop never runs.
        while (originExp < targetExp)
        {
            yield return true;
            originExp += EXP_GROW_SPEED * Time.deltaTime;
            deltaTime += Time.deltaTime;
            if (deltaTime > waitTime)
            {
                deltaTime -= waitTime;
            }
            // Clamping makes the last frame land exactly on the target, so the bar and label end
            // at the hero's real level and fraction.
            if (originExp > targetExp)
            {
                originExp = targetExp;
            }
            View.SetProgressBar(pgsb_exp, originExp - (int)originExp);
            View.SetLabelText(txt_cur_level, ((int)originExp).ToString());
        }

        // The id is cleared once the sound is stopped, so a later skip does not stop it again.
        AudioMgr.Instance.StopExpMove(mExpMoveInstanceId);
        mExpMoveInstanceId = 0;
        yield return new WaitForSeconds(0.5f);
        m_exp_grow.SetActive(false);
    }

    IEnumerator play()
    {
        // play is the only code that sets mPlaying to true. When the sequence finishes naturally,
        // the skip hint is swapped for the continue hint, as skipAnimation also does.
        mPlaying = true;
        yield return StartCoroutine(eatCards()); // 材料卡片被吃
        yield return StartCoroutine(showResult());
        m_skip_animation.SetActive(false);
        m_continue.SetActive(true);
        mPlaying = false;
    }

    void skipAnimation()
    {
        // StopAllCoroutines halts play together with every nested coroutine, including expGrow and
        // the vibration, wherever they are. The three tracked sounds are then stopped and their
        // ids cleared.
        StopAllCoroutines();

        AudioMgr.Instance.StopExpMove(mExpMoveInstanceId);
        AudioMgr.Instance.StopCardShine(mCardShineInstanceId);
        AudioMgr.Instance.StopCardFly(mCardFlyInstanceId);
        mCardFlyInstanceId = 0;
        mCardShineInstanceId = 0;
        mExpMoveInstanceId = 0;

        // <reset>
        fillMainCard(false);
        // Jumps straight to the end layout: updated main card, result block at the origin,
        // continue hint shown, and every animated container and tracked effect hidden. Clones are
        // kept until onHide.
        m_result.SetActive(true);
        m_result.transform.localPosition = Vector3.zero;
        m_main_card.gameObject.transform.localPosition = Vector3.zero;
        m_main_card.gameObject.transform.localScale = Vector3.one;
        m_skip_animation.SetActive(false);
        m_continue.SetActive(true);
        m_caption.SetActive(false);
        m_exp_grow.SetActive(false);
        m_material_cards.SetActive(false);
        m_material_effects.SetActive(false);
        m_material_explode_effects.SetActive(false);
        foreach (GameObject effect in mListOtherEffect)
        {
            effect.SetActive(false);
        }
        // </reset>
    }

    protected override void Awake()
    {
        // Every Find path must match the prefab hierarchy; Transform.Find returns null for a
        // missing path, and reading .gameObject on it then throws. Prop rows and cards are wrapped
        // through View.AddComponentIfNotExist. Last, the panel registers itself with ViewManager.
        base.Awake();
        this.m_caption = base.transform.Find("m_caption").gameObject;
        this.m_caption_evolve = base.transform.Find("m_caption/m_caption_evolve").gameObject;
        this.m_caption_upgrade = base.transform.Find("m_caption/m_caption_upgrade").gameObject;
        this.m_exp_grow = base.transform.Find("m_exp_grow").gameObject;
        this.txt_cur_level = base.transform.Find("m_exp_grow/txt_cur_level").gameObject;
        this.pgsb_exp = base.transform.Find("m_exp_grow/pgsb_exp").gameObject;
        this.m_continue = base.transform.Find("tips/m_continue").gameObject;
        this.m_skip_animation = base.transform.Find("tips/m_skip_animation").gameObject;
        this.m_result = base.transform.Find("m_result").gameObject;
        this.m_result_evolve = base.transform.Find("m_result/result/m_result_evolve").gameObject;
        this.m_bingli_evolve = View.AddComponentIfNotExist<GHeroPropChange>(base.transform.Find("m_result/result/m_result_evolve/m_bingli_evolve").gameObject);
        this.m_name_evolve = View.AddComponentIfNotExist<GHeroPropChange>(base.transform.Find("m_result/result/m_result_evolve/m_name_evolve").gameObject);
        this.m_wuli_evolve = View.AddComponentIfNotExist<GHeroPropChange>(base.transform.Find("m_result/result/m_result_evolve/m_wuli_evolve").gameObject);
        this.m_zhanli_evolve = View.AddComponentIfNotExist<GHeroPropChange>(base.transform.Find("m_result/result/m_result_evolve/m_zhanli_evolve").gameObject);
        this.m_zhili_evolve = View.AddComponentIfNotExist<GHeroPropChange>(base.transform.Find("m_result/result/m_result_evolve/m_zhili_evolve").gameObject);
        this.m_jiban_evolve = base.transform.Find("m_result/result/m_result_evolve/m_jiban_evolve").gameObject;
        this.txt_after = base.transform.Find("m_result/result/m_result_evolve/m_jiban_evolve/txt_after").gameObject;
        this.m_result_upgrade = base.transform.Find("m_result/result/m_result_upgrade").gameObject;
        this.m_bingli_upgrade = View.AddComponentIfNotExist<GHeroPropChange>(base.transform.Find("m_result/result/m_result_upgrade/m_bingli_upgrade").gameObject);
        this.m_level_upgrade = View.AddComponentIfNotExist<GHeroPropChange>(base.transform.Find("m_result/result/m_result_upgrade/m_level_upgrade").gameObject);
        this.m_wuli_upgrade = View.AddComponentIfNotExist<GHeroPropChange>(base.transform.Find("m_result/result/m_result_upgrade/m_wuli_upgrade").gameObject);
        this.m_zhanli_upgrade = View.AddComponentIfNotExist<GHeroPropChange>(base.transform.Find("m_result/result/m_result_upgrade/m_zhanli_upgrade").gameObject);
        this.m_zhili_upgrade = View.AddComponentIfNotExist<GHeroPropChange>(base.transform.Find("m_result/result/m_result_upgrade/m_zhili_upgrade").gameObject);
        this.m_evolve_upgrade = base.transform.Find("m_result/result/m_result_upgrade/m_evolve_upgrade").gameObject;
        this.txt_evolve_name = base.transform.Find("m_result/result/m_result_upgrade/m_evolve_upgrade/txt_evolve_name").gameObject;
        this.m_main_card_effect1 = base.transform.Find("main/m_main_card_effect1").gameObject;
        this.m_main_card_effect2 = base.transform.Find("main/m_main_card_effect2").gameObject;
        this.m_main_card = View.AddComponentIfNotExist<GHeroResultMainCard>(base.transform.Find("main/m_main_card").gameObject);
        this.m_material_card = View.AddComponentIfNotExist<GHeroResultMaterialCard>(base.transform.Find("material/cards/m_material_card").gameObject);
        this.m_material_cards = base.transform.Find("material/cards/m_material_cards").gameObject;
        this.m_material_explode_effect = base.transform.Find("material/effects/m_material_explode_effect").gameObject;
        this.m_main_card_pos = base.transform.Find("material/effects/m_main_card_pos").gameObject;
        this.m_material_effects = base.transform.Find("material/effects/m_material_effects").gameObject;
        this.m_material_effect = base.transform.Find("material/effects/m_material_effect").gameObject;
        this.m_material_explode_effects = base.transform.Find("material/effects/m_material_explode_effects").gameObject;
        this.m_mask = base.transform.Find("m_mask").gameObject;
        ViewManager.GetInstance().addView(this);
    }
}
