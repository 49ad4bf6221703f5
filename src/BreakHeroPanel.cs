/*
 * Lets the player pick heroes to break down and sends the chosen ids to the server. Showing the
 * panel subscribes to the break reply, clears the selection and builds a grid of eligible heroes,
 * six per scroll row. Each click on a hero head toggles its id in the selection set and adjusts
 * the running hunli total, then refreshes the totals and the tick marks. Pressing break asks for
 * confirmation and sends a copy of the set. The reply clears the selection and rebuilds the grid.
 */
using cfg;
using hero;
using hero.msg;
using System.Collections.Generic;
using UnityEngine;
using battlelogic;

/// <summary>
/// 武将分解界面
/// </summary>
public class BreakHeroPanel : View
{
    /// <summary>
    /// Heroes per scroll row; both cell fillers and the row count depend on it.
    /// </summary>
    const int CELL_NUM = 6;
    /// <summary>
    /// These are text ids passed to AlertBox and Utils.GetString, not counts.
    /// </summary>
    const int SELECT_HERO_TIP = 855;
    const int BREAK_HERO_TIP = 861;
    /// <summary>
    /// Sum of GetHunLi over the selected heroes, kept in step with heroIds by OnClickHeroHead and
    /// shown in txt_hunli and the confirm text.
    /// </summary>
    int mHunli;
    /// <summary>
    /// Filtered and sorted heroes behind the grid; slot j of row i maps to index i * CELL_NUM + j.
    /// </summary>
    List<HeroInfo> mHeros;
    readonly HashSet<long> heroIds = new HashSet<long>();

    #region View

    protected override void onInit()
    {
        layer = LAYER_DIALOG;

        UIEventListener.Get(btn_back).onClick = OnClickBack;
        UIEventListener.Get(btn_break).onClick = OnClickBreak;
    }

    protected override void onDestroy()
    {
        
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        // Paired with the removal in onHide, so the reply handler is attached only while the panel
        // is shown.
        SBreakHeroes.handler += OnSBreakHeroes;
        mHunli = 0;
        heroIds.Clear();
        FillAll();
    }

    protected override void onHide(System.Type childView = null)
    {
        SBreakHeroes.handler -= OnSBreakHeroes;
        mHeros = null;
    }

    private void OnClickBack(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        Hide();
    }

    private void OnClickBreak(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        // An empty selection shows a tip instead of the confirm box.
        if (heroIds.Count == 0)
        {
            AlertBox.Show(SELECT_HERO_TIP);
            return;
        }

        // BreakHero runs only when the confirm box is accepted; the text is formatted with the
        // current hunli total.
        MessageBox.Show(Utils.GetString(BREAK_HERO_TIP, mHunli), BreakHero);
    }

    private void BreakHero()
    {
        CBreakHeroes msg = new CBreakHeroes();
        // A new set is sent, so the message does not share the live selection that the reply later
        // clears.
        msg.heroIds = new HashSet<long>(heroIds);
        OnlineMgr.Ins.Send(msg, typeof(SBreakHeroes));
    }

    private void OnSBreakHeroes(SBreakHeroes msg)
    {
        // Resets the selection and total, then rebuilds the grid from HeroMgr's current list.
        mHunli = 0;
        heroIds.Clear();
        FillAll();
    }

    #endregion

    #region UI更新

    private void FillAll()
    {
        FillInfo();
        FillHeroList();
    }

    private void FillInfo()
    {
        View.SetLabelText(txt_num, heroIds.Count.ToString());
        View.SetLabelText(txt_hunli, mHunli.ToString());
    }

    private void FillHeroList()
    {
        var panel = m_scroll.GetComponent<UIScrollPanel2>();
        panel.Clear();

        mHeros = new List<HeroInfo>();
        foreach (var info in Singleton<HeroMgr>.Instance.getAllList())
        {
            // A hero can be chosen only if it is unlocked, yields hunli, and is neither in a
            // formation nor exploiting a mine.
            if (!info.Locked && info.Cfg.baseHunli > 0 &&
                !Singleton<FormationMgr>.Instance.IsHeroInFormation(info.Id) &&
                !Singleton<MineMgr>.Instance.IsHeroExploiting(info.Id))
                mHeros.Add(info);
        }

        // With no eligible heroes the scroll panel stays cleared and no rows are created.
        if (mHeros.Count == 0) return;

        mHeros.Sort(HeroSelectPanel.HeroDecomposeCmp);

        // Rounds up to whole rows: 13 heroes give (13 - 1) / 6 + 1 = 3 rows, the last holding one
        // hero.
        int num = (mHeros.Count - 1) / CELL_NUM + 1;
        panel.Reset(num, FillCell);
    }

