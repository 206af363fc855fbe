namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Headline containing the level of water in the soil profile
    /// </summary>
    /// <seealso cref="GeometryPointString" />
    public class HeadLine : GeometryPointString
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HeadLine"/> class.
        /// </summary>
        public HeadLine()
        {
        }
    }
}
