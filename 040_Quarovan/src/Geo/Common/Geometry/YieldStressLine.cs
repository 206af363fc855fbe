using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// A line along which stress values are given by its stress points.
    /// </summary>
    public class YieldStressLine : GeometryPointString
    {
        public List<YieldStressPoint> StressPoints { get; } = new List<YieldStressPoint>();

        public YieldStressLinePriority Priority { get; set; } = YieldStressLinePriority.Line;

        /// <summary>
        /// True when some stress point holds on one side of the line only, so the values jump across the line.
        /// </summary>
        public bool IsDiscontinuous()
        {
            return StressPoints.Any(p => p.AboveLine != p.BelowLine);
        }
    }
}
