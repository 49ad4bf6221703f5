namespace cfg
{
/// <summary>
/// Quality codes 0 to 3; renumbering changes what stored data means.
/// </summary>
public sealed class SkillQuality
{
	public const int QUALITY_0 = 0; //白
	public const int QUALITY_1 = 1; //绿
	public const int QUALITY_2 = 2; //蓝
	public const int QUALITY_3 = 3; //紫
}
}
