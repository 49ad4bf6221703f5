namespace battlelogic.effect
{
	/// <summary>
	/// The army value an effect reads with getValue to size a change, by Army slot.
	/// </summary>
	public enum DamageType
	{
		Zhili = Army.ZHILI,
		HpMax = Army.HP_MAX,
		Speed = Army.SPEED,
	}
}
