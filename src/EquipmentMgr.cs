/*
 * Keeps the client-side cache of the player's equipment instances and which hero wears each one,
 * and defines the orderings used to list them. Init subscribes the server reply handlers and
 * indexes the static equipment config by category and by fragment item. The request methods only
 * send a message. The cached instances change when the matching reply reaches an On... handler,
 * which then raises EquipmentEvent callbacks. The instance list, the id dictionary, the pack set
 * and the hero-to-ids dictionary are updated together because the getters read from different
 * ones. Static helpers compute level-scaled stats and map quality values to sprite and color
 * constants, and the comparer classes at the end sort equipment, config ids and fragment ids.
 */
using cfg;
using equipment.msg;
using formation.msg;
using System.Collections.Generic;
using UnityEngine;
using static Utils;
using battlelogic;

public class EquipmentMgr : Singleton<EquipmentMgr>
{
    #region 字段

    /// <summary>
    /// 缓存玩家拥有的装备。
    /// </summary>
    private readonly List<Equip> mListEquip = new List<Equip>();
    /// <summary>
    /// 玩家装备背包中的装备。
    /// </summary>
    private readonly HashSet<Equip> mSetEquipInPack = new HashSet<Equip>();
    /// <summary>
    /// 缓存玩家装备，以Id和Equip的对应关系存储。
    /// </summary>
    private readonly Dictionary<int, Equip> mDicEquip = new Dictionary<int, Equip>();
    /// <summary>
    /// 缓存英雄穿戴的装备，以英雄Id和穿戴装备的Id存储。
    /// </summary>
    private readonly Dictionary<long, HashSet<int>> mDicHeroEquip = new Dictionary<long, HashSet<int>>();

    /// <summary>
    /// 缓存装备的类型（装备的Id）。
    /// </summary>
    private readonly List<int> mListEquipTypeIds = new List<int>();
    /// <summary>
    /// 缓存装备碎片的道具Id。
    /// </summary>
    private readonly HashSet<int> mSetEquipFragItemIds = new HashSet<int>();
    /// <summary>
    /// 以装备的Type和对应的装备Id存储。
    /// </summary>
    private readonly Dictionary<int, HashSet<int>> mDicType2Equips = new Dictionary<int, HashSet<int>>();

    #endregion

    #region 初始化和释放

    /// <summary>
    /// Subscribes every server reply handler and builds the config indexes. A second call would
    /// register each handler again and append every type id a second time.
    /// </summary>
    public void Init()
    {
        SEquipment.handler += OnSEquipment;
        SAddEquipment.handler += OnSAddEquipment;
        SUpgradeEquipment.handler += OnSUpgradeEquipment;
        SSynthesisEquipment.handler += OSSynthesisEquipment;
        SBreakEquipment.handler += OnSBreakEquipment;
        SPutOnEquipment.handler += OnSPutOnEquipment;
        HeroEvent.removeHero += OnRemoveHero;
        OnlineEvent.OnCloseSession += OnCloseSession;

        // Walks each equipment config entry once. A synthesisItemId of 0 or less means the entry
        // has no fragment item, so it is left out of the fragment set.
        foreach (EquipmentCfg equipCfg in EquipmentCfg.GetAll().Values)
        {
            if (equipCfg.synthesisItemId > 0)
            {
                mSetEquipFragItemIds.Add(equipCfg.synthesisItemId);
            }
            mListEquipTypeIds.Add(equipCfg.id);
            // Groups config ids by category. For example, configs 101 and 102 with type 2 end up
            // as {2: {101, 102}} in mDicType2Equips.
            HashSet<int> eqs = null;
            if (mDicType2Equips.ContainsKey(equipCfg.type))
            {
                eqs = mDicType2Equips[equipCfg.type];
            }
            else
            {
                eqs = new HashSet<int>();
                mDicType2Equips[equipCfg.type] = eqs;
            }
            eqs.Add(equipCfg.id);
        }

        // Sorted by EquipTypeCompare: higher quality first, then smaller type, then smaller config
        // id.
        mListEquipTypeIds.Sort(new EquipTypeCompare());
    }

    /// <summary>
    /// Only the per-session instance caches are cleared. The config-derived indexes built in Init
    /// do not depend on the session, so they stay.
    /// </summary>
    private void OnCloseSession()
    {
        mListEquip.Clear();
        mDicEquip.Clear();
        mDicHeroEquip.Clear();
        mSetEquipInPack.Clear();
    }

    #endregion

    #region 操作

    /// <summary>
    /// Returns a copy so callers cannot change the index. The indexer throws KeyNotFoundException
    /// for a category that no config entry uses.
    /// </summary>
    public HashSet<int> GetEquipIdsByType(int equipType)
    {
        return new HashSet<int>(mDicType2Equips[equipType]);
    }

