namespace Quarovan.Mathematics
{
    /// <summary>
    /// Direction of a value.
    /// </summary>
    public enum DirectionType
    {
        /// <summary>
        /// Sign of a value, with zero kept separate.
        /// </summary>
        Positive,

        Negative,

        Zero
    }
}
