/*
 * Converts a geometry surface into the kernel's XML surface type. The surface, its outer loop and
 * each inner loop are all stored as registry ids, so the loops must be registered objects that
 * other geometry elements can reference.
 */
using System;
using System.Linq;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class GeometrySurfaceTypeCreator
    {
        public static GeometrySurfaceType Create(Surface surface, ObjectRegistry registry)
        {
            // The surface is checked before the registry, so a null surface returns null even when
            // the registry is null.
            if (surface == null)
            {
                return null;
            }

            if (registry == null)
            {
                throw new ArgumentNullException(nameof(registry));
            }

            // Ids are taken in order: on a fresh registry the surface gets 0, its outer loop 1 and
            // the inner loops 2, 3 and so on. A null InnerLoops collection stays null rather than
            // becoming an empty array.
            return new GeometrySurfaceType
            {
                Key = registry.GetId(surface),
                OuterLoop = registry.GetId(surface.OuterLoop),
                InnerLoops = surface.InnerLoops?.Select(il => new GeometrySurfaceTypeInnerLoop
                {
                    Loop = registry.GetId(il)
                }).ToArray()
            };
        }
    }
}
