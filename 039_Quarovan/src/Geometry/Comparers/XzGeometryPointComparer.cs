/*
 * Treats two points as equal when both their X and their Z agree within
 * GeometryConstants.Accuracy, ignoring Y, so points can be matched in the xz-plane.
 */
using System;
using Quarovan.Standard.Extensions;
using System.Collections.Generic;

namespace Quarovan.Geometry.Comparers
{
    /// <summary>
    /// Custom comparer for a <see cref="GeometryPoint"/>. 
    /// </summary>
    public class XzGeometryPointComparer : IEqualityComparer<GeometryPoint>
    {
        public bool Equals(GeometryPoint p0, GeometryPoint p1)
        {
            // A null on either side never counts as equal, even null against null.
            if (p0 == null || p1 == null)
            {
                return false;
            }

            return p0.X.AlmostEquals(p1.X, GeometryConstants.Accuracy) &&
                   p0.Z.AlmostEquals(p1.Z, GeometryConstants.Accuracy);
        }



        public int GetHashCode(GeometryPoint point)
        {
            return 11 * (int)Math.Round(point.X * 100) + 29 * (int)Math.Round(point.Z * 100);
        }
    }
}
