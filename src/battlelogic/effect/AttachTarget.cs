namespace battlelogic.effect
{
	/// <summary>
	/// What an effect can add its bonuses to: an Army in battle, or a HeroInfo when its stats are
	/// shown outside battle. type is a value slot as in Army (WULI, ZHILI, HP_MAX...).
	/// </summary>
	public interface AttachTarget
	{
		void addFixed(int type, int add);

		void addPercent(int type, int percent);
	}
}
