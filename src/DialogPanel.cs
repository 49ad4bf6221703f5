/*
 * Plays a configured scenario as a sequence of dialog lines with a typewriter reveal. onShow takes
 * a scenario id, resets to the first line and calls fillScenario, which shows the left card, the
 * right card or the narration area, sets name, portrait and facing, and arms the reveal. Update
 * then adds one character at a time into mCurDialogLabel. A click during a reveal shows the whole
 * line. A click after that advances through nextDialog, and after the last line it hides the panel
 * and reports the scenario finished to ScenarioMgr.
 */
using System;
using UnityEngine;

public class DialogPanel : View
{
    /// <summary>
    /// Minimum seconds between revealed characters. Update adds at most one character per frame, so
    /// a 20-character line takes at least 0.6 s and longer at low frame rates.
    /// </summary>
    const float FILL_DIALOG_DURATION = 0.03f;

    /// <summary>
    /// Index into mScenarioCfg.dialogs of the line on screen; onShow resets it to 0.
    /// </summary>
    int mCurDialogIndex = 0;
    string mCurScenarioDialog = string.Empty;
    /// <summary>
    /// True while Update is still revealing characters; clicks and Update both read it to decide
    /// what to do.
    /// </summary>
    bool mFillingScenario = false;
    cfg.ScenarioCfg mScenarioCfg;
    float mLastFillDialogTime;
    int mCurDialogCharIndex;
    /// <summary>
    /// Either the narration txt_dialog or the txt_dialog of the active card, chosen by
    /// fillScenario.
    /// </summary>
    GameObject mCurDialogLabel;

    GameObject m_dialog;
    GameObject m_aside;
    GameObject txt_card_name;
    GameObject txt_dialog;
    GDialogCard m_left;
    GDialogCard m_right;

    protected override void onInit()
    {
        layer = LAYER_ALERT;
        mHideSceneOnShow = false;

        UIEventListener.Get(gameObject).onClick = OnClickPanel;
    }

    protected override void onDestroy()
    {
    }

    protected override void onPrepare(object param = null)
    {
    }

    protected override void onShow(object param = null, Type childView = null)
    {
        // Without a scenario id the panel closes at once; otherwise param must be a boxed int for
        // the cast below.
        if (param == null)
        {
            Hide();
            return;
        }

        int id = (int)param;

        // Both cards start hidden so that fillScenario shows only the side the first line needs.
        m_left.gameObject.SetActive(false);
        m_right.gameObject.SetActive(false);

        m_dialog.SetActive(false);

        mCurDialogIndex = 0;
        mScenarioCfg = cfg.ScenarioCfg.Get(id);

        fillScenario();
    }

    protected override void onHide(Type childView = null)
    {
        // Clears both portraits so the next scenario does not briefly show the previous art.
        SetImagePath(m_left.m_card_pic, string.Empty);
        SetImagePath(m_right.m_card_pic, string.Empty);
    }

    void fillScenario()
    {
        m_dialog.SetActive(true);

        cfg.ScenarioDialog dialog = mScenarioCfg.dialogs[mCurDialogIndex];
        int heroTypeId = dialog.heroTypeId;
        // A line with type id 0 that is not flagged as the main hero is narration, shown in
        // m_aside with no speaker name.
        if (heroTypeId == 0 && !dialog.isMainHero)
        {
            m_left.gameObject.SetActive(false);
            m_right.gameObject.SetActive(false);

            m_aside.SetActive(true);
            txt_card_name.SetActive(false);

            mCurDialogLabel = txt_dialog;
        }
        else
        {
            if (dialog.isMainHero)
            {
                // Main-hero lines ignore the configured type id and use the current main hero from
                // the formation.
                heroTypeId = Singleton<HeroMgr>.Instance.GetHero(Singleton<FormationMgr>.Instance.GetMainHeroId()).TypeId;
            }

            cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(heroTypeId);
            cfg.HeroModelCfg modelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);

            if (dialog.onTheLeft)
            {
                SetLabelText(m_left.txt_card_name, heroCfg.name);
                SetImagePath(m_left.m_card_pic, modelCfg.card);
                GameObject m_card_pic_modelPart = m_left.m_card_pic.transform.parent.gameObject;
                // The flip's first argument is false when the art's facing matches the card's
                // side, as with left-facing art on the left card. The right-card branch below
                // inverts this.
                if (modelCfg.isCardFaceLeft)
                {
                    Utils.Flip(m_card_pic_modelPart, false, true, true);
                }
                else
                {
                    Utils.Flip(m_card_pic_modelPart, true, true, true);
                }

                mCurDialogLabel = m_left.txt_dialog;

                m_left.gameObject.SetActive(true);
                m_right.gameObject.SetActive(false);

                m_aside.SetActive(false);
            }
            else
            {
                SetLabelText(m_right.txt_card_name, heroCfg.name);
                SetImagePath(m_right.m_card_pic, modelCfg.card);
                GameObject m_card_pic_modelPart = m_right.m_card_pic.transform.parent.gameObject;
                if (modelCfg.isCardFaceLeft)
                {
                    Utils.Flip(m_card_pic_modelPart, true, true, true);
                }
                else
                {
                    Utils.Flip(m_card_pic_modelPart, false, true, true);
                }

                mCurDialogLabel = m_right.txt_dialog;

                m_left.gameObject.SetActive(false);
                m_right.gameObject.SetActive(true);

                m_aside.SetActive(false);
            }
        }

