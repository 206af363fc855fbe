namespace Quarovan.Standard
{
    /// <summary>
    /// Impact of a property.
    /// </summary>
    internal enum Impact
    {
        /// <summary>
        /// How far a change to a property reaches.
        /// </summary>
        None,

        Descriptive,

        Computation
    }
}
