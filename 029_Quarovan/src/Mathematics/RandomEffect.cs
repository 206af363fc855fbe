namespace Quarovan.Mathematics
{
    /// <summary>
    /// Effect of randomness.
    /// </summary>
    internal enum RandomEffect
    {
        /// <summary>
        /// Values for how randomness affects a result.
        /// </summary>
        Unity,

        Free
    }
}
