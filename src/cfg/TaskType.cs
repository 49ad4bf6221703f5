namespace cfg
{
/// <summary>
/// Codes 0 to 7; stored task types depend on these numbers.
/// </summary>
public sealed class TaskType
{
	public const int Qiandao = 0; //签到
	public const int Shengji = 1; //升级
	public const int Chengjiu = 2; //成就
	public const int Kaifu = 3; //开服
	public const int Chongzhi = 4; //充值
	public const int Everyday = 5; //日常
	public const int Main = 6; //主线
    public const int ZhengZhanSongZuan = 7; //征战送钻
}
}
