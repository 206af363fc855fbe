namespace Quarovan.Mathematics
{
    /// <summary>
    /// State of a minimum/maximum determination.
    /// </summary>
    internal enum MinMax
    {
        /// <summary>
        /// Tells whether a minimum or maximum was found.
        /// </summary>
        Calculated,

        Error
    }
}
