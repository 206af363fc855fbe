/*
 * Copies a wrapper calculation grid into the kernel's XML grid type field by field, with the X
 * bounds and point count and the Z bounds and point count carried over unchanged.
 */
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class CalculationGridTypeCreator
    {
        public static CalculationGridType Create(CalculationGrid calculationGrid)
        {
            // A null grid gives null, and the calling Bishop circle creator passes that on.
            if (calculationGrid == null)
            {
                return null;
            }

            return new CalculationGridType()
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
