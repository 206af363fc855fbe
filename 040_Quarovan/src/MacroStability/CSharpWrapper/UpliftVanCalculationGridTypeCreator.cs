/*
 * Converts an Uplift-Van calculation grid into its XML type. The left and right grids go through
 * CalculationGridTypeCreator, and the tangent lines are copied into an array.
 */
namespace Quarovan.MacroStability.CSharpWrapper
{
    using System.Linq;
    using Quarovan.MacroStability.CSharpWrapper.Input;
    using Quarovan.MacroStability.Io.XmlInput;

    internal static class UpliftVanCalculationGridTypeCreator
    {
        public static UpliftVanCalculationGridType Create(UpliftVanCalculationGrid upliftVanCalculationGrid)
        {
            if (upliftVanCalculationGrid == null)
            {
                return null;
            }

            // A null grid still gives null, but a missing tangent-line list becomes an empty
            // double array, so TangentLines is never null here.
            return new UpliftVanCalculationGridType
            {
                LeftGrid = CalculationGridTypeCreator.Create(upliftVanCalculationGrid.LeftGrid),
                RightGrid = CalculationGridTypeCreator.Create(upliftVanCalculationGrid.RightGrid),
                TangentLines = upliftVanCalculationGrid.TangentLines?.ToArray() ?? new double[0]
            };
        }
    }
}
