namespace task {
	/// <summary>
	/// Kinds of task, as held in TaskCfg.type.
	/// </summary>
	public enum type {
		SIGN = cfg.TaskType.Qiandao,
		UPGRADE = cfg.TaskType.Shengji,
		SUCCESS = cfg.TaskType.Chengjiu,
		NEWBIE = cfg.TaskType.Kaifu,
		RECHARGE = cfg.TaskType.Chongzhi,
		EVERYDAY = cfg.TaskType.Everyday,
		MAIN = cfg.TaskType.Main,
	}
}
