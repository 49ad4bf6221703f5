/*
 * Reads one dialog entry from Share.Octets: the hero type id, two flags, then the text, in that
 * order.
 */
namespace cfg
{
public class ScenarioDialog
{
	public int heroTypeId;
	public bool isMainHero;
	public bool onTheLeft;
	public string dialog;
	public ScenarioDialog(Share.Octets oc)
	{
		heroTypeId = oc.pop_int();
		isMainHero = oc.pop_boolean();
		onTheLeft = oc.pop_boolean();
		dialog = oc.pop_string();
	}
}
}
