namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate which tells whether the user aborted.
    /// </summary>
    internal delegate bool UserAbortDelegate();
}
