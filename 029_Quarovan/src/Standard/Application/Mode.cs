namespace Quarovan.Standard.Application
{
    /// <summary>
    /// Application mode.
    /// </summary>
    internal enum Mode
    {
        /// <summary>
        /// Tells whether the application is editing input or showing results.
        /// </summary>
        Edit,

        Result
    }
}
