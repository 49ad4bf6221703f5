namespace battlelogic.effect
{
	/// <summary>
	/// The value slot an effect changes with addFixed or addPercent. Each is the Army slot of the
	/// same meaning, so a HeroInfo (slots 0 wuli, 1 zhili, 2 bingli) reads the first ones alike.
	/// DamagePercent is the slot the Change*DamagePercent effects lower for one skill, the one
	/// ChangeBeDamagePercent and ChangeBingzhongDamagePercent lower too.
	/// </summary>
	public enum EffectBonus
	{
		Zhili = Army.ZHILI,
		HpMax = Army.HP_MAX,
		Speed = Army.SPEED,
		DamagePercent = Army.DAMAGE_REDUCE,
		RecoverHp = Army.RECOVER_HP,
		StatusProb = Army.STATUS_PROB,
		SkillCD = Army.SKILL_COOL_CD,
	}
}
