/*
 * Minimum safety curve that adds a point-list slip plane, which is an empty array rather than null
 * until it is assigned.
 */
using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    public class SlidingPlaneMinimumSafetyCurve : MinimumSafetyCurveBase
    {
        public IEnumerable<Point2D> SpencerSlipPlane { get; set; } = new Point2D[0];
    }
}
