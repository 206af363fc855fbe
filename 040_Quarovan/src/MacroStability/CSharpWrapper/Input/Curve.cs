using System;
using Math = System.Math;

namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Defines the edge placed on a polyline of the <see cref="Geometry"/>
    /// </summary>
    public class Curve
    {
        /// <summary>
        /// The head-<see cref="Point2D"/> of the <see cref="Curve"/>
        /// </summary>
        public Point2D HeadPoint { get; set; }

        /// <summary>
        /// The end-<see cref="Point2D"/> of the <see cref="Curve"/>
        /// </summary>
        public Point2D EndPoint { get; set; }
    }
}