    /// <summary>
    /// Only sends the request. Level and exp change later, in OnSUpgradeEquipment, when the server
    /// reply arrives.
    /// </summary>
    public void UpgradeEquipment(int id, int itemNum)
    {
        CUpgradeEquipment msg = new CUpgradeEquipment();

        msg.instanceId = id;
        msg.itemNum = itemNum;

        OnlineMgr.Ins.Send(msg, typeof(SUpgradeEquipment));
    }
    /// <summary>
    /// The dictionary is copied so later changes by the caller do not alter the outgoing message.
    /// The reply is handled by OSSynthesisEquipment.
    /// </summary>
    public void ComposeEquipment(Dictionary<int, int> dicEquipIds)
    {
        CSynthesisEquipment msg = new CSynthesisEquipment();

        msg.mapEquipmentIds = new Dictionary<int, int>(dicEquipIds);

        OnlineMgr.Ins.Send(msg, typeof(SSynthesisEquipment));
    }
    /// <summary>
    /// Copies the id set into the message. The cache drops these instances only in
    /// OnSBreakEquipment.
    /// </summary>
    public void DecomposeEquipment(HashSet<int> setEquipIds)
    {
        CBreakEquipment msg = new CBreakEquipment();

        msg.instanceIds = new HashSet<int>(setEquipIds);

        OnlineMgr.Ins.Send(msg, typeof(SBreakEquipment));
    }
    /// <summary>
    /// Sends the complete set the hero should wear after the change, not a difference. With null,
    /// instanceIds keeps whatever value the message starts with, and TakeOffAllEquipment uses this
    /// path. OnSPutOnEquipment treats an empty reply set as taking everything off.
    /// </summary>
    public void PutOnEquipment(long heroId, HashSet<int> setEquipIds)
    {
        CPutOnEquipment msg = new CPutOnEquipment();

        msg.heroId = heroId;
        if (setEquipIds != null)
        {
            msg.instanceIds = new HashSet<int>(setEquipIds);
        }

        OnlineMgr.Ins.Send(msg, typeof(SPutOnEquipment));
    }
    /// <summary>
    /// Builds the hero's new full set by keeping every worn item of a different category and adding
    /// equipId, so the new item replaces whatever sits in its slot. For example, a hero wearing 11
    /// (type 0) and 12 (type 1) who equips 15 (type 1) sends {11, 15}. A heroId of 0 or less sends
    /// nothing, and equipId must already be cached.
    /// </summary>
    public void PutOnEquipment(long heroId, int equipId)
    {
        if (heroId <= 0)
        {
            return;
        }

        Equip e = mDicEquip[equipId];
        EquipmentCfg eCfg = EquipmentCfg.Get(e.typeId);
        HashSet<int> setEquips = null;
        if (!mDicHeroEquip.ContainsKey(heroId))
        {
            setEquips = new HashSet<int>();
        }
        else
        {
            setEquips = new HashSet<int>();
            foreach (int eId in mDicHeroEquip[heroId])
            {
                Equip eh = mDicEquip[eId];
                EquipmentCfg ehCfg = EquipmentCfg.Get(eh.typeId);
                // Items of the same category as the new one are skipped here, which is what takes
                // them off.
                if (eCfg.type == ehCfg.type)
                {
                }
                else
                {
                    setEquips.Add(eId);
                }
            }
        }
        setEquips.Add(equipId);

        PutOnEquipment(heroId, setEquips);
    }
    /// <summary>
    /// Sends the hero's current set minus equipId. Nothing is sent when the hero wears nothing or
    /// is not wearing that item.
    /// </summary>
    public void TakeOffEquipment(long heroId, int equipId)
    {
        if (!mDicHeroEquip.ContainsKey(heroId))
        {
            return;
        }

        if (!mDicHeroEquip[heroId].Contains(equipId))
        {
            return;
        }

        // Works on a copy so the cached set stays unchanged until the server confirms.
        HashSet<int> setEquips = new HashSet<int>(mDicHeroEquip[heroId]);
        setEquips.Remove(equipId);

        PutOnEquipment(heroId, setEquips);
    }
    /// <summary>
    /// Nothing is sent for a hero with no cached equipment. Otherwise it uses the null path of
    /// PutOnEquipment.
    /// </summary>
    public void TakeOffAllEquipment(long heroId)
    {
        if (!mDicHeroEquip.ContainsKey(heroId))
        {
            return;
        }

        PutOnEquipment(heroId, null);
    }

    /// <summary>
    /// 返回道具是否是装备碎片。
    /// </summary>
    public bool IsItemEquipFrag(int itemId)
    {
        return mSetEquipFragItemIds.Contains(itemId);
    }

    #endregion

    #region 通知

    /// <summary>
    /// Handles the full equipment list. Each entry becomes an Equip registered in the list and the
    /// id dictionary, and then either in the pack set (heroId 0 or less) or in its hero's id set.
    /// Entries are appended without clearing first, since OnCloseSession empties the caches between
    /// sessions, and no events are raised.
    /// </summary>
    private void OnSEquipment(SEquipment msg)
    {
        foreach (equipment.msg.Equipment e in msg.equipments)
        {
            Equip equip = new Equip();
            equip.id = e.instanceId;
            equip.typeId = e.equipmentId;
            equip.level = e.level;
            equip.exp = e.exp;
            equip.heroId = e.heroId;

            mListEquip.Add(equip);
            if (equip.heroId <= 0)
            {
                mSetEquipInPack.Add(equip);
            }


            mDicEquip[equip.id] = equip;

            if (equip.heroId > 0)
            {
                if (!mDicHeroEquip.ContainsKey(equip.heroId))
                {
                    mDicHeroEquip[equip.heroId] = new HashSet<int>();
                }
                mDicHeroEquip[equip.heroId].Add(equip.id);
            }
        }
    }

