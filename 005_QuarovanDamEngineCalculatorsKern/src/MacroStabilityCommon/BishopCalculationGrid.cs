/*
 * Plain data holder for a Bishop search grid: X and Z bounds with a point count for each
 * direction, the top, bottom and count of the tangent lines, and the explicit tangent line levels.
 */
using System.Collections.Generic;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon
{
    public class BishopCalculationGrid
    {
        public BishopCalculationGrid()
        {
            TangentLineLevels = new List<double>(); //because there could be no tangent lines at all
        }

        public bool IsSearchAreaAutomatic { get; set; }

        public double GridXLeft { get; set; }
        public double GridXRight { get; set; }

        public double GridZTop { get; set; }
        public double GridZBottom { get; set; }

        public int GridXCount { get; set; }
        public int GridZCount { get; set; }

        public double TangentLineZTop { get; set; }
        public double TangentLineZBottom { get; set; }
        public int TangentLineCount { get; set; }

        /// <summary>
        /// Empty, not null, on a fresh instance, so levels can be added straight away.
        /// </summary>
        public List<double> TangentLineLevels { get; set; }
    }
}
