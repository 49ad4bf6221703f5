/// <summary>
/// Holds four static Utils.LongDelegate hooks: task level-up, add, remove and progress sync.
/// </summary>
public class TaskEvent {

    public static Utils.LongDelegate OnTaskLevelUp;
    public static Utils.LongDelegate OnAddTask;
    public static Utils.LongDelegate OnRemoveTask;
    public static Utils.LongDelegate OnSyncTaskProgress;
    public TaskEvent() {
    }
}
