/*
 * Converts a wrapper yield stress line into an XML YieldStressLineType. Stress points go through
 * YieldStressPointTypeCreator with the shared registry, line points go through Point2DCreator, and
 * the priority goes through YieldStressLinePriorityCreator.
 */
using System.Linq;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class YieldStressLineTypeCreator
    {
        public static YieldStressLineType Create(YieldStressLine yieldStressLine, ObjectRegistry objectRegistry)
        {
            if (yieldStressLine == null)
            {
                return null;
            }

            return new YieldStressLineType
            {
                StressPoints = yieldStressLine.StressPoints?
                                              .Select(x => YieldStressPointTypeCreator.Create(x, objectRegistry))
                                              .ToArray(),
                LinePoints = yieldStressLine.LinePoints?
                                            .Select(x => Point2DCreator.Create(x))
                                            .ToArray(),
                Priority = YieldStressLinePriorityCreator.Create(yieldStressLine.Priority)
            };
        }
    }
}
