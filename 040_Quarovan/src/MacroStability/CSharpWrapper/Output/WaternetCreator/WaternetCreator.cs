/*
 * Builds a Water.Waternet from the XML waternet output. It first fills a HeadLineRegistry with the
 * phreatic line and all head lines. It then resolves the phreatic line, the head-line list and
 * each reference line's associated head line through that registry. A key used in several places
 * therefore yields one shared HeadLine object.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.MacroStability.CSharpWrapper.Water;
using XmlWaternetCreatorOutput= Quarovan.MacroStability.Io.XmlWaternetCreatorOutput;

namespace Quarovan.MacroStability.CSharpWrapper.Output.WaternetCreator
{
    internal static class WaternetCreator
    {
        public static Waternet Create(XmlWaternetCreatorOutput.WaternetType waternetType)
        {
            if (waternetType == null)
            {
                return null;
            }

            // The registry must be complete before the initializers below run, because every one
            // of their lookups reads from it.
            var headLineRegistry = CreateHeadLineRegistry(waternetType);
            return new Waternet
            {
                Name = waternetType.Name,
                PhreaticLine = GetPhreaticLine(waternetType, headLineRegistry),
                HeadLines = GetHeadLines(waternetType, headLineRegistry),
                ReferenceLines = CreateWaternetLines(waternetType, headLineRegistry),
                UnitWeightWater = waternetType.UnitWeightWater
            };
        }

        private static ICollection<Water.ReferenceLine> CreateWaternetLines(
            XmlWaternetCreatorOutput.WaternetType waternetType, HeadLineRegistry headLineRegistry)
        {
            // Yields null, not an empty collection, when the XML has no waternet lines.
            return waternetType.WaternetLines?.Select(x => CreateReferenceLine(x, headLineRegistry)).ToArray();
        }

        private static ReferenceLine CreateReferenceLine(XmlWaternetCreatorOutput.WaternetTypeWaternetLine waternetLine, HeadLineRegistry headLineRegistry)
        {
            if (waternetLine == null)
            {
                return null;
            }

            return new ReferenceLine
            {
                Name = waternetLine.Name,
                Points = waternetLine.Points?.Select(Point2DCreator.Create).ToArray(),
                AssociatedHeadLine = GetAssociatedHeadLine(waternetLine, headLineRegistry)
            };
        }

        private static HeadLine GetAssociatedHeadLine(
            XmlWaternetCreatorOutput.WaternetTypeWaternetLine waternetLine, HeadLineRegistry headLineRegistry)
        {
            // The key is read only when AssociatedHeadLineSpecified is set. A key with no
            // registered head line throws KeyNotFoundException.
            return waternetLine != null && waternetLine.AssociatedHeadLineSpecified 
                ? headLineRegistry.Get(waternetLine.AssociatedHeadLine) 
                : null;
        }

        private static ICollection<Water.HeadLine> GetHeadLines(XmlWaternetCreatorOutput.WaternetType waternetType, HeadLineRegistry headLineRegistry)
        {
            // A null entry in the XML list becomes a null element in the result.
            return waternetType.HeadLines?.Select(headLineRegistry.Get).ToArray();
        }

        private static Water.HeadLine GetPhreaticLine(XmlWaternetCreatorOutput.WaternetType waternetType, HeadLineRegistry headLineRegistry)
        {
            return headLineRegistry.Get(waternetType.PhreaticLine);
        }

        private static HeadLineRegistry CreateHeadLineRegistry(XmlWaternetCreatorOutput.WaternetType waternetType)
        {
            var registry = new HeadLineRegistry();
            registry.Add(waternetType.PhreaticLine);
            if (waternetType.HeadLines != null)
            {
                foreach (var headLine in waternetType.HeadLines)
                {
                    registry.Add(headLine);
                }
            }

            return registry;
        }
    }
}
