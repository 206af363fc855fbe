namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate which performs a task.
    /// </summary>
    internal delegate void TaskDelegate(object argument);
}
