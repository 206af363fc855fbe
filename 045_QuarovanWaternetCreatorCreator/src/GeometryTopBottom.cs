namespace Quarovan.WaternetCreator.Creator
{
    /// <summary>
    /// Specifies geometry that is either the Top or Bottom geometry.
    /// </summary>
    public enum GeometryTopBottom
    {
        /// <summary>
        /// Top geometry.
        /// </summary>
        Top,

        /// <summary>
        /// Bottom geometry.
        /// </summary>
        Bottom,
    }
}
