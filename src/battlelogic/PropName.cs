namespace battlelogic
{
	/// <summary>
	/// Army values read by name, by Army slot.
	/// </summary>
	public enum PropName
	{
		AttributeWuli = Army.WULI,
		AttributeZhili = Army.ZHILI,
		AttributeBingli = Army.HP_MAX,
		AttackDistance = Army.ATTACK_RADIUS,
	}
}
