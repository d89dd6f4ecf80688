/// <summary>
/// What TaskExtend.State reports of a task.
/// </summary>
public enum TaskState
{
    Null,
    Continue,
    Canceled,
    Completed,
    Faulted,
}
