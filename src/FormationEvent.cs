/*
 * Static delegate fields that other code subscribes to and invokes to broadcast formation
 * upgrades, activation, setting and main-hero changes.
 */
using UnityEngine;

public class FormationEvent
{
    public delegate void Int2Delegate(int i, int j);

    public static Int2Delegate OnUpgradeForm;

    public static Utils.IntDelegate OnActivateForm;

    public static Int2Delegate OnSetForm;

    public static Utils.VoidDelegate OnFormationChanged;
    
    public static Utils.LongDelegate OnMainHeroChanged;
}
