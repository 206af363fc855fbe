/*
 * Slip surface given as a point list, named "Sliding Plane" by default.
 */
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
namespace Quarovan.MacroStability.Data
{
    public class SlidingPlane : SlidingCurve
    {
        public SlidingPlane()
        {
            Name = "Sliding Plane";
        }

        private List<Point2D> spencerSlipPlane = new List<Point2D>();
        public List<Point2D> SpencerSlipPlane
        {
            // The getter returns the live list, so callers add points to it directly.
            get { return spencerSlipPlane; }
        }
    }
}
