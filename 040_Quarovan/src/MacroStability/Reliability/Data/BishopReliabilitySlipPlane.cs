using Quarovan.Geo.Common.Geometry;

namespace Quarovan.MacroStability.Reliability.Data
{
    /// <summary>
    /// The Bishop Reliability slip plane.
    /// </summary>
    /// <seealso cref="Quarovan.MacroStability.Reliability.Data.IReliabilitySlipPlane" />
    public class BishopReliabilitySlipPlane : IReliabilitySlipPlane
    {
        /// <summary>
        /// Gets or sets the center.
        /// </summary>
        /// <value>
        /// The center.
        /// </value>
        public Point2D Center { get; set; }

        /// <summary>
        /// Gets or sets the radius.
        /// </summary>
        /// <value>
        /// The radius.
        /// </value>
        public double Radius { get; set; }

        /// <summary>
        /// Gets or sets the weight.
        /// </summary>
        /// <value>
        /// The weight.
        /// </value>
        public double Weight { get; set; }
    }
}
