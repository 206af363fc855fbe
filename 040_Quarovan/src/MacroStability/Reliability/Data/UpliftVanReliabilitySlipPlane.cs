using Quarovan.Geo.Common.Geometry;

namespace Quarovan.MacroStability.Reliability.Data
{
    /// <summary>
    /// An uplift van reliability slip plane.
    /// </summary>
    /// <seealso cref="Quarovan.MacroStability.Reliability.Data.IReliabilitySlipPlane" />
    public class UpliftVanReliabilitySlipPlane : IReliabilitySlipPlane
    {
        /// <summary>
        /// Gets or sets the left center point of the slip plane.
        /// </summary>
        /// <value>
        /// The left center.
        /// </value>
        public Point2D LeftCenter { get; set; }

        /// <summary>
        /// Gets or sets the right center point of the slip plane.
        /// </summary>
        /// <value>
        /// The right center.
        /// </value>
        public Point2D RightCenter { get; set; }

        /// <summary>
        /// Gets or sets the tangent height.
        /// </summary>
        /// <value>
        /// The tangent height.
        /// </value>
        public double TangentHeight { get; set; }

        /// <summary>
        /// Gets or sets the weight.
        /// </summary>
        /// <value>
        /// The weight.
        /// </value>
        public double Weight { get; set; }
    }
}
