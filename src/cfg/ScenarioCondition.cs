/*
 * Integer codes for when a scenario dialog appears, numbered 0 to 3.
 */
namespace cfg
{
public sealed class ScenarioCondition
{
	public const int firstInChapter = 0; //章节中第一次弹出
	public const int beforeBattle = 1; //战斗前对话
	public const int afterBattle = 2; //战斗结束后对话
	public const int firstBattle = 3; //每次战斗第一次对话
}
}
