using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Class that describes a certain yield stress line.
    /// </summary>
    public class YieldStressLine
    {
        /// <summary>
        /// Gets or sets a collection of line points describing the geometry of the yield stress line.
        /// </summary>
        public IEnumerable<Point2D> LinePoints { get; set; }

        /// <summary>
        /// Gets or sets a collection of stress points describing which stresses are effective from the surface till the bottom. 
        /// These points have a vertical offset with respect to the yield stress line.
        /// </summary>
        public IEnumerable<YieldStressPoint> StressPoints { get; set; }

        /// <summary>
        /// Gets or sets the priority of the yield stress line in the yield stress field. If two lines intersect then interpolation is stopped, 
        /// if there is a third yield stress line it determines which points are below which yield stress line.
        /// </summary>
        public YieldStressLinePriority Priority { get; set; }
    }
}
