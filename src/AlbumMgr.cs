/*
 * Records which hero and equipment type ids the player has collected and answers whether a type is
 * in the album. Server review replies and local gains add ids to two lazily created sets and raise
 * the AlbumEvent callbacks. Init must run first to attach the handlers. Request sends the review
 * queries once per session, and closing the session empties the sets.
 */
using UnityEngine;
using System.Collections.Generic;
using battlelogic;

public class AlbumMgr : Singleton<AlbumMgr>
{
    /// <summary>
    /// Null until the first reply or gain; the IsIn checks treat null as absent.
    /// </summary>
    HashSet<int> mSetHeroTypeIds;
    HashSet<int> mSetEquipTypeIds;
    /// <summary>
    /// Cleared only by OnCloseSession, so Request sends at most once per session.
    /// </summary>
    bool mRequested = false;

    public bool IsHeroChanged { get; protected set; }
    public bool IsEquipChanged { get; protected set; }

    public void Init()
    {
        hero.msg.SReviewHero.handler += OnSReviewHero;
        equipment.msg.SReviewEquip.handler += OnSReviewEquip;

		HeroEvent.addHero += OnAddHero;
        EquipmentEvent.OnAddEquip += OnAddEquip;
        OnlineEvent.OnCloseSession += OnCloseSession;
    }

    void OnCloseSession()
    {
        // The sets are emptied but kept, so later data merges into them.
        if (mSetHeroTypeIds != null)
        {
            mSetHeroTypeIds.Clear();
        }
        if (mSetEquipTypeIds != null)
        {
            mSetEquipTypeIds.Clear();
        }
        mRequested = false;
    }

    void OnSReviewHero(hero.msg.SReviewHero msg)
    {
        if (mSetHeroTypeIds == null)
        {
            mSetHeroTypeIds = new HashSet<int>(msg.heroes);
        }
        else
        {
            foreach (int typeid in msg.heroes)
            {
                mSetHeroTypeIds.Add(typeid);
            }
        }
        // Fires on any non-empty reply, even one whose ids were all present already; with no
        // listener, IsHeroChanged is left unchanged.
        if (msg.heroes.Count > 0 && AlbumEvent.OnAlbumHeroChanged != null)
        {
            IsHeroChanged = true;
            AlbumEvent.OnAlbumHeroChanged();
        }
    }

    void OnSReviewEquip(equipment.msg.SReviewEquip msg)
    {
        if (mSetEquipTypeIds == null)
        {
            mSetEquipTypeIds = new HashSet<int>(msg.equips);
        }
        else
        {
            foreach (int typeid in msg.equips)
            {
                mSetEquipTypeIds.Add(typeid);
            }
        }
        if (msg.equips.Count > 0 && AlbumEvent.OnAlbumEquipChanged != null)
        {
            IsEquipChanged = true;
            AlbumEvent.OnAlbumEquipChanged();
        }
    }

    public bool IsHeroInAlbum(int heroTypeId)
    {
        if (mSetHeroTypeIds == null)
            return false;
        return mSetHeroTypeIds.Contains(heroTypeId);
    }

    public bool IsEquipInAlbum(int equipTypeId)
    {
        if (mSetEquipTypeIds == null)
            return false;
        return mSetEquipTypeIds.Contains(equipTypeId);
    }

    /// <summary>
    /// Returns true only on the call that actually sends.
    /// </summary>
    public bool Request()
    {
        bool requested = false;
        if (!mRequested)
        {
            OnlineMgr.Ins.Send(new hero.msg.CReviewHero());
            OnlineMgr.Ins.Send(new equipment.msg.CReviewEquip());
            mRequested = true;
            requested = true;
        }
        return requested;
    }

	void OnAddHero(HeroInfo heroInfo)
	{
        if (mSetHeroTypeIds == null)
        {
            mSetHeroTypeIds = new HashSet<int>();
        }

        cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(heroInfo.TypeId);
        // Only canImprove heroes are recorded; a type already present changes nothing, and the
        // flag is set even without a listener.
        if (heroCfg.canImprove && !mSetHeroTypeIds.Contains(heroInfo.TypeId))
        {
            mSetHeroTypeIds.Add(heroInfo.TypeId);

            IsHeroChanged = true;
            if (AlbumEvent.OnAlbumHeroChanged != null)
            {
                AlbumEvent.OnAlbumHeroChanged();
            }
        }
	}

    void OnAddEquip(int equipId)
    {
        if (mSetEquipTypeIds == null)
        {
            mSetEquipTypeIds = new HashSet<int>();
        }

        Equip equip = EquipmentMgr.Instance.GetEquip(equipId);

        // Keyed on type id, so a second copy of a type raises no event.
        if (!mSetEquipTypeIds.Contains(equip.typeId))
        {
            mSetEquipTypeIds.Add(equip.typeId);

            if (AlbumEvent.OnAlbumEquipChanged != null)
            {
                AlbumEvent.OnAlbumEquipChanged();
            }
        }
    }
}
