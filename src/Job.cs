/// <summary>
/// Guild jobs, the numbers of JunTuanJob; a higher number is a higher rank.
/// </summary>
public enum Job
{
    tuanyuan = JunTuanJob.TUANYUAN,
    jingying = JunTuanJob.JINGYING,
    futuanzhang = JunTuanJob.FUTUANZHANG,
    tuanzhang = JunTuanJob.TUANZHANG,
}
