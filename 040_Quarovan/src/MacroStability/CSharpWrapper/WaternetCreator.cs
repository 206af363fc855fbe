/*
 * Converts an XML waternet into the wrapper's Water.Waternet. A HeadLineRegistry is filled first
 * from the phreatic line and the head lines. The phreatic line, the head line collection and each
 * reference line's associated head line are then all looked up in that registry. Reference lines
 * are built from the XML waternet lines, with their names and points converted.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.MacroStability.CSharpWrapper.Water;
using Quarovan.MacroStability.Io.XmlOutput;
using Point2DCreator = Quarovan.MacroStability.CSharpWrapper.Point2DCreator;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class WaternetCreator
    {
        public static Water.Waternet Create(WaternetType waternetType)
        {
            if (waternetType == null)
            {
                return null;
            }

            // The registry has to be built before the initializer below, because three of the
            // Waternet's members are resolved through it.
            var headLineRegistry = CreateHeadLineRegistry(waternetType);

            return new Water.Waternet
            {
                Name = waternetType.Name,
                PhreaticLine = GetPhreaticLine(waternetType, headLineRegistry),
                HeadLines = GetHeadLines(waternetType, headLineRegistry),
                ReferenceLines = CreateWaternetLines(waternetType, headLineRegistry),
                UnitWeightWater = waternetType.UnitWeightWater
            };
        }

        private static ICollection<Water.ReferenceLine> CreateWaternetLines(
            WaternetType waternetType, HeadLineRegistry headLineRegistry)
        {
            // A null waternet line array stays null. Otherwise each element becomes a
            // ReferenceLine, in order, and a null element gives a null entry.
            return waternetType.WaternetLines?.Select(x => CreateReferenceLine(x, headLineRegistry)).ToArray();
        }

        private static Water.ReferenceLine CreateReferenceLine(
            WaternetTypeWaternetLine waternetLine, HeadLineRegistry headLineRegistry)
        {
            if(waternetLine == null)
            {
                return null;
            }

            return new Water.ReferenceLine
            {
                Name = waternetLine.Name,
                Points = waternetLine.Points?.Select(Point2DCreator.Create).ToArray(),
                AssociatedHeadLine = GetAssociatedHeadLine(waternetLine, headLineRegistry)
            };
        }

        private static HeadLine GetAssociatedHeadLine(
            WaternetTypeWaternetLine waternetLine,
            HeadLineRegistry headLineRegistry)
        {
            // An association counts only when AssociatedHeadLineSpecified is set. Otherwise the
            // reference line gets no head line, whatever value AssociatedHeadLine holds.
            if(waternetLine == null || !waternetLine.AssociatedHeadLineSpecified)
            {
                return null;
            }

            return headLineRegistry.Get(waternetLine.AssociatedHeadLine);
        }

        private static ICollection<HeadLine> GetHeadLines(
            WaternetType waternetType, HeadLineRegistry headLineRegistry)
        {
            // Each XML head line is resolved through the registry that was filled from these same
            // entries, so the resulting order follows the XML order.
            return waternetType.HeadLines?.Select(headLineRegistry.Get).ToArray();
        }

        private static HeadLine GetPhreaticLine(
            WaternetType waternetType, HeadLineRegistry headLineRegistry)
        {
            return headLineRegistry.Get(waternetType.PhreaticLine);
        }

        private static HeadLineRegistry CreateHeadLineRegistry(WaternetType waternetType)
        {
            var headLineRegistry = new HeadLineRegistry();
            
            // The phreatic line is registered before the head lines, and it is registered even
            // when the XML has no head lines.
            headLineRegistry.Add(waternetType.PhreaticLine);

            if (waternetType.HeadLines != null)
            {
                foreach (var headLine in waternetType.HeadLines)
                {
                    headLineRegistry.Add(headLine);
                }
            }

            return headLineRegistry;
        }
    }
}