        // mLastFillDialogTime is not reset, so the first character can appear on the very next
        // Update.
        mFillingScenario = true;
        mCurScenarioDialog = replaceMarks(dialog.dialog);
        mCurDialogCharIndex = 0;
    }

    void OnClickPanel(GameObject go)
    {
        // The first click completes the line instantly; a second click is needed to advance.
        if (mFillingScenario)
        {
            SetLabelText(mCurDialogLabel, mCurScenarioDialog);
            mFillingScenario = false;
        }
        else if (!nextDialog())
        {
            // Runs after the last line, when nextDialog has pushed the index past the end.
            Hide();
            Singleton<ScenarioMgr>.Instance.FinishScenario(mScenarioCfg.id);
        }
    }

    bool nextDialog()
    {
        // The index is incremented before the bound check, so after the last line it stays at
        // Count until onShow resets it.
        ++mCurDialogIndex;
        if (mCurDialogIndex >= mScenarioCfg.dialogs.Count)
        {
            return false;
        }

        fillScenario();

        return true;
    }

    void Update()
    {
        if (!mFillingScenario)
        {
            return;
        }

        // This uses scaled game time, so the reveal stalls while Time.timeScale is 0.
        float now = Time.time;
        float deltaTime = now - mLastFillDialogTime;
        if (deltaTime < FILL_DIALOG_DURATION)
        {
            return;
        }

        ++mCurDialogCharIndex;
        // For "Hi!" the label shows "H", then "Hi", then "Hi!". For an empty line, Min gives
        // Substring(0, 0), and the check below ends the reveal on the first tick.
        SetLabelText(mCurDialogLabel, mCurScenarioDialog.Substring(0, Mathf.Min(mCurDialogCharIndex, mCurScenarioDialog.Length)));
        if (mCurDialogCharIndex >= mCurScenarioDialog.Length)
        {
            mFillingScenario = false;
        }

        mLastFillDialogTime = now;
    }

    string replaceMarks(string dialog)
    {
        // Every "[name]" placeholder in the configured text becomes the player's role name.
        dialog = dialog.Replace("[name]", Singleton<RoleMgr>.Instance.RoleName);
        return dialog;
    }

    protected override void Awake()
    {
        base.Awake();

        // These prefab paths are fixed; if any child is missing, .gameObject throws here.
        m_dialog = transform.Find("dialog/m_dialog").gameObject;
        m_aside = transform.Find("dialog/m_dialog/m_aside").gameObject;
        txt_card_name = transform.Find("dialog/m_dialog/m_aside/txt_card_name").gameObject;
        txt_dialog = transform.Find("dialog/m_dialog/m_aside/txt_dialog").gameObject;
        m_left = View.AddComponentIfNotExist<GDialogCard>(transform.Find("dialog/m_dialog/m_left").gameObject);
        m_right = View.AddComponentIfNotExist<GDialogCard>(transform.Find("dialog/m_dialog/m_right").gameObject);

        // Registers the panel with the view manager once its children are resolved.
        ViewManager.GetInstance().addView(this);
    }
}
