/*
 * Keeps the client's copy of the player's formation in step with the server and builds detached
 * formations for local editing. Init subscribes handlers for each server message type; those
 * handlers overwrite or patch mFormation, and most then raise a FormationEvent so other code can
 * react. Public request methods such as SetHero, SetMainHero, SwapPosition and UpgradeForm only
 * send a client message, and the cached state changes when the matching server reply reaches its
 * handler. mListCurForms holds one id per form family, starting at its level-1 id and replaced by
 * the active level as forms are activated or upgraded. The methods that take a Formation argument
 * apply the same edits to any formation without contacting the server.
 */
using System;
using System.Collections.Generic;
using FormationCfg = cfg.FormationCfg;
using Net;

using formation.msg;
using battlelogic;

/// <summary>
/// Orders troops by ascending position: the difference is negative when x sits at a lower position
/// than y.
/// </summary>
public sealed class TroopPositionCompare : IComparer<Troop>
{
    public int Compare(Troop x, Troop y)
    {
        return x.position - y.position;
    }
}

public class FormationMgr : Singleton<FormationMgr>
{
    /// <summary>
    /// Null until the first SFormation arrives; most accessors below dereference it without a
    /// check, so they need that message to have been handled first.
    /// </summary>
    private Formation mFormation = null;
    /// <summary>
    /// One form id per form family (matched by config flag), kept in the sorted order of the
    /// level-1 ids so each family keeps its index.
    /// </summary>
    private readonly List<int> mListCurForms = new List<int>();
    /// <summary>
    /// Slot visiting order used by SetActiveFormHeroId and GetPostion: slot 1, then 2, then 0, then
    /// 3.
    /// </summary>
    private readonly int[] poses = new int[] { 1, 2, 0, 3 };

    /// <summary>
    /// A second call would subscribe every handler twice and append the level-1 ids again, so this
    /// runs once per manager.
    /// </summary>
    public void Init()
    {
        SFormation.handler += OnSFormation;
        SSetHero.handler += OnSSetHero;
        SSetMainHero.handler += OnSSetMainHero;
        SUpgradeForm.handler += OnSUpgradeForm;
        SActivateForm.handler += OnSActivateForm;
        SSetFormId.handler += OnSSetFormId;
        SSwapPositionInForm.handler += OnSSwapPositionInForm;
        SHeroNumChanged.handler += OnSHeroNumChanged;
        SMainHeroChanged.handler += OnSMainHeroChanged;
        SSwapPosition.handler += OnSSwapPosition;

        OnlineEvent.OnCloseSession += OnCloseSession;
        OnlineEvent.onLoginFinished += OnLoginFinished;

        // Seeds the family list with every level-1 form id; handlers later swap entries for higher
        // levels.
        foreach (var dd in FormationCfg.GetAll().Values)
        {
            if (dd.level == 1)
                mListCurForms.Add(dd.id);
        }
        mListCurForms.Sort();

        IsHeroNumIncreased = false;
        HasNewForm = false;
    }

    private void OnCloseSession()
    {
        // Rebuilds the same level-1 list as Init so the next login starts from an unupgraded
        // state.
        mListCurForms.Clear();
        foreach (var dd in FormationCfg.GetAll().Values)
        {
            if (dd.level == 1)
                mListCurForms.Add(dd.id);
        }
        mListCurForms.Sort();

        IsHeroNumIncreased = false;
        HasNewForm = false;
    }

    private void OnLoginFinished()
    {
        // Snapshot taken at login; UpdateLastShowedZhanli moves it later.
        LastShowedZhanli = RoleMgr.Instance.GetZhanli();
    }

    public bool HasNewForm { get; set; }
    public int LastShowedZhanli { get; protected set; }

    public Formation GetFormation()
    {
        return mFormation;
    }

    public int CurFormId { set; get; }

    // 背景动画的判定标记是与服务端交互的，不存本地
    public bool IsHeroNumIncreased { set; get; }

    /// <summary>
    /// Maps an index 0..3 to a slot through poses, e.g. index 0 gives 2... rather index 0 gives 1
    /// and index 2 gives 0; other indexes throw.
    /// </summary>
    public int GetPostion(int index)
    {
        return poses[index];
    }

    /// <summary>
    /// Replaces the whole cached formation and raises each family entry in mListCurForms to the
    /// level that is already active.
    /// </summary>
    private void OnSFormation(SFormation msg)
    {
        mFormation = msg.formation;
        foreach (var dd in mFormation.activeForms)
        {
            updateCurFormList(dd.Key);
        }

        CurFormId = mFormation.formId;
    }

