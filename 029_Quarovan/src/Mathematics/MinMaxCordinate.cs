namespace Quarovan.Mathematics
{
    /// <summary>
    /// Coordinate for a minimum/maximum determination.
    /// </summary>
    public enum MinMaxCordinate
    {
        /// <summary>
        /// Axis on which a minimum or maximum is searched.
        /// </summary>
        X,

        Y
    }
}
