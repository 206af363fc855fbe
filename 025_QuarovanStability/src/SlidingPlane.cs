/*
 * A sliding curve described by an ordered list of 2D points. The list can be filled in place or
 * replaced through its setter, and the constructor gives the curve a fixed default name.
 */
using Quarovan.Geometry;
using Quarovan.Mathematics;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quarovan.Stability
{
    public class SlidingPlane : SlidingCurve
    {
        List<Point2D> spencerSlipPlane = new List<Point2D>();
        public SlidingPlane()
        {
            this.Name = "Sliding Plane";
        }
        public List<Point2D> SpencerSlipPlane
        {
            get { return spencerSlipPlane; }
            set { spencerSlipPlane = value; }
        }
    }
}
