using System.Collections.Generic;
using Quarovan.Mathematics;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A slice of the critical slip plane of a stability result (local X and Z).
    /// </summary>
    public class StabilityResultSlice
    {
        public Point2D TopLeftPoint { get; set; }
        public Point2D TopRightPoint { get; set; }
        public Point2D BottomLeftPoint { get; set; }
        public Point2D BottomRightPoint { get; set; }
    }

    /// <summary>
    /// The slip plane of a stability result as drawn: its slices and the centres of its active
    /// and (Uplift-Van) passive circle.
    /// </summary>
    public class StabilityResultSlices
    {
        public List<StabilityResultSlice> StabilityResultSlice { get; set; } = new List<StabilityResultSlice>();
        public Point2D ActiveCenterPoint { get; set; }
        public Point2D PassiveCenterPoint { get; set; }
    }
}
