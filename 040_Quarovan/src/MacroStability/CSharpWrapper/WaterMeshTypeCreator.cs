/*
 * Converts a water mesh into WaterMeshType. The phreatic line is taken from the WaternetLine that
 * HeadLineTypeCreator produces, and the mesh points and elements are converted through their
 * creators using the same registry.
 */
namespace Quarovan.MacroStability.CSharpWrapper
{
    using System;
    using System.Linq;
    using Quarovan.MacroStability.CSharpWrapper.Water;
    using Quarovan.MacroStability.Io.XmlInput;

    internal static class WaterMeshTypeCreator
    {
        internal static WaterMeshType Create(WaterMesh waterMesh, ObjectRegistry objectRegistry)
        {
            // The registry is checked before the mesh, so a null registry throws even for a null
            // mesh.
            if (objectRegistry == null)
            {
                throw new ArgumentNullException(nameof(objectRegistry));
            }

            if (waterMesh == null)
            {
                return null;
            }

            // When HeadLineTypeCreator returns null, or its result has no WaternetLine,
            // PhreaticLine becomes an empty WaternetLineType and is never null.
            WaternetLineType phreaticLine = HeadLineTypeCreator.Create(waterMesh.PhreaticLine, objectRegistry)?.WaternetLine;
            return new WaterMeshType
            {
                Name = waterMesh.Name,
                PhreaticLine = phreaticLine ?? new WaternetLineType(),
                UnitWeightWater = waterMesh.UnitWeightWater,
                UnitWeightWaterSpecified = true,
                MeshPoints = waterMesh.MeshPoints?.Select(
                    p => MeshPointTypeCreator.Create(p, objectRegistry)).ToArray(),
                MeshElements = waterMesh.MeshElements?.Select(
                    e => MeshElementTypeCreator.Create(e, objectRegistry)).ToArray()
            };
        }
    }
}
