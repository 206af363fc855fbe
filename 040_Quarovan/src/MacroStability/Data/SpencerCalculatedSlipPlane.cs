/*
 * Pairs the points of a calculated slip plane with its safety factor, to meet
 * ICalculatedSlipPlane.
 */
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;

namespace Quarovan.MacroStability.Data
{
    public class SpencerCalculatedSlipPlane : ICalculatedSlipPlane
    {
        public List<Point2D> SlipPlane { get; set; }
        public double SafetyFactor { get; set; }
    }
}
