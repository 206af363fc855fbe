/*
 * Converts an input geometry into a GeometryType by copying its Bottom, Left and Right bounds and
 * handing points, curves, loops and surfaces to their own creators. The same registry instance
 * goes to every nested creator, so all keys and cross-references come from one registry.
 */
using System;
using System.Linq;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class GeometryTypeCreator
    {
        public static GeometryType Create(Input.Geometry geometry, ObjectRegistry objectRegistry)
        {
            // A null geometry returns null before the registry is checked, so a null registry
            // throws only when there is a geometry to convert.
            if (geometry == null)
            {
                return null;
            }

            if (objectRegistry == null)
            {
                throw new ArgumentNullException(nameof(objectRegistry));
            }

            // A null collection stays null here rather than becoming an empty array.
            var geometryType = new GeometryType
            {
                Bottom = geometry.Bottom,
                Left = geometry.Left,
                Right = geometry.Right,
                Points = geometry.Points?.Select(p => PointTypeCreator.Create(p, objectRegistry)).ToArray(),
                Curves = geometry.Curves?.Select(c => CurveTypeCreator.Create(c, objectRegistry)).ToArray(),
                Loops = geometry.Loops?.Select(l => LoopTypeCreator.Create(l, objectRegistry)).ToArray(),
                GeometrySurfaces = geometry.Surfaces?
                    .Select(s => GeometrySurfaceTypeCreator.Create(s, objectRegistry)).ToArray()
            };
            return geometryType;
        }
    }
}
