namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate which passes the progress.
    /// </summary>
    internal delegate void ProgressDelegate(double progress);
}
