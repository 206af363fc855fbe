using System.Collections.Generic;
using Quarovan.Geometry;

namespace Quarovan.Geometry.TestUtils
{
    /// <summary>
    /// Orders geometry points by X, then Y, then Z; coordinates within the geometry precision
    /// count as equal (0).
    /// </summary>
    public class GeometryPointComparer : IComparer<GeometryPoint>
    {
        public int Compare(GeometryPoint x, GeometryPoint y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null || y == null)
            {
                return x == null ? -1 : 1;
            }
            var result = CompareValue(x.X, y.X);
            if (result == 0)
            {
                result = CompareValue(x.Y, y.Y);
            }
            return result == 0 ? CompareValue(x.Z, y.Z) : result;
        }

        private static int CompareValue(double a, double b)
        {
            return System.Math.Abs(a - b) < GeometryPoint.Precision ? 0 : a.CompareTo(b);
        }
    }
}
