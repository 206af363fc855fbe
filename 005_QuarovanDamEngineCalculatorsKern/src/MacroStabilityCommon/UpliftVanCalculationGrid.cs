using System.Collections.Generic;
using Quarovan.DamEngine.Data.General;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon
{
    /// <summary>
    /// The search area of Uplift-Van: a grid of centres for the left (active) and one for the right
    /// (passive) circle, and the levels of the tangent lines.
    /// </summary>
    public class UpliftVanCalculationGrid
    {
        /// <summary>
        /// The kernel places both grids itself (the boundaries are then not used).
        /// </summary>
        public bool IsGridsAutomatic { get; set; }

        public TangentLinesDefinition TangentLinesCreationMethod { get; set; }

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