    #region 魂阵
    public ActiveForm GetActiveForm(int activeFormId)
    {
        // Returns null for forms that are not active rather than throwing on the dictionary
        // lookup.
        if (!mFormation.activeForms.ContainsKey(activeFormId))
        {
            return null;
        }
        return mFormation.activeForms[activeFormId];
    }

    // 更新队列中，某级别的魂阵Id。很多魂阵是级别的，比如圣灵之阵，又分1级，2级等等
    private void updateCurFormList(int activeFormId)
    {
        // Every list entry whose family flag matches is overwritten; e.g. list [101, 201] with 102
        // sharing 101's flag becomes [102, 201].
        var cfg1 = FormationCfg.Get(activeFormId);
        for (int i = 0; i < mListCurForms.Count; i++)
        {
            var formId = mListCurForms[i];
            var cfg2 = FormationCfg.Get(formId);
            if (cfg1.flag == cfg2.flag)
            {
                mListCurForms[i] = activeFormId;
            }
        }
    }

    #endregion

    public void UpdateLastShowedZhanli(int zhanli)
    {
        LastShowedZhanli = zhanli;
    }

    public List<int> GetCurFormIdList()
    {
        return mListCurForms;
    }

    // 生成参与计算的1级魂阵，如果角色突破了，还会参与计算。
    // 突破魂阵的话，才会有以flag形式存在的魂阵id，所以要替换一下，把低级转为高级。
    public List<int> GetFormIdList(Formation formation)
    {
        List<int> listForms = new List<int>();
        foreach (var dd in FormationCfg.GetAll().Values)
        {
            if (dd.level == 1)
                listForms.Add(dd.id);
        }
        listForms.Sort();

        foreach (var formId in formation.activeForms.Keys)
        {
            var cfg1 = FormationCfg.Get(formId);
            for (int i = 0; i < listForms.Count; i++)
            {
                int formId2 = listForms[i];
                var cfg2 = FormationCfg.Get(formId2);
                if (cfg1.flag == cfg2.flag)
                {
                    listForms[i] = formId;
                }
            }
        }

        return listForms;
    }

    public bool IsFormActive(int formId)
    {
        return mFormation.activeForms.ContainsKey(formId);
    }

    /// <summary>
    /// A heroId of 0 clears the slot: the troop is removed and its hero is zeroed in every active
    /// form. A nonzero id either replaces the hero at that position or, when the position was
    /// empty, adds a new non-main troop and places the hero in an empty active-form slot.
    /// </summary>
    private void OnSSetHero(SSetHero msg)
    {
        bool found = false;
        bool mainTroop = false;

        // Enumerates a copy so the Remove below does not disturb the loop.
        foreach (var dd in mFormation.troops.ToArray())
        {
            if (dd.position == msg.position)
            {
                if (msg.heroId == 0)
                {
                    if (dd.isMain)
                    {
                        mainTroop = true;
                    }
                    mFormation.troops.Remove(dd);
                    SetActiveFormHeroId(mFormation, dd.heroId, 0);
                    break;
                }

                // Active forms are patched before dd.heroId is overwritten, because the old id is
                // needed to find the slot.
                SetActiveFormHeroId(mFormation, dd.heroId, msg.heroId);

                HeroInfo heroInfo = HeroMgr.Instance.GetHero(msg.heroId);
                dd.heroId = msg.heroId;
                dd.heroTypeId = heroInfo.TypeId;
                dd.level = heroInfo.Level;
                found = true;

                break;
            }
        }

        // 如果是主阵营的话，要换主阵营了
        if (mainTroop)
        {
            // Promotes the troop with the lowest occupied position 1..4; if no troop remains,
            // nobody is main.
            bool found2 = false;
            for (int i = 0; i < 4; i++)
            {
                foreach (var dd in mFormation.troops)
                {
                    if (dd.position == i + 1)
                    {
                        dd.isMain = true;
                        found2 = true;
                        break;
                    }
                }
                if (found2)
                    break;
            }
        }

        if (!found && msg.heroId != 0)
        {
            HeroInfo heroInfo = HeroMgr.Instance.GetHero(msg.heroId);
            Troop troop = new Troop();
            troop.position = msg.position;
            troop.heroId = msg.heroId;
            troop.heroTypeId = HeroMgr.Instance.GetHero(msg.heroId).TypeId;
            troop.isMain = false;
            troop.level = heroInfo.Level;
            mFormation.troops.Add(troop);
            SetActiveFormHeroId(mFormation, 0, troop.heroId);
        }

        if(FormationEvent.OnFormationChanged != null)
        {
            FormationEvent.OnFormationChanged();
        }
    }

