/// <summary>
/// Carries the chapter and stage to open and the kind of request, normal or drop.
/// </summary>
public sealed class OpenStageContext
{
    public enum OpenFrom
    {
        Normal = 0,
        DropFrom = 1
    }

    public OpenFrom openFrom;
    public int chapterId;
    public int stageId;
}
