/// <summary>
/// Guild jobs, as held in JunTuanMember.job. A higher number is a higher rank: members (0), elite
/// (1), deputy leaders (2) and the leader (3).
/// </summary>
public enum JunTuanJob
{
    TUANYUAN = 0,
    JINGYING = 1,
    FUTUANZHANG = 2,
    TUANZHANG = 3,
}
