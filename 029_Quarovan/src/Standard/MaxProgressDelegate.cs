namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate which passes the number of tasks.
    /// </summary>
    internal delegate void MaxProgressDelegate(int tasks);
}