    private void FillCell(GameObject cell, int i)
    {
        // Negative indexes from the scroll panel are ignored.
        if (i < 0) return;

        GameObject rowObj = cell;

        var row = rowObj.GetComponent<GSellHeroRow>();

        for (int j = 0; j < CELL_NUM; j++)
        {
            int n = i * CELL_NUM + j;
            // Slots in the last row that fall past the end of the list are hidden.
            if (n < mHeros.Count)
            {
                var info = mHeros[n];

                row.m_row[j].SetActive(true);

                var item = row.m_row[j].GetComponent<GSellHeroCell>();

                View.SetLabelText(item.txt_name, info.Name);

                var cfg = HeroCfg.Get(info.TypeId);
                View.SetUISpriteName(item.m_frame, HeroMgr.GetHeadFrameName(cfg.quality));

                View.SetLabelText(item.txt_level, info.Level.ToString());

                var cfg2 = HeroModelCfg.Get(info.Cfg.modelId);
                View.SetUISpriteName(item.m_pic, cfg2.headAtlas, cfg2.headSprite);

                // The click handler is set here and the hero is attached to the same button below,
                // so OnClickHeroHead can read it back.
                UIEventListener.Get(item.ckb_select).onClick = OnClickHeroHead;

                bool selected = heroIds.Contains(info.Id);
                item.m_ck.SetActive(selected);
                if (selected)
                {
                    // Restarts the tick's alpha animation whenever the slot is shown as selected.
                    var anim = item.m_ck.GetComponent<UIAlphaAnimation>();
                    anim.Reset();
                }

                UIContext.Attach(item.ckb_select, info);
            }
            else
                row.m_row[j].SetActive(false);
        }
    }

    /// <summary>
    /// Refreshes only the selection ticks of a row and leaves the name, level and pictures as
    /// FillCell set them; this is used after each toggle.
    /// </summary>
    private void UpdateCell(GameObject cell, int i)
    {
        if (i < 0) return;

        GameObject rowObj = cell;
        var row = rowObj.GetComponent<GSellHeroRow>();

        for (int j = 0; j < CELL_NUM; j++)
        {
            int n = i * CELL_NUM + j;
            if (n < mHeros.Count)
            {
                var info = mHeros[n];

                row.m_row[j].SetActive(true);

                var item = row.m_row[j].GetComponent<GSellHeroCell>();

                bool selected = heroIds.Contains(info.Id);
                item.m_ck.SetActive(selected);
                if (selected)
                {
                    var anim = item.m_ck.GetComponent<UIAlphaAnimation>();
                    anim.Reset();
                }
            }
            else
                row.m_row[j].SetActive(false);
        }
    }

    private void OnClickHeroHead(GameObject go)
    {
        var info = UIContext.Get<HeroInfo>(go);
        var cfg = info.Cfg;

        // Adding a hero adds its hunli and removing it subtracts the same amount, so the total
        // matches the set.
        if (!heroIds.Contains(info.Id))
        {
            mHunli += info.GetHunLi();
            heroIds.Add(info.Id);
        }
        else
        {
            mHunli -= info.GetHunLi();
            heroIds.Remove(info.Id);
        }

        FillInfo();

        UIScrollPanel2 sp = m_scroll.GetComponent<UIScrollPanel2>();
        // All shown rows are updated so the toggled tick appears without rebuilding the list.
        sp.UpdateAllCell(UpdateCell);
    }

    #endregion

    #region 生命周期函数

    GameObject btn_back;
    GameObject btn_break;

    GameObject txt_num;
    GameObject txt_hunli;

    GameObject m_scroll;
    GSellHeroRow m_cell;


    protected override void Awake()
    {
        base.Awake();

        btn_back = transform.Find("btn_back").gameObject;
        btn_break = transform.Find("btn_break").gameObject;

        txt_num = transform.Find("info/txt_num").gameObject;
        txt_hunli = transform.Find("info/txt_hunli").gameObject;

        m_scroll = transform.Find("m_scroll").gameObject;
        // Rows are driven by the GSellHeroRow component, which is added to the template cell when
        // absent.
        m_cell = View.AddComponentIfNotExist<GSellHeroRow>(transform.Find("m_scroll/panel/m_cell").gameObject);

        ViewManager.GetInstance().addView(this);
    }

    #endregion
}
