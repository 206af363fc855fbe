/*
 * Converts the XML Uplift-Van calculation grid into the wrapper type. The left and right grids go
 * through CalculationGridCreator, and the tangent lines are copied into a new list.
 */
using System.Linq;
using Quarovan.MacroStability.Io.XmlOutput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class UpliftVanCalculationGridCreator
    {
        public static UpliftVanCalculationGrid Create(UpliftVanCalculationGridType upliftVanCalculationGrid)
        {
            if (upliftVanCalculationGrid == null)
            {
                return null;
            }

            // Tangent lines stay null when the XML has none. Otherwise ToList makes a separate
            // list, so later changes to it do not alter the XML array.
            return new UpliftVanCalculationGrid
            {
                LeftGrid = CalculationGridCreator.Create(upliftVanCalculationGrid.LeftGrid),
                RightGrid = CalculationGridCreator.Create(upliftVanCalculationGrid.RightGrid),
                TangentLines = upliftVanCalculationGrid.TangentLines == null
                    ? null
                    : upliftVanCalculationGrid.TangentLines.ToList()
            };
        }
    }
}
