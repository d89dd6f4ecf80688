/*
 * IsDone is true once a task has ended in any way. State maps a task, or null, to a TaskState,
 * checking canceled, then faulted, then completed.
 */
using System.Threading.Tasks;

public static class TaskExtend 
{
    public static bool IsDone(this Task tsk)
    {
        return tsk.IsCanceled || tsk.IsCompleted || tsk.IsFaulted;
    }
    public static TaskState State(this Task tsk) => tsk == null ? TaskState.Null : tsk.IsCanceled ? TaskState.Canceled : tsk.IsFaulted ? TaskState.Faulted : tsk.IsCompleted ? TaskState.Completed : TaskState.Continue;
}
