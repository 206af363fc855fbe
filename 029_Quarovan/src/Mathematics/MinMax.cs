namespace Quarovan.Mathematics
{
    /// <summary>
    /// State of a minimum/maximum determination.
    /// </summary>
    public enum MinMax
    {
        /// <summary>
        /// Tells whether a minimum or maximum was found.
        /// </summary>
        Calculated,

        Error
    }
}
