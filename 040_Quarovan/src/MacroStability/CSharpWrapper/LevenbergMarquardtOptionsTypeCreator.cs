/*
 * Copies the Levenberg-Marquardt settings into LevenbergMarquardtOptionsType: the variable,
 * iteration and parameter counts, the drift grant and the shift. Null options give null.
 */
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class LevenbergMarquardtOptionsTypeCreator
    {
        public static LevenbergMarquardtOptionsType Create(Input.LevenbergMarquardtOptions options)
        {
            if (options == null)
            {
                return null;
            }
            
            // Values are copied as given, without any range check.
            return new LevenbergMarquardtOptionsType
            {
                VariableCount = options.VariableCount,
                IterationCount = options.IterationCount,
                ParameterCount = options.ParameterCount,
                DriftGrant = options.DriftGrant,
                Shift = options.Shift
            };
        }
    }
}
