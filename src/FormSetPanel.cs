/*
 * Shows the player's formations from a formation.msg.Formation handed to onShow, lets them pick
 * one, make it the current formation and reorder its heroes by dragging between battle positions.
 * onShow stores the message, subscribes to FormationEvent.OnSetForm, fills the left-hand grid list
 * sorted by FormSetCompare, then marks and fills the selected formation's detail pane; onHide
 * unsubscribes. The set button and drag-and-drop write straight into the stored mFormation (formId
 * and activeForms hero lists). Grid and slot GameObjects carry a formation id or hero id through
 * UIContext, which the click, press, drag and drop handlers read back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 阵法设置面板
public class FormSetPanel : View
{
    // 还没有提示 ：阵法尚未解锁
    private const int TXT_FORM_NOT_ACTIVE = 988;
    // 已经上阵提示 ：已上阵
    private const int TXT_FORM_ALREADY_SET = 989;
    // 激活阵法提示 ：%s级阵营开启
    private const int TXT_FORM_ACTIVATE_IN_LEVEL = 990;

    // 当前选择的阵法ID
    private int mSelectFormId;
    // 当前阵法
    private formation.msg.Formation mFormation;
    
    private GameObject btn_back;
    private GameObject btn_set;
    private GameObject txt_form_info_desc;
    private GameObject txt_form_info_level;
    private GameObject txt_form_name_set;
    private GameObject txt_form_effect_desc;
    private GameObject txt_form_tip;
    /// <summary>
    /// Battle-position slots in UIGameObjectList order; index i is battle position i + 1 everywhere
    /// in this class.
    /// </summary>
    private GameObject[] m_positions;
    private GameObject m_positionsObj;
    private GBattlePosition grp_position_1;
    private GBattlePosition grp_position_2;
    private GBattlePosition grp_position_3;
    private GBattlePosition grp_position_4;
    /// <summary>
    /// Formation grid slots in list order; they are filled in sorted formation order and unused
    /// ones are hidden.
    /// </summary>
    private GameObject[] m_form_grids;
    private GameObject m_form_gridsObj;
    private GFormGrid grp_form_1;
    private GFormGrid grp_form_10;
    private GFormGrid grp_form_11;
    private GFormGrid grp_form_4;
    private GFormGrid grp_form_5;
    private GFormGrid grp_form_7;
    private GFormGrid grp_form_8;
    private GFormGrid grp_form_2;
    private GFormGrid grp_form_6;
    private GFormGrid grp_form_9;
    private GFormGrid grp_form_3;

    /// <summary>
    /// Runs once, so the two button handlers are wired a single time for the life of the panel.
    /// </summary>
    protected override void onInit()
    {
        layer = LAYER_UP_DIALOG;
        
        UIEventListener.Get(btn_back).onClick = OnClickBack;
        UIEventListener.Get(btn_set).onClick = OnClickSet;
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, Type childView = null)
    {
        // Without a Formation the panel hides at once and adds no handler; the later -= in onHide
        // is a no-op for a handler that was never added.
        if (param == null)
        {
            Hide();
            return;
        }
        mFormation = (formation.msg.Formation) param;
        FormationEvent.OnSetForm += OnSetForm;

        // The grids must be filled first, because selectForm reads the formation ids that
        // fillFormGrid attaches to each grid.
        fillFormGrids();

        mSelectFormId = mFormation.formId;
        selectForm(mSelectFormId);
        fillFormSet();
    }

    protected override void onHide(Type childView = null)
    {
        // 移除事件监听
        FormationEvent.OnSetForm -= OnSetForm;
    }
    
    private void OnClickBack(GameObject go)
    {
        Hide();
    }

    /// <summary>
    /// Commits the browsed formation as current only if it differs and is unlocked, then repaints
    /// both areas so the grid "set" marker and the tip follow the new formId.
    /// </summary>
    private void OnClickSet(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();

        // 没有任何变化
        if (mSelectFormId == mFormation.formId)
        {
            return;
        }

        // 未激活 ： 不能上阵 （提示）
        bool active = isFormActive(mSelectFormId);
        if (!active)
        {
            AlertBox.Show(TXT_FORM_NOT_ACTIVE);
            return;
        }

        // 设置阵法
        mFormation.formId = mSelectFormId;
        
        // 刷新
        // 阵形列表
        fillFormGrids();
        // 设置/部署 栏
        fillFormSet();
    }

    // 设置/部署 栏
    private void fillFormSet()
    {
        // Fills the detail pane for the browsed formation, which may differ from mFormation.formId
        // until the set button is pressed.
        var formCfg = cfg.FormationCfg.Get(mSelectFormId);

        bool active = isFormActive(mSelectFormId);
        
        // Lv xxx
        View.SetLabelText(txt_form_info_level, "Lv " + formCfg.level);

        // 描述
        View.SetLabelText(txt_form_info_desc, formCfg.desc);
        // 加成说明
        View.SetLabelText(txt_form_effect_desc, formCfg.effectsDesc);
        // 阵法名
        View.SetLabelText(txt_form_name_set, formCfg.name);

        //  上阵 / unlock   提示
        // 已上阵
        if (mSelectFormId == mFormation.formId)
        {
            btn_set.SetActive(false);
            txt_form_tip.SetActive(true);
            View.SetLabelText(txt_form_tip, Utils.GetString(TXT_FORM_ALREADY_SET));
        }
        //  未开启
        else if (!active)
        {
            btn_set.SetActive(false);
            txt_form_tip.SetActive(true);
            // For a locked formation the tip is the level-unlock text formatted with the config's
            // openLevel.
            View.SetLabelText(txt_form_tip, Utils.GetString(TXT_FORM_ACTIVATE_IN_LEVEL, formCfg.openLevel));
        }
        else
        {
            btn_set.SetActive(true);
            txt_form_tip.SetActive(false);
        }

        // ui position
        for (int i = 0; i < formCfg.positions.Count; i++)
        {
            // Config position i places slot i at (uix, uiy) in the slot's parent space; z stays 0.
            var pos = formCfg.positions[i];
            m_positions[i].transform.localPosition = new Vector3((float)pos.uix, (float)pos.uiy, 0);
        }
        
        // 头像
        fillFormPosHeads(mSelectFormId, active);
    }

    // 填充部署栏 （3，4，5，6）
    private void fillFormPosHeads(int formId, bool active)
    {
        // A locked formation shows every slot locked with hero id 0; an unlocked one fills slots
        // from position 1 in the order of its hero list.
        if (!active)
        {
            for (int i = 0; i < m_positions.Length; i++)
            {
                fillFormPosHead(i + 1, 0, false);
            }
        }
        else
        {
            // Indexing is safe here because active came from isFormActive, which checks the same
            // dictionary key.
            var activeForm = mFormation.activeForms[formId];
            var position = 1;
            foreach (var heroId in activeForm.heroes)
            {
                fillFormPosHead(position, heroId, true);
                position++;
            }
        }
    }

    // 部署栏
    private void fillFormPosHead(int battlePosition, long heroId, bool active)
    {
        // battlePosition is 1-based, so it is shifted to index m_positions.
        var gbp = m_positions[battlePosition - 1].GetComponent<GBattlePosition>();
        gbp.m_info.SetActive(active);
        gbp.m_lock.SetActive(!active);

        // unactive
        if (!active)
        {
            // Each call rewires the drag, drop and press handlers of all slots, not just this one,
            // so the last call's active flag decides whether any slot can be dragged.
            for (var i = 0; i < m_positions.Length; i++)
            {
                UIEventListener.Get(m_positions[i]).onDrag = null;
                UIEventListener.Get(m_positions[i]).onDrop = null;
                UIEventListener.Get(m_positions[i]).onPress = null;
            }
        }
        // active
        else
        {
            for (var i = 0; i < m_positions.Length; i++)
            {
                UIEventListener.Get(m_positions[i]).onDrag = OnDragPos;
                UIEventListener.Get(m_positions[i]).onDrop = OnDropPos;
                UIEventListener.Get(m_positions[i]).onPress = OnPressPos;
            }

            // The hero id is attached even when it is 0, so the drag, press and drop handlers can
            // recognise an empty slot and ignore it.
            UIContext.Attach(gbp.gameObject, heroId);
            // 空
            if (heroId == 0)
            {
                // An unlocked but empty slot hides its hero info while keeping the lock hidden.
                gbp.m_info.SetActive(false);
            }
            // 有英雄
            else
            {
                gbp.m_info.SetActive(true);

                // The icons come from a chain of lookups: hero by id, its HeroCfg by TypeId, then
                // the troop-type and model configs named in that HeroCfg.
                var hero = Singleton<HeroMgr>.Instance.GetHero(heroId);
                var heroCfg = cfg.HeroCfg.Get(hero.TypeId);
                var bingzhongCfg = cfg.BingZhongCfg.Get(heroCfg.bingZhongCfgId);
                var modelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);

                // 兵种 图标
                View.SetUISpriteName(gbp.m_bingzhong, bingzhongCfg.iconAtlas, bingzhongCfg.iconSprite);
                View.SetUISpriteName(gbp.m_head_frame, HeroMgr.GetHeadFrameName(heroCfg.quality));
                View.SetUISpriteName(gbp.m_head, modelCfg.headAtlas, modelCfg.headSprite);
            }
        }
    }

    // 阵法部署栏 拖动
    private void OnDragPos(GameObject go, Vector2 delta)
    {
        var gbp = go.GetComponent<GBattlePosition>();
        var heroId = UIContext.Get<long>(gbp.gameObject);
        // 没有英雄 ，不能拖动
        if (heroId == 0)
        {
            return;
        }

        // delta is in screen pixels; scaling by pixelSizeAdjustment and dividing by the slot's x
        // scale moves m_info in local units. Example: delta (10, 0), adjustment 2, scale 0.5 moves
        // it 40 units right.
        Vector3 realCoord = delta;
        realCoord *= ViewManager.GetInstance().uiRoot.pixelSizeAdjustment;
        gbp.m_info.transform.localPosition += realCoord / gbp.gameObject.transform.localScale.x;
    }

    // 阵法部署栏 拖动高亮
    private void OnPressPos(GameObject go, bool isPress)
    {
        var gbp = go.GetComponent<GBattlePosition>();
        var heroId = UIContext.Get<long>(gbp.gameObject);
        // 没有英雄 ，需要处理 （排除）
        if (heroId == 0)
        {
            return;
        }
        // While pressed the hero info gets depth +10 so it draws over neighbouring slots; on
        // release depth resets and it snaps back to the slot centre, leaving the drop handler to
        // repaint.
        var dpa = gbp.m_info.GetComponent<UIDepthAdjust>();
        if (isPress)
        {
            dpa.SetDepthAdjust(10);
        }
        else
        {
            dpa.SetDepthAdjust(0);
            gbp.m_info.transform.localPosition = Vector3.zero;
        }
    }

    // 阵法部署栏 交换
    private void OnDropPos(GameObject goDrop, GameObject goDrag)
    {
        // goDrag is the object being dragged and goDrop the slot it lands on; a drag that did not
        // start on a battle slot is ignored.
        var gbpDrag = goDrag.GetComponent<GBattlePosition>();
        if (gbpDrag == null)
        {
            return;
        }
        var heroIdDrag = UIContext.Get<long>(gbpDrag.gameObject);
        // 没有英雄 ，需要处理 （排除）
        if (heroIdDrag == 0)
        {
            return;
        }
        var posDrag = getPositionInBattle(gbpDrag);
        
        var gbpDrop = goDrop.GetComponent<GBattlePosition>();
        // The target may hold hero id 0, in which case the dragged hero moves into the empty slot
        // and the source becomes empty.
        var heroIdDrop = UIContext.Get<long>(gbpDrop.gameObject);
        var posDrop = getPositionInBattle(gbpDrop);

        // 显示头像
        fillFormPosHead(posDrop, heroIdDrag, true);
        fillFormPosHead(posDrag, heroIdDrop, true);

        // 改变顺序
        var af = mFormation.activeForms[mSelectFormId];
        var oldHeroId = af.heroes[posDrop - 1];
        af.heroes[posDrop - 1] = af.heroes[posDrag - 1];
        af.heroes[posDrag - 1] = oldHeroId;
    }

    /// <summary>
    /// Returns the 1-based position of the slot by comparing components, or 0 when it is not one of
    /// the slots.
    /// </summary>
    private int getPositionInBattle(GBattlePosition gBattlePosition)
    {
        for (int i = 0; i < m_positions.Length; i++)
        {
            if (gBattlePosition == m_positions[i].GetComponent<GBattlePosition>())
            {
                return i + 1;
            }
        }
        return 0;
    }

    // 阵形列表
    private void fillFormGrids()
    {
        // Unlocked formations come first, each group in ascending id; only as many ids as there
        // are grids are shown.
        var formIds = Singleton<FormationMgr>.Instance.GetFormIdList(mFormation); 
        formIds.Sort(new FormSetCompare(mFormation));

        for (int i = 0; i < m_form_grids.Length; i++)
        {
            var formGrid = m_form_grids[i];

            if (i >= formIds.Count)
            {
                formGrid.SetActive(false);
            }
            else
            {
                formGrid.SetActive(true);
                
                var formId = formIds[i];
                var gFormGrid = formGrid.GetComponent<GFormGrid>();
                fillFormGrid(gFormGrid, formId);
            }
        }
    }

    // 单个阵形
    private void fillFormGrid(GFormGrid gFormGrid, int formId)
    {
        var formCfg = cfg.FormationCfg.Get(formId);
        
        // The formation id attached here is what OnClickFormGrid and selectForm later read from
        // the grid.
        UIContext.Attach(gFormGrid.gameObject, formId);

        View.SetLabelText(gFormGrid.txt_form_level, formCfg.level.ToString());
        View.SetLabelText(gFormGrid.txt_form_name, formCfg.name);

        gFormGrid.m_new.SetActive(false);

        bool active = isFormActive(formId);
        // The last argument is true for locked formations, so their icons are drawn differently
        // from unlocked ones.
        View.SetUISpriteName(gFormGrid.m_form_icon, formCfg.atlas, formCfg.sprite, !active);

        // Only the grid of the current formation shows the set marker.
        gFormGrid.m_set.SetActive(mFormation.formId == formId);
        // Assigning rather than adding means repeated fills keep a single click handler per grid.
        UIEventListener.Get(gFormGrid.gameObject).onClick = OnClickFormGrid;
    }
    
    // 选择阵形
    private void OnClickFormGrid(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        
        // Clicking only changes which formation is browsed; mFormation.formId changes only through
        // the set button.
        var formId = UIContext.Get<int>(go);
        if (mSelectFormId == formId)
        {
            return;
        }

        mSelectFormId = formId;
        selectForm(formId);

        fillFormSet();
    }

    // 选择阵形
    private void selectForm(int formId)
    {
        for (int i = 0; i < m_form_grids.Length; i++)
        {
            var formGrid = m_form_grids[i];
            var gFormGrid = formGrid.GetComponent<GFormGrid>();
            // Highlights the grid whose attached id equals formId and clears all others.
            var fId = UIContext.Get<int>(formGrid);
            gFormGrid.m_select.SetActive(fId == formId);
        }
    }

    // 阵法变更
    private void OnSetForm(int oldFormId, int newFormId)
    {
        // Any formation change reported through FormationEvent repaints both areas; the event
        // arguments are not used and the browsed formation stays the same.
        fillFormGrids();
        fillFormSet();
    }

    // formation是否激活
    private bool isFormActive(int formId)
    {
        // A formation counts as unlocked only if it has an entry in activeForms, the same rule
        // FormSetCompare sorts by.
        return mFormation.activeForms.ContainsKey(formId);
    }

    /// <summary>
    /// Resolves all widgets by child path; the two slot arrays come from UIGameObjectList, so that
    /// list's order, not the child names, fixes position numbers and grid order.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        
        this.btn_back = transform.Find("btn_back").gameObject;
        this.btn_set = transform.Find("form_set/btn_set").gameObject;
        this.txt_form_info_desc = transform.Find("form_set/label/txt_form_info_desc").gameObject;
        this.txt_form_info_level = transform.Find("form_set/label/txt_form_info_level").gameObject;
        this.txt_form_name_set = transform.Find("form_set/label/txt_form_name_set").gameObject;
        this.txt_form_effect_desc = transform.Find("form_set/label/txt_form_effect_desc").gameObject;
        this.txt_form_tip = transform.Find("form_set/txt_form_tip").gameObject;
        this.m_positions = transform.Find("form_set/zhenneitouxiang/m_positions").gameObject.GetComponent<UIGameObjectList>().objects;
        this.m_positionsObj = transform.Find("form_set/zhenneitouxiang/m_positions").gameObject;
        // Ensures each slot has a GBattlePosition, which the drag, drop and fill code fetch with
        // GetComponent.
        this.grp_position_1 = View.AddComponentIfNotExist<GBattlePosition>(transform.Find("form_set/zhenneitouxiang/m_positions/grp_position_1").gameObject);
        this.grp_position_2 = View.AddComponentIfNotExist<GBattlePosition>(transform.Find("form_set/zhenneitouxiang/m_positions/grp_position_2").gameObject);
        this.grp_position_3 = View.AddComponentIfNotExist<GBattlePosition>(transform.Find("form_set/zhenneitouxiang/m_positions/grp_position_3").gameObject);
        this.grp_position_4 = View.AddComponentIfNotExist<GBattlePosition>(transform.Find("form_set/zhenneitouxiang/m_positions/grp_position_4").gameObject);
        this.m_form_grids = transform.Find("zuoce/m_form_grids").gameObject.GetComponent<UIGameObjectList>().objects;
        this.m_form_gridsObj = transform.Find("zuoce/m_form_grids").gameObject;
        this.grp_form_1 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_1").gameObject);
        this.grp_form_10 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_10").gameObject);
        this.grp_form_11 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_11").gameObject);
        this.grp_form_4 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_4").gameObject);
        this.grp_form_5 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_5").gameObject);
        this.grp_form_7 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_7").gameObject);
        this.grp_form_8 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_8").gameObject);
        this.grp_form_2 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_2").gameObject);
        this.grp_form_6 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_6").gameObject);
        this.grp_form_9 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_9").gameObject);
        this.grp_form_3 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_3").gameObject);
        
        // Registers the panel with the ViewManager once its widgets are resolved.
        ViewManager.GetInstance().addView(this);
    }
}

/// <summary>
/// Orders formation ids so unlocked ones (present in activeForms) come before locked ones,
/// ascending by id within each group.
/// </summary>
public sealed class FormSetCompare : IComparer<int>
{
    private readonly formation.msg.Formation mFormation;

    public FormSetCompare(formation.msg.Formation formation)
    {
        this.mFormation = formation;
    }

    public int Compare(int x, int y)
    {
        bool b1 = mFormation.activeForms.ContainsKey(x);
        bool b2 = mFormation.activeForms.ContainsKey(y);
        if (b1 == b2)
        {
            // Same lock state sorts by id. Example: 3 and 7 unlocked, 2 locked gives 3, 7, 2.
            return x - y;
        }
        // Differing lock state puts the unlocked id first regardless of value.
        return b1 ? -1 : 1;
    }
}
