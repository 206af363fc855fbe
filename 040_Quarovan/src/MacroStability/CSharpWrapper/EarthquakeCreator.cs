/*
 * Converts the wrapper earthquake settings into the kernel XML earthquake type, copying its three
 * factors and giving the earthquake object a registry id as its key.
 */
using System;
using Quarovan.MacroStability.Io.XmlInput;
using EarthquakeInput = Quarovan.MacroStability.CSharpWrapper.Input.Earthquake;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class EarthquakeCreator
    {
        public static EarthquakeType Create(EarthquakeInput earthquake, ObjectRegistry registry)
        {
            // The registry is checked before the earthquake, so it is required even when no
            // earthquake is given.
            if (registry == null)
            {
                throw new ArgumentNullException(nameof(registry));
            }

            if (earthquake == null)
            {
                return null;
            }

            return new EarthquakeType
            {
                Key = registry.GetId(earthquake),
                HorizontalFactor = earthquake.HorizontalFactor,
                FreeWaterFactor = earthquake.FreeWaterFactor,
                VerticalFactor = earthquake.VerticalFactor
            };
        }
    }
}