    /// <summary>
    /// Registers one new instance the same way OnSEquipment does, then raises OnEquipChanged and
    /// OnAddEquip with the new instance id.
    /// </summary>
    private void OnSAddEquipment(equipment.msg.SAddEquipment msg)
    {
        Equip equip = new Equip();
        equip.id = msg.equipment.instanceId;
        equip.typeId = msg.equipment.equipmentId;
        equip.level = msg.equipment.level;
        equip.exp = msg.equipment.exp;
        equip.heroId = msg.equipment.heroId;

        mListEquip.Add(equip);
        if (equip.heroId <= 0)
        {
            mSetEquipInPack.Add(equip);
        }

        mDicEquip[equip.id] = equip;

        if (equip.heroId > 0)
        {
            if (!mDicHeroEquip.ContainsKey(equip.heroId))
            {
                mDicHeroEquip[equip.heroId] = new HashSet<int>();
            }
            mDicHeroEquip[equip.heroId].Add(equip.id);
        }

        if (EquipmentEvent.OnEquipChanged != null)
        {
            EquipmentEvent.OnEquipChanged();
        }

        if (EquipmentEvent.OnAddEquip != null)
        {
            EquipmentEvent.OnAddEquip(equip.id);
        }
    }

    /// <summary>
    /// Ignores ids that are not cached. Level and exp are overwritten with the server values. For a
    /// worn item, the wearing hero is refreshed, which needs HeroMgr to still know that hero.
    /// </summary>
    private void OnSUpgradeEquipment(SUpgradeEquipment msg)
    {
        if (!mDicEquip.ContainsKey(msg.instanceId))
        {
            return;
        }

        Equip equip = mDicEquip[msg.instanceId];
        equip.level = msg.level;
        equip.exp = msg.exp;

        if (equip.heroId > 0)
        {
            HeroInfo hero = HeroMgr.Instance.GetHero(equip.heroId);
            hero.UpdateAllExtraEffects(null, null);
        }

        if (EquipmentEvent.OnEquipUpgrade != null)
        {
            EquipmentEvent.OnEquipUpgrade(equip.id);
        }
    }

    /// <summary>
    /// Changes no cached equipment. It raises OnEquipCompose once for each key of the reply's map.
    /// </summary>
    private void OSSynthesisEquipment(SSynthesisEquipment msg)
    {
        foreach (int equipId in msg.mapEquipmentIds.Keys)
        {
            if (EquipmentEvent.OnEquipCompose != null)
            {
                EquipmentEvent.OnEquipCompose(equipId);
            }
        }
    }

    /// <summary>
    /// For every broken id, adds its decompose yield at its current level, then removes it from the
    /// pack set, its hero's set, the id dictionary and the list. One OnEquipDecompose with the
    /// total follows, then OnEquipChanged. For example, two items yielding 5 each report 10. Ids
    /// that are not cached add nothing.
    /// </summary>
    private void OnSBreakEquipment(SBreakEquipment msg)
    {
        int amount = 0;
        foreach (int id in msg.instanceIds)
        {
            if (mDicEquip.ContainsKey(id))
            {
                Equip equip = mDicEquip[id];
                amount += GetDecomposeItemAmount(equip.typeId, equip.level);

                mSetEquipInPack.Remove(equip);

                // Pack items have heroId 0, which never becomes a key of mDicHeroEquip, so only
                // worn items enter here. A hero's entry is dropped once its last item goes.
                if (mDicHeroEquip.ContainsKey(equip.heroId))
                {
                    mDicHeroEquip[equip.heroId].Remove(id);
                    if (mDicHeroEquip[equip.heroId].Count == 0)
                    {
                        mDicHeroEquip.Remove(equip.heroId);
                    }

                }
            }
            mDicEquip.Remove(id);

            // Linear search by instance id. The break leaves the foreach right after Remove,
            // because continuing to enumerate a List that was just changed would throw
            // InvalidOperationException.
            foreach (Equip e in mListEquip)
            {
                if (id == e.id)
                {
                    mListEquip.Remove(e);
                    break;
                }
            }
        }

        if (EquipmentEvent.OnEquipDecompose != null)
        {
            EquipmentEvent.OnEquipDecompose(amount);
        }

        if (EquipmentEvent.OnEquipChanged != null)
        {
            EquipmentEvent.OnEquipChanged();
        }
    }

    /// <summary>
    /// Looks up the upgrade row for the level and indexes its breakItem by the config's quality.
    /// For example, level 3 with quality 2 returns breakItem[2] of the level-3 row.
    /// </summary>
    public int GetDecomposeItemAmount(int equipTypeId, int level)
    {
        EquipmentCfg eCfg = EquipmentCfg.Get(equipTypeId);
        EquipmentUpgradeCfg euCfg = EquipmentUpgradeCfg.Get(level);
        return euCfg.breakItem[eCfg.quality];
    }

