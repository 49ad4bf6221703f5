namespace battlelogic
{
	/// <summary>
	/// Army values sent to the view with each army, as getValue slots.
	/// </summary>
	public sealed class ArmyArgType
	{
		public const int HpMax = Army.HP_MAX;
		public const int Speed = Army.SPEED;
	}
}
