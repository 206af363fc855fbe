/*
 * Converts a wrapper ReferenceLine into an XML waternet line, copying its name and converting its
 * points in order; a null line gives null.
 */
using System.Linq;
using Quarovan.MacroStability.CSharpWrapper.Water;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class WaternetTypeWaternetLineCreator
    {
        public static WaternetTypeWaternetLine Create(ReferenceLine referenceLine, ObjectRegistry objectRegistry)
        {
            if (referenceLine == null)
            {
                return null;
            }

            return new WaternetTypeWaternetLine
            {
                AssociatedHeadLine = objectRegistry.GetId(referenceLine.AssociatedHeadLine),
                AssociatedHeadLineSpecified = true,
                Points = referenceLine.Points?
                                      .Select(Point2DCreator.Create)
                                      .ToArray(),
                Name = referenceLine.Name
            };
        }
    }
}
