using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Geometry
{
    /// <summary>
    /// The List operations callers use on <see cref="GeometryPointString.Points"/>, which is an IList
    /// so that subclasses can supply their own list. All work in place.
    /// </summary>
    public static class GeometryPointListExtensions
    {
        public static void AddRange(this IList<GeometryPoint> points, IEnumerable<GeometryPoint> items)
        {
            foreach (var item in items.ToList())
            {
                points.Add(item);
            }
        }

        /// <summary>
        /// Sorts by X (GeometryPoint.CompareTo); points with equal X keep their order.
        /// </summary>
        public static void Sort(this IList<GeometryPoint> points)
        {
            Replace(points, points.OrderBy(p => p.X).ToList());
        }

        public static void Reverse(this IList<GeometryPoint> points)
        {
            Replace(points, points.Reverse<GeometryPoint>().ToList());
        }

        private static void Replace(IList<GeometryPoint> points, List<GeometryPoint> newOrder)
        {
            for (var i = 0; i < newOrder.Count; i++)
            {
                points[i] = newOrder[i];
            }
        }
    }
}
