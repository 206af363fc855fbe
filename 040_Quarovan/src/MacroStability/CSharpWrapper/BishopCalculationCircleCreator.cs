/*
 * Converts the XML Bishop calculation circle into the wrapper's BishopCalculationCircle, handing
 * the grid to CalculationGridCreator; a null circle gives null.
 */
using System.Linq;
using Quarovan.MacroStability.CSharpWrapper.Output;
using Quarovan.MacroStability.Io.XmlOutput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class BishopCalculationCircleCreator
    {
        public static BishopCalculationCircle Create(Io.XmlOutput.BishopCalculationCircle bishopCalculationCircle)
        {
            if (bishopCalculationCircle == null)
            {
                return null;
            }

            return new BishopCalculationCircle
            {
                Grid = CalculationGridCreator.Create(bishopCalculationCircle.Grid),
                TangentLines = bishopCalculationCircle.TangentLines?.ToList()
            };
        }
    }
}
