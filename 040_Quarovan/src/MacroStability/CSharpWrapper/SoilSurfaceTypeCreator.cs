/*
 * Maps one soil-profile surface to a SoilSurfaceType. Its object references (the surface itself,
 * its geometry surface and its soil) are replaced by ids from the registry, and its interpolation
 * model is converted through its own enum creator.
 */
namespace Quarovan.MacroStability.CSharpWrapper
{
    using System;
    using Quarovan.MacroStability.CSharpWrapper.Input;
    using Quarovan.MacroStability.Io.XmlInput;

    internal static class SoilSurfaceTypeCreator
    {
        public static SoilSurfaceType Create(SoilProfileSurface surface, ObjectRegistry registry)
        {
            // The surface is checked before the registry, so a null surface returns null even when
            // no registry is given.
            if (surface == null)
            {
                return null;
            }

            if (registry == null)
            {
                throw new ArgumentNullException(nameof(registry));
            }

            // WaterPressureInterpolationModelSpecified is set to true in every case, so the
            // converted model is always marked present whatever its value.
            return new SoilSurfaceType
            {
                Key = registry.GetId(surface),
                GeometrySurface = registry.GetId(surface.Surface),
                IsAquifer = surface.IsAquifer,
                Name = surface.Name,
                Soil = registry.GetId(surface.Soil),
                WaterPressureInterpolationModel = WaterPressureInterpolationModelTypeCreator.Create(surface.WaterPressureInterpolationModel),
                WaterPressureInterpolationModelSpecified = true
            };
        }
    }
}