    /// <summary>
    /// The reply carries the hero's complete new set. heroIds collects every hero whose equipment
    /// changes, so each one gets the events once at the end. There are three cases: an empty set
    /// takes everything off, a hero with no cached items simply receives the listed items, and
    /// otherwise the old and new sets are compared.
    /// </summary>
    private void OnSPutOnEquipment(SPutOnEquipment msg)
    {
        HashSet<long> heroIds = new HashSet<long>();
        heroIds.Add(msg.heroId);

        // Empty reply set: every item currently on the hero returns to the pack with heroId 0.
        if (msg.instanceIds.Count == 0)
        {
            if (mDicHeroEquip.ContainsKey(msg.heroId))
            {
                // Iterates a copy because the loop removes ids from the cached set.
                HashSet<int> setEqs = new HashSet<int>(mDicHeroEquip[msg.heroId]);
                foreach (int eqId in setEqs)
                {
                    Equip e = mDicEquip[eqId];
                    mDicHeroEquip[e.heroId].Remove(e.id);
                    heroIds.Add(e.heroId);
                    e.heroId = 0;
                    mSetEquipInPack.Add(e);

                    if (EquipmentEvent.OnEquipInPackAdded != null)
                    {
                        EquipmentEvent.OnEquipInPackAdded(eqId);
                    }
                }
            }
            // The hero's entry is removed after its items are released. Remove does nothing if the
            // hero had no entry.
            mDicHeroEquip.Remove(msg.heroId);
        }
        else if (!mDicHeroEquip.ContainsKey(msg.heroId))
        {
            // The hero had nothing cached. Each listed item is taken from its previous wearer,
            // whose set is dropped when it empties, or from the pack, and is then assigned to this
            // hero.
            foreach (int eqId in msg.instanceIds)
            {
                Equip eq = mDicEquip[eqId];
                if (eq.heroId > 0)
                {
                    mDicHeroEquip[eq.heroId].Remove(eq.id);
                    heroIds.Add(eq.heroId);
                    if (mDicHeroEquip[eq.heroId].Count == 0)
                    {
                        mDicHeroEquip.Remove(eq.heroId);
                    }
                }

                eq.heroId = msg.heroId;
                if (!mDicHeroEquip.ContainsKey(msg.heroId))
                {
                    mDicHeroEquip[msg.heroId] = new HashSet<int>();
                }
                mDicHeroEquip[msg.heroId].Add(eq.id);
                heroIds.Add(eq.heroId);

                // HashSet.Remove does nothing when the item came from another hero and so was not
                // in the pack, but OnEquipInPackRemoved is still raised for it.
                mSetEquipInPack.Remove(eq);

                if (EquipmentEvent.OnEquipInPackRemoved != null)
                {
                    EquipmentEvent.OnEquipInPackRemoved(eqId);
                }
            }
        }
        else
        {
            // setSelEqs starts as the hero's current items. Each listed id found in it is removed,
            // so what remains afterwards is the items the hero had but the reply no longer lists.
            // For example, wearing {11, 12} with reply {12, 15}: 12 stays, 15 moves in and leaves
            // the pack, and the leftover {11} goes back to the pack.
            HashSet<int> setSelEqs = new HashSet<int>(mDicHeroEquip[msg.heroId]);

            //装备ID在SPutOnEquipment中的装备要么已经在英雄身上，由英雄身上转移，要么从装备背包转移到英雄身上，服务器不会返回英雄身上的装备到装备背包。
            foreach (int eqId in msg.instanceIds)
            {
                Equip eq = mDicEquip[eqId];

                // An item already on this hero needs no move. Only items coming from another hero
                // or from the pack are reassigned.
                if (eq.heroId != msg.heroId)
                {
                    if (eq.heroId > 0)
                    {
                        mDicHeroEquip[eq.heroId].Remove(eq.id);
                        heroIds.Add(eq.heroId);
                        if (mDicHeroEquip[eq.heroId].Count == 0)
                        {
                            mDicHeroEquip.Remove(eq.heroId);
                        }
                    }

                    eq.heroId = msg.heroId;
                    if (!mDicHeroEquip.ContainsKey(msg.heroId))
                    {
                        mDicHeroEquip[msg.heroId] = new HashSet<int>();
                    }
                    mDicHeroEquip[msg.heroId].Add(eqId);
                    heroIds.Add(eq.heroId);
                }


                // Items that were not on this hero before leave the pack set. Items it already
                // wore are struck from setSelEqs so they are not sent back to the pack below.
                if (!setSelEqs.Contains(eqId))
                {
                    mSetEquipInPack.Remove(eq);

                    if (EquipmentEvent.OnEquipInPackRemoved != null)
                    {
                        EquipmentEvent.OnEquipInPackRemoved(eqId);
                    }
                }
                else
                {
                    setSelEqs.Remove(eqId);
                }
            }

            //从英雄身上装备给卸下来，重新放到装备背包。
            foreach (int eqId in setSelEqs)
            {
                // Each leftover item was on this hero. It is detached from the hero's set, which
                // is dropped once empty, and returns to the pack with heroId 0.
                Equip eq = mDicEquip[eqId];
                if (eq.heroId > 0)
                {
                    mDicHeroEquip[eq.heroId].Remove(eq.id);
                    heroIds.Add(eq.heroId);
                    if (mDicHeroEquip[eq.heroId].Count == 0)
                    {
                        mDicHeroEquip.Remove(eq.heroId);
                    }
                }

                eq.heroId = 0;
                mSetEquipInPack.Add(eq);

                if (EquipmentEvent.OnEquipInPackAdded != null)
                {
                    EquipmentEvent.OnEquipInPackAdded(eqId);
                }
            }
        }

        // Events fire once per affected hero, including the requested hero even when its items did
        // not change.
        foreach (long heroId in heroIds)
        {
            if (EquipmentEvent.OnHeroEquipPropChanged != null)
            {
                EquipmentEvent.OnHeroEquipPropChanged(heroId);
            }
            if (EquipmentEvent.OnHeroEquipChanged != null)
            {
                EquipmentEvent.OnHeroEquipChanged(heroId);
            }
        }
    }

