/*
 * Converts a 2D point into a PointType keyed by its registry id, with X and Z copied. A null point
 * gives null. A non-null point with a null registry throws ArgumentNullException.
 */
using System;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class PointTypeCreator
    {
        public static PointType Create(Point2D point, ObjectRegistry registry)
        {
            if (point == null)
            {
                return null;
            }
            
            if (registry == null)
            {
                throw new ArgumentNullException(nameof(registry));
            }

            return new PointType
            {
                Key = registry.GetId(point),
                X = point.X,
                Z = point.Z
            };
        }
    }
}
