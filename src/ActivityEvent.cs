/// <summary>
/// Static callbacks that ActivityMgr raises when supply availability or acceptance changes.
/// </summary>
public class ActivityEvent
{
	public static Utils.VoidDelegate OnSupplyAvailableChanged;
	public static Utils.VoidDelegate OnSupplyAccepted;
	public static Utils.VoidDelegate OnSupplyFinished;
}