    //移除英雄时把英雄穿戴的装备卸下。
    private void OnRemoveHero(long heroId)
    {
        if (!mDicHeroEquip.ContainsKey(heroId))
        {
            return;
        }

        // Every item on the removed hero gets heroId 0 and joins the pack set, with
        // OnEquipInPackAdded for each. The two hero events then fire once for that hero.
        foreach (int eRemovedId in mDicHeroEquip[heroId])
        {

            Equip eRemoved = mDicEquip[eRemovedId];

            eRemoved.heroId = 0;
            mSetEquipInPack.Add(eRemoved);

            if (EquipmentEvent.OnEquipInPackAdded != null)
            {
                EquipmentEvent.OnEquipInPackAdded(eRemoved.id);
            }
        }

        if (EquipmentEvent.OnHeroEquipPropChanged != null)
        {
            EquipmentEvent.OnHeroEquipPropChanged(heroId);
        }
        if (EquipmentEvent.OnHeroEquipChanged != null)
        {
            EquipmentEvent.OnHeroEquipChanged(heroId);
        }
    }

    #endregion

    #region 获取

    public List<Equip> ListEquip
    {
        // Returns the live cached list, not a copy, so Sort and the reply handlers change what
        // callers see.
        get { return mListEquip; }
    }

    public List<Equip> ListEquipInPack
    {
        get
        {
            // Builds and sorts a new list on every access, ordered by quality descending, level
            // descending, config id and then instance id. HasAvailableEquip pays for this sort on
            // each call.
            List<Equip> l = new List<Equip>(mSetEquipInPack);
            l.Sort(new EquipCompare(EquipCompare.SortMethod.OnlyEquip));
            return l;
        }
    }

    /// <summary>
    /// Scans all owned instances, worn or in the pack, and sorts the matches the same way as
    /// ListEquipInPack.
    /// </summary>
    public List<Equip> GetEquipByType(int equipType)
    {
        List<Equip> equipe = new List<Equip>();
        foreach (Equip e in mListEquip)
        {
            EquipmentCfg eCfg = EquipmentCfg.Get(e.typeId);
            if (eCfg.type == equipType)
            {
                equipe.Add(e);
            }
        }
        equipe.Sort(new EquipCompare(EquipCompare.SortMethod.OnlyEquip));
        return equipe;
    }

    public List<int> ListEquipType
    {
        get
        {
            // The live list built and sorted once in Init.
            return mListEquipTypeIds;
        }
    }

    public Equip GetEquip(int id)
    {
        // Throws KeyNotFoundException for an id that is not cached. The comparers and hero helpers
        // rely on this lookup.
        return mDicEquip[id];
    }

    /// <summary>
    /// Returns the live cached set when the hero has equipment and a fresh empty set otherwise.
    /// Changing the returned set therefore changes the cache only in the first case.
    /// </summary>
    public HashSet<int> GetHeroEquipIds(long heroId)
    {
        if (!mDicHeroEquip.ContainsKey(heroId))
        {
            return new HashSet<int>();
        }
        return mDicHeroEquip[heroId];
    }

    public void Sort(EquipCompare.SortMethod sortMethod)
    {
        // Reorders the shared list in place, so every holder of ListEquip sees the new order.
        mListEquip.Sort(new EquipCompare(sortMethod));
    }

    #endregion

    #region 计算

    /// <summary>
    /// Clamps the level to maxLevel, then adds extraBingli for each level above initLevel. For
    /// example, baseBingli 100, initLevel 1, extraBingli 10 and level 5 give 100 + 4 × 10 = 140. A
    /// level of 9 with maxLevel 6 is computed as 6.
    /// </summary>
    public static int GetBingli(int typeId, int level)
    {
        EquipmentCfg eCfg = EquipmentCfg.Get(typeId);
        if (level > eCfg.maxLevel)
        {
            level = eCfg.maxLevel;
        }
        return eCfg.baseBingli + (level - eCfg.initLevel) * eCfg.extraBingli;
    }
    /// <summary>
    /// Same formula as GetBingli, using the Wuli base and per-level fields.
    /// </summary>
    public static int GetWuli(int typeId, int level)
    {
        EquipmentCfg eCfg = EquipmentCfg.Get(typeId);
        if (level > eCfg.maxLevel)
        {
            level = eCfg.maxLevel;
        }
        return eCfg.baseWuli + (level - eCfg.initLevel) * eCfg.extraWuli;
    }
    /// <summary>
    /// Same formula as GetBingli, using the Zhili base and per-level fields.
    /// </summary>
    public static int GetZhili(int typeId, int level)
    {
        EquipmentCfg eCfg = EquipmentCfg.Get(typeId);
        if (level > eCfg.maxLevel)
        {
            level = eCfg.maxLevel;
        }
        return eCfg.baseZhili + (level - eCfg.initLevel) * eCfg.extraZhili;
    }

    #endregion

    #region 其他


