/*
 * Builds the XML input's WaternetType from the wrapper's Waternet. Head lines, the phreatic line
 * and the reference lines (which become WaternetLines) are converted into XML types with the
 * shared ObjectRegistry passed along.
 */
using System.Linq;
using Quarovan.MacroStability.CSharpWrapper.Water;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class WaternetTypeCreator
    {
        public static WaternetType Create(Waternet waternet, ObjectRegistry objectRegistry)
        {
            // The registry is checked before the waternet, so a null registry throws even when the
            // waternet is null.
            if (objectRegistry == null)
            {
                throw new System.ArgumentNullException(nameof(objectRegistry));
            }

            if (waternet == null)
            {
                return null;
            }

            return new WaternetType
            {
                HeadLines = waternet.HeadLines?
                                    .Select(x => HeadLineTypeCreator.Create(x, objectRegistry))
                                    .ToArray(),
                Name = waternet.Name,
                PhreaticLine = HeadLineTypeCreator.Create(waternet.PhreaticLine, objectRegistry),
                WaternetLines = waternet.ReferenceLines?
                                        .Select(x => WaternetTypeWaternetLineCreator.Create(x, objectRegistry))
                                        .ToArray(),
                UnitWeightWater = waternet.UnitWeightWater,
                UnitWeightWaterSpecified = true
            };
        }
    }
}
