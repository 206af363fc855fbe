/*
 * Holds the result of a circular slip plane: its centre point, radius and computed safety factor.
 */
using Quarovan.Geo.Common.Geometry;

namespace Quarovan.MacroStability.Data
{
    public class BishopCalculatedSlipPlane: ICalculatedSlipPlane
    {
        public Point2D Center { get; set; }
        public double Radius { get; set; }
        public double SafetyFactor { get; set; }
    }
}
