/// <summary>
/// Guild posts, the numbers of JunTuanJob.
/// </summary>
public enum GUILD_POST
{
    P_TUAN_ZHANG = JunTuanJob.TUANZHANG,
}
