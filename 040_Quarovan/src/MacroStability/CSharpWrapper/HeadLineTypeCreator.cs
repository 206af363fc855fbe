/*
 * Wraps a waternet line as a head line. Its Key is the registry id of the line, and its name and
 * points are copied into a nested WaternetLineType.
 */
using System.Linq;
using Quarovan.MacroStability.CSharpWrapper.Water;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class HeadLineTypeCreator
    {
        public static HeadLineType Create(WaternetLine waternetLine, ObjectRegistry registry)
        {
            if (waternetLine == null)
            {
                return null;
            }
            
            // The registry is used without a null check, so converting a non-null line needs a
            // non-null registry.
            return new HeadLineType
            {
                Key = registry.GetId(waternetLine),
                WaternetLine = CreateWaternetLineType(waternetLine)
            };
        }

        private static WaternetLineType CreateWaternetLineType(WaternetLine waternetLine)
        {
            var waternetLineType = new WaternetLineType
            {
                Name = waternetLine.Name,
                Points = waternetLine.Points?.Select(Point2DCreator.Create).ToArray()
            };
            return waternetLineType;
        }
    }
}
