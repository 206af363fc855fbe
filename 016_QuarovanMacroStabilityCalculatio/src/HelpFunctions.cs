/*
 * Plane-geometry helpers for the macro-stability calculation, working on a surface line stored as
 * the ordered CalcPoints of a GeometryPointString, with Z as the vertical axis. They measure or
 * step a distance along that line, intersect segments with segments or with a circle, interpolate,
 * and find distances from a point to a line. The distance and stepping routines rely on one
 * private lookup that maps a point to the first segment containing it, within a tolerance of
 * 0.0001. That lookup takes the previous point's X as the lower bound and the next point's X as
 * the upper bound, so it only matches segments whose points run in rising X. All members are
 * static and share no state.
 */
using System;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.MacroStability.Calculation
{
    /// <summary>
    /// Static-only class: callers reach every helper through HelpFunctions without creating an
    /// instance.
    /// </summary>
    public static class HelpFunctions
    {
        /// <summary>
        /// Calculates the signed distance between two points along the surface line.
        /// </summary>
        /// <param name="startPoint">A point located on the <paramref name="surfaceLine"/>.</param>
        /// <param name="endPoint">A point located on the <paramref name="surfaceLine"/>.</param>
        /// <param name="surfaceLine">Line describing the geometry of the surface.</param>
        public static double GetSignedDistanceOnBoundary(Point2D startPoint, Point2D endPoint, GeometryPointString surfaceLine)
        {
            // The sign follows only the X order of the two points. For a non-vertical pair the
            // private distance routine swaps the points so that it always measures left to right.
            if (startPoint.X < endPoint.X)
            {
                return GetDistanceOnBoundary(startPoint, endPoint, surfaceLine);
            }
            return -GetDistanceOnBoundary(startPoint, endPoint, surfaceLine);
        }

        /// <summary>
        /// Walks from oldPoint along the CalcPoints, forward for a positive aDistance and backward
        /// for a negative one, and writes the point found at that path length into newPoint. If
        /// oldPoint lies on no segment, or the distance runs past the end of the line, newPoint is
        /// left unchanged. Example with points (0,0),(3,4),(6,4), oldPoint (0,0) and aDistance 7:
        /// the first segment adds 5, leaving 2 of the 3-long second segment, so newPoint becomes
        /// (5,4).
        /// </summary>
        public static void GetPointOnBoundaryAtDistance(ref Point2D newPoint, Point2D oldPoint, double aDistance, GeometryPointString aSurface)
        {
            int curvenr;
            double comparedistance = 0;
            int numberPointsInSurface = aSurface.CalcPoints.Count;
            int i;
            double xcurr;
            double zCurr;
            double part;

            curvenr = GetCurveNumberFromPoint(oldPoint, aSurface);
            // found serves as the loop flag: it starts as "oldPoint is on a segment" and is
            // cleared once newPoint has been set.
            bool found = curvenr > 0;
            // i is the index of the segment's end point, so a forward walk heads for CalcPoints[i]
            // and a backward walk for CalcPoints[i - 1].
            i = curvenr;
            xcurr = oldPoint.X;
            zCurr = oldPoint.Z;
            
            if (aDistance >= 0)
            {
                while (found && i < numberPointsInSurface)
                {
                    double helpDistance = Distance2D(xcurr, zCurr, aSurface.CalcPoints[i].X, aSurface.CalcPoints[i].Z);
                    // The test is strict. When the remaining distance equals the segment length
                    // exactly, the walk moves on, and the next segment then gives part 0, which
                    // puts newPoint on the vertex.
                    if (helpDistance > (aDistance - comparedistance))
                    {
                        // part is the fraction of the current piece still to travel, always in [0,
                        // 1).
                        part = (aDistance - comparedistance)/helpDistance;
                        newPoint.X = xcurr + part*(aSurface.CalcPoints[i].X - xcurr);
                        newPoint.Z = zCurr + part*(aSurface.CalcPoints[i].Z - zCurr);
                        found = false;
                    }
                    else
                    {
                        comparedistance = comparedistance + helpDistance;
                        xcurr = aSurface.CalcPoints[i].X;
                        zCurr = aSurface.CalcPoints[i].Z;
                        i++;
                    }
                }
            }
            else
            {
                // The backward branch mirrors the forward one on the absolute distance, stepping
                // toward CalcPoints[i - 1] and decreasing i. It stops at index 0.
                aDistance = -aDistance;
                while (found && i > 0)
                {
                    var helpDistance = Distance2D(xcurr, zCurr, aSurface.CalcPoints[i - 1].X, aSurface.CalcPoints[i - 1].Z);
                    if (helpDistance > (aDistance - comparedistance))
                    {
                        part = (aDistance - comparedistance) / helpDistance;
                        newPoint.X = xcurr + part * (aSurface.CalcPoints[i - 1].X - xcurr);
                        newPoint.Z = zCurr + part * (aSurface.CalcPoints[i - 1].Z - zCurr);
                        found = false;
                    }
                    else
                    {
                        comparedistance = comparedistance + helpDistance;
                        xcurr = aSurface.CalcPoints[i - 1].X;
                        zCurr = aSurface.CalcPoints[i - 1].Z;
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Intersects segment 1-2 with segment 3-4 using parameters t1 and t2 along each one. It
        /// returns true, with the point in xs/ys, only when both parameters lie in [0, 1];
        /// otherwise xs and ys stay 0.
        /// </summary>
        public static bool IntersectLines(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, out double xs, out double ys)
        {
            bool IntersectLinesRet = false;
            const double eps = 1e-10;
            xs = 0;
            ys = 0;
            double dx12 = x2 - x1;
            double dy12 = y2 - y1;
            double dx34 = x4 - x3;
            double dy34 = y4 - y3;
            // This is the 2D cross product of the two directions. A magnitude at or below 1e-10
            // means the segments are parallel or degenerate, and the method returns false.
            double denominator = (dy12*dx34 - dx12*dy34);
            double t1;
            if (Math.Abs(denominator) > eps)
            {
                // Example: for (0,0)-(2,2) and (0,2)-(2,0) the denominator is 8 and t1 = 4/8 =
                // 0.5. t2 also comes out as 0.5, giving the intersection (1,1).
                t1 = ((x1 - x3)*dy34 + (y3 - y1)*dx34)/denominator;
                if ((t1 >= 0.0) && (t1 <= 1.0))
                {
                    double t2 = ((x3 - x1)*dy12 + (y1 - y3)*dx12)/-denominator;
                    if ((t2 >= 0.0) && (t2 <= 1.0))
                    {
                        IntersectLinesRet = true;
                        xs = x1 + t1*dx12; // Intersection
                        ys = y1 + t1*dy12; // points   
                    }
                }
            }
            return IntersectLinesRet;
        }

        /// <summary>
        /// The parameter order is x1, x2, y1, y2, not the usual point order. ns returns the number
        /// of intersections (0 to 2) inside the segment. Slots that are not filled return 0.
        /// </summary>
        public static void IntersectCircleWithLine(double xm, double ym, double r, double x1, double x2, double y1,
                                                   double y2, out int ns, out double xs1, out double ys1, out double xs2,
                                                   out double ys2)
        {
            // The arrays are 1-based: index 0 is never written, and ns is incremented before each
            // store.
            var xss = new double[3];
            var yss = new double[3];
            // Coefficients of the quadratic equation
            //    0 = A*t^2 + B*t + C
            // where t is the parameter along the line segment.
            ns = 0;

            double dx12 = x2 - x1;
            double ca = x1 - xm;
            double dy12 = y2 - y1;
            double cb = y1 - ym;
            // A segment shorter than 1e-8 in both X and Y is treated as a single point, handled in
            // the else branch below.
            if (Math.Abs(dx12) > 1e-8 || Math.Abs(dy12) > 1e-8)
            {
                double qa = dx12*dx12 + dy12*dy12;
                double qb = 2*(dx12*ca + dy12*cb);
                double qc = ca*ca + cb*cb - r*r;
                var qd = qb*qb - 4*qa*qc; // D = B*B - 4*A*C
                // Above the 1e-8 band there are two roots. Inside it the line is tangent and gives
                // one root. Below it there is no intersection.
                if (qd > 1e-8) // Make sure there's at least one real solution.
                {
                    // The larger root comes first. Example: centre (0,0), r 5, segment
                    // (-10,3)-(10,3) gives qa 400, qb -400, qc 84 and sqrt(qd) 160. The roots are
                    // t = 0.7, giving (4,3), and t = 0.3, giving (-4,3).
                    double t = (-qb + Math.Sqrt(qd))/(2*qa);
                    // A root counts only if it lies on the segment, with a slack of 1e-8 at both
                    // ends.
                    if (t >= -1e-8 && t <= 1.00000001)
                    {
                        ns++;
                        xss[ns] = x1 + t*dx12; // Intersection
                        yss[ns] = y1 + t*dy12; // points             
                    }
                    t = (-qb - Math.Sqrt(qd))/(2*qa);
                    if (t >= -1e-8 && t <= 1.00000001)
                    {
                        ns++;
                        xss[ns] = x1 + t*dx12; // Intersection
                        yss[ns] = y1 + t*dy12; // points             
                    }
                }
                else
                {
                    if (Math.Abs(qd) <= 1e-8)
                    {
                        double t = -qb/(2*qa);
                        if (t >= -1e-8 && t <= 1.00000001)
                        {
                            ns++;
                            xss[ns] = x1 + t*dx12; // Intersection
                            yss[ns] = y1 + t*dy12; // points
                        }
                    }
                }
            }
            else
            {
                // For a point-like segment, it counts as one intersection when its distance to the
                // centre matches r within 1e-8 on the squared values.
                if (Math.Abs(ca*ca + cb*cb - r*r) < 1e-8)
                {
                    ns++;
                    xss[ns] = x1;
                    yss[ns] = y1;
                }
            }

            // Copy the calculated values
            xs1 = xss[1];
            ys1 = yss[1];
            xs2 = xss[2];
            ys2 = yss[2];
        }

        /// <summary>
        /// Same quadratic as IntersectCircleWithLine, applied to the segment from CalcPoints[0] to
        /// CalcPoints[1]; any further points are ignored.
        /// </summary>
        public static GeometryPointString GetIntersectionPointsCircleAndLine(Circle circle, GeometryPointString pointString)
        {
            // Coefficients of the quadratic equation
            //    0 = A*t^2 + B*t + C
            // where t is the parameter along the line segment.
            var xss = new double[3];
            var yss = new double[3];
            var ns = 0;
            
            double dx12 = pointString.CalcPoints[1].X - pointString.CalcPoints[0].X;
            double ca = pointString.CalcPoints[0].X - circle.Xcentre;
            double dy12 = pointString.CalcPoints[1].Z - pointString.CalcPoints[0].Z;
            double cb = pointString.CalcPoints[0].Z - circle.Zcentre;
            if (Math.Abs(dx12) > 1e-8 || Math.Abs(dy12) > 1e-8)
            {
                double qa = dx12 * dx12 + dy12 * dy12;
                double qb = 2 * (dx12 * ca + dy12 * cb);
                double qc = ca * ca + cb * cb - circle.Radius * circle.Radius;
                double qd = qb * qb - 4 * qa * qc; // D = B*B - 4*A*C
                if (qd > 1e-8) // Make sure there's at least one real solution.
                {
                    double t = (-qb + Math.Sqrt(qd)) / (2 * qa);
                    if (t >= -1e-8 && t <= 1.00000001)
                    {
                        ns++;
                        xss[ns] = pointString.CalcPoints[0].X + t * dx12; // Intersection
                        yss[ns] = pointString.CalcPoints[0].Z + t * dy12; // points             
                    }
                    t = (-qb - Math.Sqrt(qd)) / (2 * qa);
                    if (t >= -1e-8 && t <= 1.00000001)
                    {
                        ns++;
                        xss[ns] = pointString.CalcPoints[0].X + t * dx12; // Intersection
                        yss[ns] = pointString.CalcPoints[0].Z + t * dy12; // points             
                    }
                }
                else
                {
                    if (Math.Abs(qd) <= 1e-8)
                    {
                        double t = -qb / (2 * qa);
                        if (t >= -1e-8 && t <= 1.00000001)
                        {
                            ns++;
                            xss[ns] = pointString.CalcPoints[0].X + t * dx12; // Intersection
                            yss[ns] = pointString.CalcPoints[0].Z + t * dy12; // points
                        }
                    }
                }
            }
            else
            {
                if (Math.Abs(ca * ca + cb * cb - circle.Radius * circle.Radius) < 1e-8)
                {
                    ns++;
                    xss[ns] = pointString.CalcPoints[0].X;
                    yss[ns] = pointString.CalcPoints[0].Z;
                }
            }

            // The result always holds exactly two points. Any intersection that was not found is
            // returned as (0,0), so callers must tell real points from fill by their range, not by
            // Count.
            GeometryPointString points =new GeometryPointString();
            Point2D point1 = new Point2D(xss[1],yss[1]);
            Point2D point2 = new Point2D(xss[2], yss[2]);
            points.CalcPoints.Add(point1);
            points.CalcPoints.Add(point2);
            return points;
        }

        public static double Distance2D(double x1, double z1, double x2, double z2)
        {
            double dx = x1 - x2;
            double dz = z1 - z2;
            return Math.Sqrt(dx*dx + dz*dz);
        } // Distance2D

        /// <summary>
        /// Linear interpolation at xi between (xs,ys) and (xe,ye), which extrapolates outside that
        /// range. Example: (0,1),(4,3) at xi 1 gives 1 + 2*0.25 = 1.5.
        /// </summary>
        public static double LinInpolY(double xs, double ys, double xe, double ye, double xi)
        {
            double LinInpolYRet;
            // When both X values coincide within 1e-15, the slope is undefined, so the mean of the
            // two Y values is returned.
            if (Math.Abs(xe - xs) < 1e-15)
            {
                LinInpolYRet = (ye + ys)*0.5;
            }
            else
            {
                LinInpolYRet = ys + (ye - ys)*((xi - xs)/(xe - xs));
            }
            return LinInpolYRet;
        } // LinInpolY

        /// <summary>
        /// Returns the first pair of consecutive CalcPoints whose X values differ by less than
        /// 5e-4, as a two-point line, or an empty GeometryPointString if there is none.
        /// </summary>
        public static GeometryPointString FindVerticalLine(GeometryPointString surfaceLine)
        {
            //A vertical line will be seen as a line from a point on the surface line to the first below with the same x-coordinates
            GeometryPointString verticalLine = new GeometryPointString();

            for (int sl = 0; sl < surfaceLine.CalcPoints.Count - 1; sl++)
            {
                var vertX = surfaceLine.CalcPoints[sl].X;
                var vertZ = surfaceLine.CalcPoints[sl].Z;
                var vert2X = surfaceLine.CalcPoints[sl + 1].X;
                var vert2Z = surfaceLine.CalcPoints[sl + 1].Z;
                if (Math.Abs(vertX - vert2X) < 5e-4)
                {
                    verticalLine.CalcPoints.Add(new Point2D(vertX, vertZ));
                    // The lower point reuses the upper point's X, so the returned line is exactly
                    // vertical.
                    verticalLine.CalcPoints.Add(new Point2D(vertX, vert2Z));
                    break;
                }
            }
            return verticalLine;
        } // FindVerticalLine

        /// <summary>
        /// Gives Z on the lower half of the circle at x. Example: centre (0,10), r 5, x 3 gives 10
        /// - sqrt(16) = 6.
        /// </summary>
        public static double GetZatXOnCircle(double x, double xCentre, double zCentre, double radius)
        {
            try
            {
                double deltaX = xCentre - x;
                double helpValue = (radius * radius - deltaX * deltaX);

                // When x lies at or beyond the circle's side (helpValue at most 1e-6), the centre
                // Z is returned instead of a square root.
                return helpValue <= 1e-6 ? zCentre : zCentre - Math.Sqrt(helpValue);
            }
            catch
            {
                return zCentre;
            }
        }
        
        /// <summary>
        /// Convenience overload that discards the closest point.
        /// </summary>
        public static double GetDistanceToLine(Point2D pt, Point2D p1, Point2D p2, bool isSegment)
        {
            Point2D closest;
            return GetDistanceToLine(pt, p1, p2, isSegment, out closest);
        }

        /// <summary>
        /// Projects pt onto the line through p1 and p2. When isSegment is true, the projection is
        /// clamped to the end points. The distance to that closest point is returned.
        /// </summary>
        public static double GetDistanceToLine(Point2D pt, Point2D p1, Point2D p2, bool isSegment, out Point2D closest)
        {
            //http://stackoverflow.com/questions/849211/shortest-distance-between-a-point-and-a-line-segment

            double dx = p2.X - p1.X;
            double dz = p2.Z - p1.Z;
            // When p1 and p2 coincide within 1e-3 on both axes, the distance to p1 is used, which
            // avoids dividing by a near-zero length.
            if (dx.AlmostZero(1e-3) && dz.AlmostZero(1e-3))
            {
                // It's a point not a line segment.
                closest = p1;
                dx = pt.X - p1.X;
                dz = pt.Z - p1.Z;
                return Math.Sqrt(dx * dx + dz * dz);
            }

            // Calculate the t that minimizes the distance.
            double t1 = ((pt.X - p1.X) * dx + (pt.Z - p1.Z) * dz) / (dx * dx + dz * dz);

            // See if this represents one of the segment's
            // end points or a point in the middle.
            if (t1 < 0 & isSegment)
            {
                // Example: p1 (0,0), p2 (4,0), pt (6,3) gives t1 = 24/16 = 1.5, so as a segment
                // the closest point is p2 at distance about 3.606. As an infinite line it would be
                // (6,0) at distance 3.
                closest = new Point2D(p1.X, p1.Z);
                dx = pt.X - p1.X;
                dz = pt.Z - p1.Z;
            }
            else if (t1 > 1 & isSegment)
            {
                closest = new Point2D(p2.X, p2.Z);
                dx = pt.X - p2.X;
                dz = pt.Z - p2.Z;
            }
            else
            {
                // Reached for 0 ≤ t1 ≤ 1, or for any t1 when isSegment is false.
                closest = new Point2D(p1.X + t1 * dx, p1.Z + t1 * dz);
                dx = pt.X - closest.X;
                dz = pt.Z - closest.Z;
            }

            return Math.Sqrt(dx * dx + dz * dz);
        }



        /// <summary>
        /// Gets the curve number from point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="surface">The surface.</param>
        /// <returns>Integer containing the curvenumber containing the point.</returns>
        private static int GetCurveNumberFromPoint(Point2D point, GeometryPointString surface)
        {
            // The value -1 (not found) is what callers test with "> 0". A match returns i, which
            // ranges from 1 to Count - 1.
            int number = -1; // geen gevonden

            for (int i = 1; i < surface.CalcPoints.Count; i++)
            {
                // The first segment wins, so a point on a shared vertex is assigned to the earlier
                // segment. Z is checked against the segment's Z range, which lets vertical
                // segments match.
                if ((point.X >= (surface.CalcPoints[i - 1].X - 0.0001)) && (point.X <= (surface.CalcPoints[i].X + 0.0001))
                    && (point.Z >= (Math.Min(surface.CalcPoints[i - 1].Z, surface.CalcPoints[i].Z) - 0.0001))
                    && (point.Z <= (Math.Max(surface.CalcPoints[i - 1].Z, surface.CalcPoints[i].Z)+0.0001)))
                {
                    number = i;
                    break;
                }
            }
            return number;
        }

        /// <summary>
        /// Returns the length along the surface line between the two points, always measured left
        /// to right. It returns 0 when either point lies on no segment.
        /// </summary>
        private static double GetDistanceOnBoundary(Point2D startPoint, Point2D endPoint, GeometryPointString surface)
        {
            double result = 0;
            int endCurve = 0;
            Point2D start = startPoint;
            Point2D end = endPoint;

            // For points within 0.001 in X, the difference in Z is returned directly, so this
            // result can be negative.
            bool isVerticalLine = Math.Abs(startPoint.X - endPoint.X) < 0.001d;
            if (isVerticalLine)
            {
                result = endPoint.Z - startPoint.Z;
            }
            else
            {
                if (startPoint.X > endPoint.X)
                {
                    start = endPoint;
                    end = startPoint;
                }

                var startCurve = GetCurveNumberFromPoint(start, surface);
                var somethingFound = startCurve > 0;

                if (somethingFound)
                {
                    endCurve = GetCurveNumberFromPoint(end, surface);
                    // The end must lie on the same segment as the start or on a later one;
                    // otherwise the result stays 0.
                    somethingFound = (endCurve >= startCurve) && (endCurve <= surface.CalcPoints.Count);
                }

                if (somethingFound)
                {
                    if (startCurve == endCurve)
                    {
                        result = Distance2D(start.X, start.Z, end.X, end.Z);
                    }
                    else
                    {
                        // Sums three parts: start to the end vertex of its own segment, every
                        // whole segment in between, and the start vertex of the end segment to
                        // end. Example with points (0,0),(3,4),(6,4): from (0,0) to (5,4) this
                        // gives 5 + 2 = 7.
                        result = Distance2D(start.X, start.Z, surface.CalcPoints[startCurve].X,
                                            surface.CalcPoints[startCurve].Z);
                        for (var i = (startCurve + 1); i < endCurve; i++)
                        {
                            result = result +
                                     Distance2D(surface.CalcPoints[i].X, surface.CalcPoints[i].Z,
                                                surface.CalcPoints[i - 1].X,
                                                surface.CalcPoints[i - 1].Z);
                        }
                        result = result + Distance2D(surface.CalcPoints[endCurve - 1].X, 
                            surface.CalcPoints[endCurve - 1].Z, end.X, end.Z);
                    }
                }
            }
            return result;
        }
    }
}