    /// <summary>
    /// 获取装备框的图片名称
    /// </summary>
    /// <param name="equipmentQuality"></param>
    /// <returns></returns>
    public static string GetEquipFrameAtlasSprite(int equipmentQuality)
    {
        // Qualities 0 to 4 map to frame sprite names. Any other value returns string.Empty.
        switch (equipmentQuality)
        {
            case 0:
                return Consts.SPRITE_GENERAL_FRAME_WHITE;
            case 1:
                return Consts.SPRITE_GENERAL_FRAME_GREEN;
            case 2:
                return Consts.SPRITE_GENERAL_FRAME_BLUE;
            case 3:
                return Consts.SPRITE_GENERAL_FRAME_PURPLE;
            case 4:
                return Consts.SPRITE_GENERAL_FRAME_ORANGE;
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// 获取装备标签的图片名称
    /// </summary>
    /// <param name="equipmentQuality"></param>
    /// <returns></returns>
    public static string GetEquipLabelAtlasSprite(int equipmentQuality)
    {
        // Same 0 to 4 mapping as the frame helper, but to rank label sprites. Other values give
        // string.Empty.
        switch (equipmentQuality)
        {
            case 0:
                return Consts.EQUIP_RANK_WHITE;
            case 1:
                return Consts.EQUIP_RANK_GREEN;
            case 2:
                return Consts.EQUIP_RANK_BLUE;
            case 3:
                return Consts.EQUIP_RANK_PURPLE;
            case 4:
                return Consts.EQUIP_RANK_ORANGE;
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// 获取装备颜色的字符串
    /// </summary>
    /// <param name="quality"></param>
    /// <returns></returns>
    public static string GetEquipQualityColorString(int quality)
    {
        // Same 0 to 4 mapping, returning color strings. Other values give string.Empty.
        switch (quality)
        {
            case 0:
                return Consts.EQUIP_COLOR_WHITE;
            case 1:
                return Consts.EQUIP_COLOR_GREEN;
            case 2:
                return Consts.EQUIP_COLOR_BLUE;
            case 3:
                return Consts.EQUIP_COLOR_PURPLE;
            case 4:
                return Consts.EQUIP_COLOR_ORANGE;
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Counts every owned instance of the config id, worn or in the pack.
    /// </summary>
    public int GetEquipNumByTypeId(int equipTypeId)
    {
        int num = 0;
        foreach (Equip e in mListEquip)
        {
            if (e.typeId == equipTypeId)
            {
                ++num;
            }
        }

        return num;
    }

    /// <summary>
    /// 返回玩家是否拥有装备
    /// </summary>
    /// <returns></returns>
    public bool HasEquip()
    {
        // Counts worn items as well as pack items.
        return mListEquip.Count > 0;
    }

    /// <summary>
    /// 返回玩家是否有装备碎片
    /// </summary>
    /// <returns></returns>
    public bool HasEquipFrag()
    {
        // Checks each config that has a fragment item and returns true at the first whose item
        // count in ItemMgr is positive. The count is looked up through the item config's itemId.
        foreach (int typeId in ListEquipType)
        {
            EquipmentCfg eCfg = EquipmentCfg.Get(typeId);
            if (eCfg.synthesisItemId <= 0)
            {
                continue;
            }
            ItemsCfg iCfg = ItemsCfg.Get(eCfg.synthesisItemId);
            int n = ItemMgr.Instance.GetItemNum(iCfg.itemId);
            if (n > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 返回玩家的装备数量是否超过限制数量
    /// </summary>
    /// <returns></returns>
    public bool IsEquipNumExceedLimit()
    {
        // Counts every cached instance, worn or not, against the role's limit. Reaching the limit
        // exactly already counts as exceeded.
        return mDicEquip.Count >= RoleMgr.Instance.EquipMax;
    }

    /// <summary>
    /// 返回玩家装备仓库中是否有某类型的装备
    /// </summary>
    public bool HasAvailableEquip(int equipmentType)
    {
        // Only unequipped items are considered, and it returns at the first one of the wanted
        // category.
        foreach (Equip _equip in ListEquipInPack)
        {
            EquipmentCfg _equipCfg = EquipmentCfg.Get(_equip.typeId);
            if (_equipCfg.type == equipmentType)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 返回玩家某英雄是否可以有新的装备
    /// </summary>
    public bool HasAvailableEquipForHero(long heroId)
    {
        // Uses the four categories 0 to 3. If the hero wears as many items as there are
        // categories, it returns false without checking the pack. Otherwise the worn categories
        // are struck out and the pack is searched for any remaining one. For example, a hero
        // wearing types 0 and 2 checks the pack for types 1 and 3.
        HashSet<int> setEquips = GetHeroEquipIds(heroId);
        HashSet<int> setEquipTypes = new HashSet<int>();
        setEquipTypes.Add(2);
        setEquipTypes.Add(1);
        setEquipTypes.Add(3);
        setEquipTypes.Add(0);

        if (setEquips.Count == setEquipTypes.Count)
        {
            return false;
        }
        else
        {
            foreach (int eqId in setEquips)
            {
                Equip eq = GetEquip(eqId);
                EquipmentCfg eCfg = EquipmentCfg.Get(eq.typeId);
                setEquipTypes.Remove(eCfg.type);
            }
            foreach (int moreType in setEquipTypes)
            {
                if (HasAvailableEquip(moreType))
                {
                    return true;
                }
            }
            return false;
        }
    }
    #endregion
}

//缓存玩家装备
public sealed class Equip
{
    /// <summary>
    /// Id
    /// </summary>
    public int id;
    /// <summary>
    /// 装备类型id（装备Id）
    /// </summary>
    public int typeId;
    /// <summary>
    /// 当前等级
    /// </summary>
    public int level;
    /// <summary>
    /// 当前强化经验
    /// </summary>
    public int exp;
    /// <summary>
    /// 装备在英雄身上时的英雄Id，否则为0。
    /// </summary>
    public long heroId;
}

//比较装备的优先级
public sealed class EquipCompare : IComparer<Equip>
{
    public enum SortMethod
    {
        OnlyEquip,//仅比较装备属性
        WithHero,//先比较装备在不在英雄身上，再比较装备属性。
    }

    /// <summary>
    /// Chosen at construction and fixed for the comparer's lifetime.
    /// </summary>
    private SortMethod mSortMethod;

    public EquipCompare(SortMethod sortMethod)
    {
        mSortMethod = sortMethod;
    }

    #region IComparer<Equip> 成员

    /// <summary>
    /// A negative result puts x first. In WithHero mode, worn items come before unworn ones. Among
    /// worn items, heroes in the formation come first, ordered by their troop position, and heroes
    /// outside it are ordered by hero id. Ties, and all comparisons in OnlyEquip mode, fall through
    /// to quality descending, level descending, config id and instance id.
    /// </summary>
    public int Compare(Equip x, Equip y)
    {
        if (mSortMethod == SortMethod.WithHero)
        {
            if (x.heroId > 0 && y.heroId <= 0)
            {
                return -1;
            }

            if (x.heroId <= 0 && y.heroId > 0)
            {
                return 1;
            }

            if (x.heroId > 0 && y.heroId > 0)
            {
                bool xInFo = FormationMgr.Instance.IsHeroInFormation(x.heroId);
                bool yInFo = FormationMgr.Instance.IsHeroInFormation(y.heroId);

                if (xInFo && !yInFo)
                {
                    return -1;
                }

                if (!xInFo && yInFo)
                {
                    return 1;
                }

                if (xInFo && yInFo)
                {
                    // Each index comes from the last troop whose heroId matches. A hero not found
                    // keeps index 0. Equal indexes, as with two items on the same hero, fall
                    // through to the equipment fields.
                    int xIdx = 0, yIdx = 0, i = 0;

                    foreach (Troop t in FormationMgr.Instance.GetFormation().troops)
                    {
                        if (t.heroId == x.heroId)
                        {
                            xIdx = i;
                        }
                        if (t.heroId == y.heroId)
                        {
                            yIdx = i;
                        }
                        ++i;
                    }
                    if (xIdx != yIdx)
                    {
                        return xIdx - yIdx;
                    }
                }
                else
                {
                    return (int)(x.heroId - y.heroId);
                }
            }
        }

        // 按装备品质排序
        EquipmentCfg xCfg = EquipmentCfg.Get(x.typeId);
        EquipmentCfg yCfg = EquipmentCfg.Get(y.typeId);
        // Higher quality sorts first. For example, x quality 4 and y quality 2 give 2 − 4 = −2, so
        // x comes first.
        if (xCfg.quality != yCfg.quality)
        {
            return yCfg.quality - xCfg.quality;
        }

        // 品质一样，按装备的等级降序排列
        if (x.level != y.level)
        {
            // Higher level sorts first within the same quality.
            return y.level - x.level;
        }

        // 等级，品质都一样则按id排序
        if (xCfg.id != yCfg.id)
        {
            return xCfg.id - yCfg.id;
        }

        // The instance id is the last tie-break, so two distinct cached instances never compare
        // equal.
        return x.id - y.id;
    }

    #endregion
}

//比较装备Id的优先级
public sealed class EquipIdCompare : IComparer<int>
{
    public enum SortMethod
    {
        OnlyEquip,//仅比较装备属性
        WithHero,//先比较装备在不在英雄身上，再比较装备属性。
    }

    private SortMethod mSortMethod;

    public EquipIdCompare(SortMethod sortMethod)
    {
        mSortMethod = sortMethod;
    }

    #region IComparer<int> 成员

    /// <summary>
    /// Applies the same ordering as EquipCompare to instance ids, resolving each through
    /// EquipmentMgr.Instance.GetEquip. Every id being sorted must therefore be cached.
    /// </summary>
    public int Compare(int id_x, int id_y)
    {
        Equip x = EquipmentMgr.Instance.GetEquip(id_x);
        Equip y = EquipmentMgr.Instance.GetEquip(id_y);


        if (mSortMethod == SortMethod.WithHero)
        {
            if (x.heroId > 0 && y.heroId <= 0)
            {
                return -1;
            }

            if (x.heroId <= 0 && y.heroId > 0)
            {
                return 1;
            }

            if (x.heroId > 0 && y.heroId > 0)
            {
                bool xInFo = FormationMgr.Instance.IsHeroInFormation(x.heroId);
                bool yInFo = FormationMgr.Instance.IsHeroInFormation(y.heroId);

                if (xInFo && !yInFo)
                {
                    return -1;
                }

                if (!xInFo && yInFo)
                {
                    return 1;
                }

                if (xInFo && yInFo)
                {
                    int xIdx = 0, yIdx = 0, i = 0;

                    foreach (Troop t in FormationMgr.Instance.GetFormation().troops)
                    {
                        if (t.heroId == x.heroId)
                        {
                            xIdx = i;
                        }
                        if (t.heroId == y.heroId)
                        {
                            yIdx = i;
                        }
                        ++i;
                    }
                    if (xIdx != yIdx)
                    {
                        return xIdx - yIdx;
                    }
                }
                else
                {
                    return (int)(x.heroId - y.heroId);
                }
            }
        }

        // 按装备品质排序
        EquipmentCfg xCfg = EquipmentCfg.Get(x.typeId);
        EquipmentCfg yCfg = EquipmentCfg.Get(y.typeId);
        if (xCfg.quality != yCfg.quality)
        {
            return yCfg.quality - xCfg.quality;
        }

        // 品质一样，按装备的等级降序排列
        if (x.level != y.level)
        {
            return y.level - x.level;
        }

        // 等级，品质都一样则按id排序
        if (xCfg.id != yCfg.id)
        {
            return xCfg.id - yCfg.id;
        }

        return x.id - y.id;
    }

    #endregion
}


//比较装备类型的优先级
public sealed class EquipTypeCompare : IComparer<int>
{
    public EquipTypeCompare()
    {
    }

    #region IComparer<int> 成员

    /// <summary>
    /// Compares config ids: higher quality first, then smaller type, then smaller config id. Init
    /// uses it to order ListEquipType.
    /// </summary>
    public int Compare(int x, int y)
    {
        EquipmentCfg xCfg = EquipmentCfg.Get(x);
        EquipmentCfg yCfg = EquipmentCfg.Get(y);

        // 按装备品质排序
        if (xCfg.quality != yCfg.quality)
        {
            return yCfg.quality - xCfg.quality;
        }

        // 品质一样，按类型大小
        if (xCfg.type != yCfg.type)
        {
            return xCfg.type - yCfg.type;
        }

        return x - y;
    }

    #endregion
}

//比较可进行合成装备类型的优先级
public sealed class EquipTypeComposeCompare : IComparer<int>
{
    public EquipTypeComposeCompare()
    {
    }

    #region IComparer<int> 成员

    /// <summary>
    /// Config ids whose fragment count in ItemMgr reaches synthesisItemNum come first. For example,
    /// 12 of 10 needed is ahead of 3 of 10. After that the order is quality descending, type
    /// ascending, then config id.
    /// </summary>
    public int Compare(int x, int y)
    {
        EquipmentCfg xCfg = EquipmentCfg.Get(x);
        EquipmentCfg yCfg = EquipmentCfg.Get(y);

        int xFragNum = ItemMgr.Instance.GetItemNum(xCfg.synthesisItemId);
        int yFragNum = ItemMgr.Instance.GetItemNum(yCfg.synthesisItemId);


        bool xComposeAvailable = xFragNum >= xCfg.synthesisItemNum;
        bool yComposeAvailable = yFragNum >= yCfg.synthesisItemNum;

        if (xComposeAvailable && !yComposeAvailable)
        {
            return -1;
        }

        if (!xComposeAvailable && yComposeAvailable)
        {
            return 1;
        }

        // 按装备品质排序
        if (xCfg.quality != yCfg.quality)
        {
            return yCfg.quality - xCfg.quality;
        }

        // 品质一样，按类型大小
        if (xCfg.type != yCfg.type)
        {
            return xCfg.type - yCfg.type;
        }

        return x - y;
    }

    #endregion
}

//比较可进行合成装备类型的优先级
public sealed class EquipFragComposeCompare : IComparer<int>
{
    public EquipFragComposeCompare()
    {
    }

    #region IComparer<int> 成员

    /// <summary>
    /// Takes fragment item ids, maps each to its equipment config id through ItemMgr, then applies
    /// the same ordering as EquipTypeComposeCompare. The final tie-break uses the mapped config
    /// ids.
    /// </summary>
    public int Compare(int fragIdx, int fragIdy)
    {
        int x = ItemMgr.Instance.GetEquipTypeIdFromEquipFragId(fragIdx);
        int y = ItemMgr.Instance.GetEquipTypeIdFromEquipFragId(fragIdy);

        EquipmentCfg xCfg = EquipmentCfg.Get(x);
        EquipmentCfg yCfg = EquipmentCfg.Get(y);

        int xFragNum = ItemMgr.Instance.GetItemNum(xCfg.synthesisItemId);
        int yFragNum = ItemMgr.Instance.GetItemNum(yCfg.synthesisItemId);

        bool xComposeAvailable = xFragNum >= xCfg.synthesisItemNum;
        bool yComposeAvailable = yFragNum >= yCfg.synthesisItemNum;

        if (xComposeAvailable && !yComposeAvailable)
        {
            return -1;
        }

        if (!xComposeAvailable && yComposeAvailable)
        {
            return 1;
        }

        // 按装备品质排序
        if (xCfg.quality != yCfg.quality)
        {
            return yCfg.quality - xCfg.quality;
        }

        // 品质一样，按类型大小
        if (xCfg.type != yCfg.type)
        {
            return xCfg.type - yCfg.type;
        }

        return x - y;
    }

    #endregion
}
