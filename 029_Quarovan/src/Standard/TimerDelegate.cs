namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate invoked by a timer.
    /// </summary>
    internal delegate void TimerDelegate();
}
