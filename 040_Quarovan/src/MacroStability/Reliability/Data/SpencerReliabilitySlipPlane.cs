using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;

namespace Quarovan.MacroStability.Reliability.Data
{
    /// <summary>
    /// A Spencer Reliability slipplane.
    /// </summary>
    /// <seealso cref="Quarovan.MacroStability.Reliability.Data.IReliabilitySlipPlane" />
    public class SpencerReliabilitySlipPlane : IReliabilitySlipPlane
    {
        /// <summary>
        /// Gets or sets the slip plane.
        /// </summary>
        /// <value>
        /// The slip plane.
        /// </value>
        public List<Point2D> SlipPlane { get; set; }

        /// <summary>
        /// Gets or sets the weight.
        /// </summary>
        public double Weight { get; set; }
    }
}
