/*
 * Builds a point string from a sorted list of 3D points whose end points are moved to given left
 * and right X values.
 */
using System;
using System.Collections.Generic;
using Quarovan.Geometry;
using Quarovan.Standard;
using Quarovan.Mathematics;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
using Quarovan.Standard.Attributes;

namespace Quarovan.Stability
{
    public class ReferenceLevelLine : GeometryPointString
    {
        public ReferenceLevelLine()
        {

        }
        public ReferenceLevelLine(List<Point3D> points, double left, double right)
        {
            // Sorts the caller's list in place and then writes X on its first and last elements,
            // so the caller sees both changes. An empty list throws at points[0], and a single
            // point ends with X = right.
            points.Sort();
            points[0].X = left;
            points[points.Count - 1].X = right;
            foreach (Point3D point in points)
            {
                // Each point is copied into a new GeometryPoint, so the line does not share the
                // caller's Point3D objects.
                GeometryPoint geometryPoint = new GeometryPoint(point.X, point.Y, point.Z);
                this.Points.Add(geometryPoint);
            }
        }
    }
}
