/*
 * Converts a wrapper Bishop calculation circle into the kernel's XML input form: the grid goes
 * through CalculationGridTypeCreator and the tangent lines become an array.
 */
using System.Linq;
using BishopCalculationCircleStability = Quarovan.MacroStability.Io.XmlInput.BishopCalculationCircle;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class BishopCalculationCircleTypeCreator
    {
        public static BishopCalculationCircleStability Create(CSharpWrapper.BishopCalculationCircle bishopCalculationCircle)
        {
            if (bishopCalculationCircle == null)
            {
                return null;
            }

            // The fixed point is always switched off here, because the wrapper type has no fixed
            // point to pass on.
            var bishopCalculationCircleType = new BishopCalculationCircleStability
            {
                FixedPointXSpecified = false,
                FixedPointZSpecified = false,
                UseFixedPoint = false,
                Grid = CalculationGridTypeCreator.Create(bishopCalculationCircle.Grid),
                TangentLines = bishopCalculationCircle.TangentLines?.ToArray() ?? new double[0],
            };

            return bishopCalculationCircleType;
        }
    }
}
