namespace Quarovan.Mathematics
{
    /// <summary>
    /// Frequency of randomness.
    /// </summary>
    internal enum RandomFrequency
    {
        /// <summary>
        /// Tells how often new random values are drawn.
        /// </summary>
        Never,

        Generation,

        Child
    }
}
