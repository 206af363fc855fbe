/*
 * A sliding curve with a Spencer slip-plane point list that starts empty and, having no setter, is
 * filled in place.
 */
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;

namespace Quarovan.MacroStability.Data
{
    public class SlidingPlane : SlidingCurve
    {
        public List<Point2D> SpencerSlipPlane { get; } = new List<Point2D>();

        public SlidingPlane()
        {
            Name = "Sliding Plane";
        }
    }
}
