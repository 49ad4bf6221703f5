namespace cfg
{
/// <summary>
/// Enemy targets are 0 to 2 and allied ones 4 to 6.
/// </summary>
public sealed class SkillTargetType
{
	public const int allEnemies = 0; //全体敌军
	public const int nearEnemies = 1; //近身5格以内
	public const int singleEnemy = 2; //指定敌军目标
	public const int self = 3; //自身
	public const int singleOur = 4; //友军单体
	public const int nearOur = 5; //友军5个范围内
	public const int allOur = 6; //全体友军
	public const int current = 7; //当前目标
}
}
