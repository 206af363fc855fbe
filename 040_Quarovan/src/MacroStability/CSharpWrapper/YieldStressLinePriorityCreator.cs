/*
 * Maps the wrapper's Input.YieldStressLinePriority onto the XML input enum of the same name,
 * member by member for Line, Soil and Preconsolidation.
 */
using System.ComponentModel;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class YieldStressLinePriorityCreator
    {
        public static YieldStressLinePriority Create(Input.YieldStressLinePriority yieldStressLinePriority)
        {
            switch (yieldStressLinePriority)
            {
                case Input.YieldStressLinePriority.Line:
                    return YieldStressLinePriority.Line;
                case Input.YieldStressLinePriority.Soil:
                    return YieldStressLinePriority.Soil;
                case Input.YieldStressLinePriority.Preconsolidation:
                    return YieldStressLinePriority.Preconsolidation;
                // Any other value throws InvalidEnumArgumentException naming the Input enum and
                // the raw number, for example 5 for (Input.YieldStressLinePriority)5.
                default:
                    throw new InvalidEnumArgumentException(nameof(yieldStressLinePriority), (int)yieldStressLinePriority, typeof(Input.YieldStressLinePriority));
            }
        }
    }
}