    /// <summary>
    /// The id passed to OnMainHeroChanged is the hero at msg.position, i.e. the hero that just
    /// became main, or 0 if that position is empty.
    /// </summary>
    private void OnSSetMainHero(SSetMainHero msg)
    {
        long oldHeroId = 0;
        foreach (var dd in mFormation.troops)
        {
            if (dd.position == msg.position)
            {
                oldHeroId = dd.heroId;
                dd.isMain = true;
            }
            else
                dd.isMain = false;
        }

        if (FormationEvent.OnMainHeroChanged != null)
            FormationEvent.OnMainHeroChanged(oldHeroId);
    }

    /// <summary>
    /// Same marking as OnSSetMainHero, but the server identifies the main hero by id instead of
    /// position.
    /// </summary>
    private void OnSMainHeroChanged(SMainHeroChanged msg)
    {
        foreach (var dd in mFormation.troops)
        {
            if (dd.heroId == msg.heroId)
                dd.isMain = true;
            else
                dd.isMain = false;
        }

        if (FormationEvent.OnMainHeroChanged != null)
            FormationEvent.OnMainHeroChanged(msg.heroId);
    }

    /// <summary>
    /// Request only; the main flag changes when SSetMainHero comes back.
    /// </summary>
    public void SetMainHero(int position)
    {
        CSetMainHero msg = new CSetMainHero();
        msg.position = position;
        OnlineMgr.Ins.Send(msg);
    }

    /// <summary>
    /// Request only; pass heroId 0 to clear the position. The cache changes in OnSSetHero.
    /// </summary>
    public void SetHero(int position, long heroId)
    {
        CSetHero msg = new CSetHero();
        msg.heroId = heroId;
        msg.position = position;
        OnlineMgr.Ins.Send(msg);
    }

