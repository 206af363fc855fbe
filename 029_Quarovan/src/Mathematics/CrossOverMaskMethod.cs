namespace Quarovan.Mathematics
{
    /// <summary>
    /// Method used to build the cross-over mask.
    /// </summary>
    public enum CrossOverMaskMethod
    {
        /// <summary>
        /// Values for how the cross-over mask is built.
        /// </summary>
        Scatter,

        SinglePoint,

        DoublePoint
    }
}
