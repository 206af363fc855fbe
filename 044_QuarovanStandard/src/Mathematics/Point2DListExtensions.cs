using System.Collections.Generic;

namespace Quarovan.Mathematics
{
    public static class Point2DListExtensions
    {
        /// <summary>
        /// The least and greatest X (or Y) of the points; Error, leaving min and max as they are,
        /// when there are none.
        /// </summary>
        public static MinMax GetMinMax(this IList<Point2D> points, ref double min, ref double max,
                                       MinMaxCordinate coordinate = MinMaxCordinate.X)
        {
            if (points == null || points.Count == 0)
            {
                return MinMax.Error;
            }
            min = double.MaxValue;
            max = double.MinValue;
            foreach (var point in points)
            {
                var value = coordinate == MinMaxCordinate.X ? point.X : point.Y;
                min = System.Math.Min(min, value);
                max = System.Math.Max(max, value);
            }
            return MinMax.Calculated;
        }
    }
}
