/*
 * Copies the six grid settings from the XML grid into a CalculationGrid, field by field: the left
 * and right X bounds with the X count, and the top and bottom Z bounds with the Z count.
 */
using Quarovan.MacroStability.Io.XmlOutput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class CalculationGridCreator
    {
        public static CalculationGrid Create(CalculationGridType calculationGrid)
        {
            // Null stays null, which lets callers such as the Bishop circle creator pass a missing
            // grid straight through.
            if (calculationGrid == null)
            {
                return null;
            }

            return new CalculationGrid
            {
                GridXLeft = calculationGrid.GridXLeft,
                GridXRight = calculationGrid.GridXRight,
                GridXNumber = calculationGrid.GridXNumber,
                GridZTop = calculationGrid.GridZTop,
                GridZBottom = calculationGrid.GridZBottom,
                GridZNumber = calculationGrid.GridZNumber
            };
        }
    }
}
