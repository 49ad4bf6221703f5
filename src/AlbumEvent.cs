/*
 * Static callbacks AlbumMgr raises when hero or equipment album entries are added.
 */
using UnityEngine;

public class AlbumEvent
{
    public static Utils.VoidDelegate OnAlbumHeroChanged;
    public static Utils.VoidDelegate OnAlbumEquipChanged;
}
