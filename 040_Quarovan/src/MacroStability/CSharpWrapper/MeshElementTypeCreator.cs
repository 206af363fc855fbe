/*
 * Builds a mesh element from three mesh points. For each point it stores the registry id, which
 * MeshPointTypeCreator also uses as that point's Key, so elements refer to points through the
 * shared registry.
 */
using System;
using Quarovan.MacroStability.CSharpWrapper.Water;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class MeshElementTypeCreator
    {
        public static MeshElementType Create(MeshElement meshElement, ObjectRegistry registry)
        {
            // A null element returns null before the registry is checked.
            if (meshElement == null)
            {
                return null;
            }

            if (registry == null)
            {
                throw new ArgumentNullException(nameof(registry));
            }

            return new MeshElementType
            {
                Node1Index = registry.GetId(meshElement.MeshPoint1),
                Node2Index = registry.GetId(meshElement.MeshPoint2),
                Node3Index = registry.GetId(meshElement.MeshPoint3),
            };
        }
    }
}
