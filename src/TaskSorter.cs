/*
 * Three comparers for ordering TaskInfo items, each looking up TaskCfg by taskTypeId.
 * AchivementCompare groups items by the config flag. RewardCompare and MissionCompare first order
 * by the config type and put completed tasks first. RewardCompare applies the completion test only
 * to unrewarded tasks and adds a TaskMgr max-level step; both then fall back to the type id.
 */
using System.Collections.Generic;
using task.msg;
using cfg;

public sealed class AchivementCompare : IComparer<TaskInfo> {

    public AchivementCompare() { 
    }

    public int Compare(TaskInfo x, TaskInfo y) {
        if (x.taskTypeId == y.taskTypeId)
            return (int)(x.taskId - y.taskId);

        // Different types that share a flag compare equal and keep whatever order the sort leaves
        // them in.
        return TaskCfg.Get(x.taskTypeId).flag - TaskCfg.Get(y.taskTypeId).flag;
    }
}

public sealed class RewardCompare : IComparer<TaskInfo> {

    public RewardCompare() { }

    public int Compare(TaskInfo x, TaskInfo y) {
        TaskCfg taskX = TaskCfg.Get( x.taskTypeId );
        TaskCfg taskY = TaskCfg.Get( y.taskTypeId );

        if ( taskX.type != taskY.type )
            return taskX.type - taskY.type;

        // With x at 5/5 and y at 2/5, both unrewarded, this returns -1 and x comes first; if
        // either is rewarded, the id ordering decides.
        if (!x.rewarded && !y.rewarded) {
            // complete
            if ( x.progress >= x.progressMax && y.progress < y.progressMax )
                return -1;
            if ( x.progress < x.progressMax && y.progress >= y.progressMax )
                return 1;
            if ( x.progress >= x.progressMax && y.progress >= y.progressMax ) {

                TaskCfg taskCfgX = TaskCfg.Get( x.taskTypeId );
                int maxLevelX = Singleton<TaskMgr>.Instance.GetMaxLevel( taskCfgX.flag );

                TaskCfg taskCfgY = TaskCfg.Get( y.taskTypeId );
                int maxLevelY = Singleton<TaskMgr>.Instance.GetMaxLevel( taskCfgY.flag );

                if ( maxLevelX != maxLevelY )
                    return maxLevelX - maxLevelY;
            }
        }

        if (x.taskTypeId == y.taskTypeId)
            return (int)(x.taskId - y.taskId);

        return x.taskTypeId - y.taskTypeId;
    }
}

public sealed class MissionCompare : IComparer<TaskInfo> {

    public MissionCompare() { 
    }

    public int Compare(TaskInfo x, TaskInfo y) {
        TaskCfg taskX = TaskCfg.Get( x.taskTypeId );
        TaskCfg taskY = TaskCfg.Get( y.taskTypeId );
        if ( taskX.type != taskY.type )
            return taskX.type - taskY.type;

        // The rewarded flag is not checked here, so any task that has reached progressMax counts
        // as complete.
        if ( x.progress >= x.progressMax && y.progress < y.progressMax )
            return -1;
        if ( x.progress < x.progressMax && y.progress >= y.progressMax )
            return 1;

        // Tasks with the same type id compare equal; taskId is not used here.
        return x.taskTypeId - y.taskTypeId;
    }   
}
