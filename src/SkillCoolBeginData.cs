/// <summary>
/// Holds a cooldown's started flag, start time and cool duration together.
/// </summary>
public sealed class SkillCoolBeginData {
    public bool begin;
    public float beginTime;
    public float coolTime;
}