    /// <summary>
    /// Returns false before any formation has been received instead of throwing.
    /// </summary>
    public bool IsHeroInFormation(long heroId)
    {
        if (mFormation == null)
            return false;
        foreach (var dd in mFormation.troops)
        {
            if (dd.heroId == heroId)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns 0 when there is no formation or no troop is marked main.
    /// </summary>
    public long GetMainHeroId()
    {
        if (mFormation == null)
            return 0;
        foreach (var dd in mFormation.troops)
        {
            if (dd.isMain)
                return dd.heroId;
        }
        return 0;
    }

    public HashSet<long> GetHerosInFormation()
    {
        HashSet<long> heroSet = new HashSet<long>();
        foreach (var dd in mFormation.troops)
        {
            heroSet.Add(dd.heroId);
        }

        return heroSet;
    }

    public int GetFormationHeroNum()
    {
        return mFormation.troops.Count;
    }

    public int GetFormationMaxHeroNum()
    {
        return mFormation.heroNum;
    }

    public int GetMainHeroTypeId()
    {
        if (mFormation == null)
            return 0;
        foreach (var dd in mFormation.troops)
        {
            if (dd.isMain)
                return dd.heroTypeId;
        }
        return 0;
    }

    public void UpgradeForm(int formId, int itemNum)
    {
        CUpgradeForm msg = new CUpgradeForm();
        msg.formId = formId;
        msg.itemNum = itemNum;
        // Unlike the other requests, this send also names SUpgradeForm as an argument.
        OnlineMgr.Ins.Send(msg, typeof(SUpgradeForm));
    }

    public void SwapPositionInForm(int formId, int pos1, int pos2)
    {
        CSwapPositionInForm msg = new CSwapPositionInForm();
        msg.formId = formId;
        msg.pos1 = pos1;
        msg.pos2 = pos2;

        OnlineMgr.Ins.Send(msg);
    }

    /// <summary>
    /// Builds the new active forms before the events fire, so listeners can already read them
    /// through GetActiveForm.
    /// </summary>
    private void OnSActivateForm(SActivateForm msg)
    {
        onSActivateForm(mFormation, msg);

        foreach (var formId in msg.formIds)
        {
            if (FormationEvent.OnActivateForm != null)
                FormationEvent.OnActivateForm(formId);
        }

        HasNewForm = true;
    }

    /// <summary>
    /// Each activated form gets four slots filled with the heroes in position order, gaps closed
    /// and padded with 0. For example, heroes A at position 3 and B at position 1 give [B, A, 0,
    /// 0]. An existing entry with the same id is replaced with exp reset to 0.
    /// </summary>
    private void onSActivateForm(Formation formation, SActivateForm msg)
    {
        List<long> heroOrder = new List<long>();

        for (int i = 1; i <= 4; i++)
        {
            foreach (var dd in formation.troops)
            {
                if (dd.position == i)
                {
                    heroOrder.Add(dd.heroId);
                }
            }
        }

        foreach (var formid in msg.formIds)
        {
            ActiveForm activeForm = new ActiveForm();
            activeForm.exp = 0;
            for (int i = 0; i < 4; i++)
            {
                activeForm.heroes.Add(i < heroOrder.Count ? heroOrder[i] : 0);
            }

            formation.activeForms[formid] = activeForm;
        }
    }

    private void OnSSetFormId(SSetFormId msg)
    {
        // The old id is kept so listeners receive both the previous and the new form.
        int oldFormId = CurFormId;
        CurFormId = msg.formId;
        if (FormationEvent.OnSetForm != null)
            FormationEvent.OnSetForm(oldFormId, msg.formId);
    }

    /// <summary>
    /// pos1 and pos2 are 1-based slot numbers; the form must be active or GetActiveForm returns
    /// null and the access throws.
    /// </summary>
    private void OnSSwapPositionInForm(SSwapPositionInForm msg)
    {
        ActiveForm activeForm = GetActiveForm(msg.formId);
        long oldHeroId = activeForm.heroes[msg.pos1 - 1];
        activeForm.heroes[msg.pos1 - 1] = activeForm.heroes[msg.pos2 - 1];
        activeForm.heroes[msg.pos2 - 1] = oldHeroId;
    }

    public void SetFormId(int formId)
    {
        CSetFormId msg = new CSetFormId();
        msg.formId = formId;
        OnlineMgr.Ins.Send(msg);
    }

    private void OnSUpgradeForm(SUpgradeForm msg)
    {
        // The family list is updated first; CurFormId and the activeForms key are moved afterwards
        // by onSUpgradeForm.
        updateCurFormList(msg.formId);
        onSUpgradeForm(mFormation, msg);

        if (FormationEvent.OnUpgradeForm != null)
            FormationEvent.OnUpgradeForm(msg.formId, msg.exp);
    }

    /// <summary>
    /// A known id only gains exp. An unknown id is treated as the next level of an active form in
    /// the same family: that ActiveForm object, heroes included, is moved to the new key with the
    /// new exp, and CurFormId follows it if it pointed at the old level. If no same-family form is
    /// active, nothing is stored.
    /// </summary>
    private void onSUpgradeForm(Formation formation, SUpgradeForm msg)
    {
        if (formation.activeForms.ContainsKey(msg.formId))
        {
            formation.activeForms[msg.formId].exp = msg.exp;
        }
        else
        {
            var cfg1 = FormationCfg.Get(msg.formId);
            foreach (var dd in formation.activeForms.Keys)
            {
                var cfg2 = FormationCfg.Get(dd);
                if (cfg1.flag == cfg2.flag)
                {
                    if (CurFormId == dd)
                        CurFormId = msg.formId;

                    ActiveForm activeForm = formation.activeForms[dd];
                    activeForm.exp = msg.exp;
                    formation.activeForms.Remove(dd);
                    formation.activeForms[msg.formId] = activeForm;
                    // Leaving right after Remove ends the enumeration of Keys before the
                    // dictionary change could be noticed.
                    break;
                }
            }
        }
    }

    private void OnSHeroNumChanged(SHeroNumChanged msg)
    {
        mFormation.heroNum = msg.heroNum;
        // Set on every change of heroNum, whatever its direction; the flag is only reset by
        // OnCloseSession.
        IsHeroNumIncreased = true;
    }

    public void SwapPosition(int pos1, int pos2)
    {
        CSwapPosition msg = new CSwapPosition();
        msg.pos1 = pos1;
        msg.pos2 = pos2;

        OnlineMgr.Ins.Send(msg);
    }

    /// <summary>
    /// The else-if visits each troop once, so a troop moved to pos2 is not moved back; equal
    /// positions change nothing.
    /// </summary>
    private void OnSSwapPosition(SSwapPosition msg)
    {
        foreach (var dd in mFormation.troops)
        {
            if (dd.position == msg.pos1)
                dd.position = msg.pos2;
            else if (dd.position == msg.pos2)
                dd.position = msg.pos1;
        }
    }

    /// <summary>
    /// Builds a standalone formation from an ordered hero list: the first hero is main at position
    /// 1, the rest take positions 2, 3 and so on. Returns null when the list exceeds the current
    /// hero limit, and needs mFormation to be loaded.
    /// </summary>
    public Formation MakeFormation(List<long> listHeroIds)
    {
        if (listHeroIds.Count > GetFormationMaxHeroNum())
        {
            UnityEngine.Debug.LogError("[FormationMgr.MakeFormation] exceed max hero num limit");
            return null;
        }

        Formation formation = new Formation();

        for (int i = 0; i < listHeroIds.Count; i++)
        {
            var heroId = listHeroIds[i];
            HeroInfo heroInfo = HeroMgr.Instance.GetHero(heroId);
            Troop troop = new Troop();
            troop.heroId = heroId;
            troop.heroTypeId = heroInfo.TypeId;
            troop.isMain = (i == 0);
            troop.position = i + 1;
            troop.evolveLevel = heroInfo.EvolveLevel;
            troop.level = heroInfo.Level;

            formation.troops.Add(troop);
        }

        formation.heroNum = GetFormationMaxHeroNum();
        formation.formId = 1;

        // Pads to four entries, so [A, B] gives every active form heroes [A, B, 0, 0].
        List<long> listHeroIds2 = new List<long>(listHeroIds);
        while (listHeroIds2.Count < poses.Length)
        {
            listHeroIds2.Add(0);
        }

        foreach (var formId in mListCurForms)
        {
            // 注意，只有已激活的魂阵才会生成到阵型中。
            if (!IsFormActive(formId)) continue;
            // Each form gets its own heroes list, so editing one does not change another or
            // mFormation.
            formation.activeForms[formId] = new ActiveForm();
            formation.activeForms[formId].exp = mFormation.activeForms[formId].exp;
            formation.activeForms[formId].heroes = new List<long>(listHeroIds2);
        }

        return formation;
    }

    // 根据阵型中英雄位置更新魂阵
    public void SetActiveFormHeroId(Formation formation, long oldHeroId, long newHeroId)
    {
        foreach (var activeForm in formation.activeForms.Values)
        {
            for (int i = 0; i < activeForm.heroes.Count; i++)
            {
                var pos = poses[i];
                if (activeForm.heroes[pos] == oldHeroId)
                {
                    activeForm.heroes[pos] = newHeroId;
                    break;
                }
            }
        }
    }

    // 注意，这个方法不发请求。用于local set
    public void SetHeroByPosition(Formation formation, int position, long heroId)
    {
        // Same placement rules as OnSSetHero, applied to the given formation with no event raised.
        bool found = false;
        foreach (var dd in formation.troops)
        {
            if (dd.position == position)
            {
                if (heroId == 0)
                {
                    // The break right after Remove stops the foreach before the changed list is
                    // enumerated again.
                    formation.troops.Remove(dd);
                    SetActiveFormHeroId(formation, dd.heroId, 0);
                    break;
                }
                SetActiveFormHeroId(formation, dd.heroId, heroId);
                HeroInfo heroInfo = HeroMgr.Instance.GetHero(heroId);
                dd.heroId = heroId;
                dd.heroTypeId = heroInfo.TypeId;
                dd.level = heroInfo.Level;
                found = true;
                break;
            }
        }

        // After a removal, if no troop is main, the lowest occupied position 1..4 is promoted.
        bool main = true;
        foreach (var troop in formation.troops)
        {
            if (troop.isMain)
            {
                main = false;
                break;
            }
        }

        if (main)
        {
            bool found2 = false;
            for (int i = 0; i < 4; i++)
            {
                foreach (var dd in formation.troops)
                {
                    if (dd.position == i + 1)
                    {
                        dd.isMain = true;
                        found2 = true;
                        main = false;
                        break;
                    }
                }
                if (found2)
                    break;
            }
        }

        if (!found && heroId != 0)
        {
            HeroInfo heroInfo = HeroMgr.Instance.GetHero(heroId);
            Troop troop = new Troop();
            troop.position = position;
            troop.heroId = heroId;
            troop.heroTypeId = HeroMgr.Instance.GetHero(heroId).TypeId;
            // Only true when the formation had no troop to promote, so a hero added to an empty
            // formation becomes main.
            troop.isMain = main;
            troop.level = heroInfo.Level;
            formation.troops.Add(troop);
            SetActiveFormHeroId(formation, 0, troop.heroId);
        }
    }

    /// <summary>
    /// Returns the first troop at the position, or null if it is empty.
    /// </summary>
    public Troop GetTroopByPosition(Formation formation, int position)
    {
        foreach (var dd in formation.troops)
        {
            if (dd.position == position)
                return dd;
        }

        return null;
    }

    /// <summary>
    /// Does nothing for an empty position; otherwise exactly that troop ends up main.
    /// </summary>
    public void SetMainHeroByPosition(Formation formation, int position)
    {
        Troop troop = GetTroopByPosition(formation, position);
        if (troop == null) return;

        foreach (var dd in formation.troops)
        {
            dd.isMain = false;
        }
        troop.isMain = true;
    }
}
