/*
 * Converts a mesh point into a MeshPointType keyed by its registry id, copying the X and Z
 * coordinates and the total pore pressure. A null point returns null even when the registry is
 * null. A non-null point with a null registry throws ArgumentNullException.
 */
using System;
using Quarovan.MacroStability.CSharpWrapper.Water;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class MeshPointTypeCreator
    {
        public static MeshPointType Create(MeshPoint meshPoint, ObjectRegistry registry)
        {
             if (meshPoint == null)
            {
                return null;
            }
            
            if (registry == null)
            {
                throw new ArgumentNullException(nameof(registry));
            }

            return new MeshPointType
            {
                Key = registry.GetId(meshPoint),
                X = meshPoint.X,
                Z = meshPoint.Z,
                TotalPorePressure = meshPoint.TotalPorePressure
            };
        }
    }
}
