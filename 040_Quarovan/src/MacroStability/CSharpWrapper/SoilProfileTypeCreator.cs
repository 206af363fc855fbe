/*
 * Converts a soil profile input into a SoilProfileType. The same ObjectRegistry is passed to the
 * geometry creator and to each soil-surface creator, so every nested object takes its key from one
 * registry.
 */
namespace Quarovan.MacroStability.CSharpWrapper
{
    using System;
    using System.Linq;
    using Quarovan.MacroStability.CSharpWrapper.Input;
    using Quarovan.MacroStability.Io.XmlInput;

    internal static class SoilProfileTypeCreator
    {
        public static SoilProfileType Create(SoilProfile soilProfile, ObjectRegistry objectRegistry)
        {
            // The profile is checked before the registry, so a null profile returns null without
            // throwing, even when the registry is also null.
            if (soilProfile == null)
            {
                return null;
            }

            if (objectRegistry == null)
            {
                throw new ArgumentNullException(nameof(objectRegistry));
            }

            return new SoilProfileType
            {
                Geometry = GeometryTypeCreator.Create(soilProfile.Geometry, objectRegistry),
                SoilSurfaces = soilProfile.SoilSurfaces?.Select(x => SoilSurfaceTypeCreator.Create(x, objectRegistry)).ToArray()
            };
        }
    }
}
