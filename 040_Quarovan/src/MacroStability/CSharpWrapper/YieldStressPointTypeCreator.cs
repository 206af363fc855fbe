/*
 * Copies a wrapper yield stress point's position, value and above-line and below-line values into
 * an XML YieldStressPointType, returning null for a null point.
 */
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class YieldStressPointTypeCreator
    {
        public static YieldStressPointType Create(YieldStressPoint yieldStressPoint, ObjectRegistry objectRegistry)
        {
            if (yieldStressPoint == null)
            {
                return null;
            }

            return new YieldStressPointType
            {
                Z = yieldStressPoint.Z,
                X = yieldStressPoint.X,
                Value = yieldStressPoint.Value,
                BelowLine = yieldStressPoint.BelowLine,
                AboveLine = yieldStressPoint.AboveLine,
                Key = objectRegistry.GetId(yieldStressPoint)
            };
        }
    }
}
