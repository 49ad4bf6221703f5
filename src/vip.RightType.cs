namespace vip {
	/// <summary>
	/// Indexes into VipCfg.rights; the numbers are those of cfg.VipPriorType.
	/// </summary>
	public enum RightType {
		BMaxMineNumProVip = cfg.VipPriorType.OwnMineNum,
	}
}
