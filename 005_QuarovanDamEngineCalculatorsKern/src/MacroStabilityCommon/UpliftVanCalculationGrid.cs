using System.Collections.Generic;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon
{
    /// <summary>
    /// The search area of Uplift-Van: a grid of centres for the left (active) and one for the right
    /// (passive) circle, and the levels of the tangent lines.
    /// </summary>
    public class UpliftVanCalculationGrid
    {
        public double LeftGridXLeft { get; set; }
        public double LeftGridXRight { get; set; }
        public double LeftGridZTop { get; set; }
        public double LeftGridZBottom { get; set; }
        public int LeftGridXCount { get; set; }
        public int LeftGridZCount { get; set; }

        public double RightGridXLeft { get; set; }
        public double RightGridXRight { get; set; }
        public double RightGridZTop { get; set; }
        public double RightGridZBottom { get; set; }
        public int RightGridXCount { get; set; }
        public int RightGridZCount { get; set; }

        public double TangentLineZTop { get; set; }
        public double TangentLineZBottom { get; set; }
        public int TangentLineCount { get; set; }

        public List<double> TangentLineLevels { get; set; } = new List<double>();
    }
}
