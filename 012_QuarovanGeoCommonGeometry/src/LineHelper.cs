/*
 * Computes where a polyline crosses a circle given by centre and radius, segment by segment,
 * through Routines2D.IntersectCircleline. One variant first extends the polyline horizontally so
 * it spans the circle's full X range. Another only answers whether a single segment meets the
 * circle within an X interval.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Geo.Common.Geometry
{
    public static class LineHelper
    {
        public static List<Point2D> ExtendedSurfaceIntersectionPointsWithCircle(double xMid, double zMid, double radius, IList<Point2D> pointss)
        {
            // Points with NaN X are removed, and ToList makes a new list, so the inserts below
            // leave the caller's list unchanged.
            List<Point2D> points = pointss.Where(p => !Double.IsNaN(p.X)).ToList();//Remove Infinity,- infinity and Nan in input points
            if (points.Count >= 2)
            {
                Double minX = xMid - radius;
                Double maxX = xMid + radius;

                Point2D firstPoint = points[0];
                // The first and last points are treated as the left and right ends. Example:
                // centre X 10 with radius 5 and first point (7, 2) prepends (5, 2). A last point
                // at X 13 appends a point at X 15 with that last point's Z.
                if (minX < firstPoint.X)
                {
                    points.Insert(0, new Point2D { X = minX, Z = firstPoint.Z });
                }

                Point2D lastPoint = points[points.Count - 1];

                if (maxX > lastPoint.X)
                {
                    points.Insert(points.Count, new Point2D { X = maxX, Z = lastPoint.Z });
                }
            }

            return IntersectionPointsWithCircle(xMid, zMid, radius, points);
        }

        public static List<Point2D> IntersectionPointsWithCircle(double xMid, double zMid, double radius, IList<Point2D> points)
        {
            var listWithIntersectionPoints = new List<Point2D>();

            // Intersections are appended in segment order, and fewer than two points give an empty
            // list.
            if (points.Count >= 2)
            {
                for (int i = 0; i < points.Count - 1; i++)
                {
                    var point1 = points[i];
                    var point2 = points[i + 1];

                    if (Math.Max(point1.X, point2.X) < xMid - radius || Math.Min(point1.X, point2.X) > xMid + radius || // line segment is to the left, right, bottom or top, hence cannot be in reach of circle center
                        Math.Max(point1.Z, point2.Z) < zMid - radius || Math.Min(point1.Z, point2.Z) > zMid + radius)
                    {
                        continue;
                    }

                    var line = new Line { BeginPoint = point1, EndPoint = point2 };
                    listWithIntersectionPoints.AddRange(Intersect_Circle_line(xMid, zMid, radius, line));
                }
            }

            return listWithIntersectionPoints;
        }

        /// <summary>
        /// IntersectCircleLine
        /// </summary>
        /// <param name="xm"></param>
        /// <param name="zm"></param>
        /// <param name="radius"></param>
        /// <param name="line"></param>
        /// <param name="minX">min circle X coordinate</param>
        /// <param name="maxX">max circle X coordinate</param>
        /// <returns></returns>
        public static bool IntersectCircleLine(double xm, double zm, double radius, Line line, double minX, double maxX)
        {
            bool flag = false;
            List<Point2D> listWithIntersectionPoints;

            listWithIntersectionPoints = Intersect_Circle_line(xm, zm, radius, line);
            for (int i = 0; i < listWithIntersectionPoints.Count; i++)
            {
                // minX and maxX may come in either order, and the interval includes its bounds.
                // One intersection within it is enough to return true.
                if (listWithIntersectionPoints[i].X >= Math.Min(maxX, minX) && listWithIntersectionPoints[i].X <= Math.Max(maxX, minX))
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }

        #region Private Methods

        /// <summary>
        /// Intersect_Circle_line
        /// </summary>
        /// <param name="xm"></param>
        /// <param name="ym"></param>
        /// <param name="r"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        private static List<Point2D> Intersect_Circle_line(double xm, double ym, double r, Line line)
        {            
            // Routines2D takes both X coordinates first, then both Z coordinates.
            return Routines2D.IntersectCircleline(xm, ym, r, line.BeginPoint.X, line.EndPoint.X, line.BeginPoint.Z, line.EndPoint.Z);
        }

        #endregion

    }
}
