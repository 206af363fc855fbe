using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.MacroStability.CSharpWrapper;
using Quarovan.MacroStability.CSharpWrapper.Input;

namespace Quarovan.StixFileWriter
{
    /// <summary>
    /// Contains static methods that are used for performing calculations.
    /// </summary>
    public static class PolygonUtils
    {
        /// <summary>
        /// Determines the safe centroid of a polygon.
        /// If the centroid is not inside the polygon, the center of an enclosing triangle
        /// is chosen, and checked for being inside the polygon and so on.
        /// If no centroid resides inside the polygon, the first point of the polygon is returned as centroid.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <returns>the safe centroid.</returns>
        public static Point2D DetermineSafeCentroid(List<Point2D> polygon)
        {
            var centroid = ComputeCentroid(polygon);
            if (IsPointInsidePolygon(centroid, polygon))
            {
                return centroid;
            }

            for (var i = 0; i < polygon.Count - 2; i++)
            {
                var triangle = new List<Point2D>
                {
                    new Point2D(polygon[i].X, polygon[i].Z),
                    new Point2D(polygon[i + 1].X, polygon[i + 1].Z),
                    new Point2D(polygon[i + 2].X, polygon[i + 2].Z)
                };
                centroid = ComputeCentroid(triangle);
                // The candidate is tested against the whole polygon.
                if (IsPointInsidePolygon(centroid, polygon))
                {
                    return centroid;
                }
            }

            // could not find anything
            return polygon[0];
        }

        internal static Point2D ComputeCentroid(List<Point2D> polygon)
        {
            if (polygon == null || polygon.Count < 3)
            {
                throw new ArgumentException("A polygon must have at least 3 curves.");
            }

            double A = 0.0f;
            double Cx = 0.0f; // aka Xs
            double Cz = 0.0f; // aka Ys
            int ii, n = polygon.Count();

            // loop all points
            for (ii = 0; ii < n; ii++)
            {
                Point2D P = polygon[ii];
                Point2D Pn = polygon[(ii + 1) % n];

                double det = P.X * Pn.Z - Pn.X * P.Z;
                A += det;
                Cx += (P.X + Pn.X) * det;
                Cz += (P.Z + Pn.Z) * det;
            }

            A /= 2.0f;
            Cx /= (6.0f * A);
            Cz /= (6.0f * A);

            return new Point2D(Cx, Cz);
        }

        internal static bool IsPointInsidePolygon(Point2D point, List<Point2D> polygon)
        {
            bool oddNodes = false;
            int len = polygon.Count;

            for (int i = 0, j = len - 1; i < len; i++)
            {
                if ((polygon[i].Z > point.Z) != (polygon[j].Z > point.Z)
                        && (point.X < (polygon[j].X - polygon[i].X) * (point.Z - polygon[i].Z)
                            / (polygon[j].Z - polygon[i].Z) + polygon[i].X))
                {
                    oddNodes = oddNodes == false;
                }

                j = i;
            }

            return oddNodes;
        }
    }
}
