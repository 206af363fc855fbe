using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Static 2D helpers working in the X-Z plane. Comparisons use an absolute tolerance, so
    /// results depend on the scale of the coordinates passed in.
    /// </summary>
    public static class Routines2D
    {
        /// <summary>
        /// Determines if two lines intersect exclusively and also provides the intersection point.
        /// </summary>
        /// <param name="point1X">X-coordinate of begin point 1.</param>
        /// <param name="point1Z">Z-coordinate of begin point 1.</param>
        /// <param name="point2X">X-coordinate of end point 1.</param>
        /// <param name="point2Z">Z-coordinate of end point 1.</param>
        /// <param name="point3X">X-coordinate of begin point 2.</param>
        /// <param name="point3Z">Z-coordinate of begin point 2.</param>
        /// <param name="point4X">X-coordinate of end point 2.</param>
        /// <param name="point4Z">Z-coordinate of end point 2.</param>
        /// <param name="intersectionPoint">Intersection point in 2D</param>
        /// <returns></returns>
        public static LineIntersection DetermineIf2DLinesIntersectStrickly
            (double point1X, double point1Z, double point2X, double point2Z, double point3X,
            double point3Z, double point4X, double point4Z, out Point2D intersectionPoint)
        {
            // Uses the fixed tolerance cEpsilon for both the segment test and the endpoint test,
            // so callers cannot loosen it.
            return DetermineIf2DLinesIntersectStrickly
                (point1X, point1Z, point2X, point2Z, point3X, point3Z, point4X,
                point4Z, out intersectionPoint, cEpsilon);
        }

        /// <summary>
        /// Absolute tolerance in coordinate units, shared by the parallel test and the segment
        /// containment tests.
        /// </summary>
        private const double cEpsilon = 0.0001;

        /// <summary>
        /// Holds the implicit line form A*x + B*z = C. X is A, Y is B (the z coefficient) and Z is
        /// C, so Y does not mean a y coordinate here.
        /// </summary>
        private struct LineConstant
        {
            public double X;
            public double Y;
            public double Z;
        }

        /// <summary>
        /// Determines if two 2D lines intersect. The intersection points is made available as output.
        /// This method extrapolates the line if they don't intersect exclusively.
        /// </summary>
        /// <param name="aLine1Constant">Constant equation of line.</param>
        /// <param name="aLine2Constant">Constant equation of line.</param>
        /// <param name="aIntersectionPoint">Intersection point.</param>
        /// <returns></returns>
        private static LineIntersection DetermineIf2DLinesIntersectWithExtrapolation(
            LineConstant aLine1Constant, LineConstant aLine2Constant, out Point2D aIntersectionPoint)
        {
            // Starts at the origin so the out parameter is assigned on every path. On the parallel
            // path it is set to null instead.
            aIntersectionPoint = new Point2D(0.0, 0.0);
            var iLine1NormalX = aLine1Constant.X;
            var iLine1NormalZ = aLine1Constant.Y;
            var iLine1Constant = aLine1Constant.Z;
            var iLine2NormalX = aLine2Constant.X;
            var iLine2NormalZ = aLine2Constant.Y;
            var iLine2Constant = aLine2Constant.Z;

            // Check if lines are parallel.
            if (AreLinesParallel(iLine1NormalX,
                                 iLine2NormalX, iLine1NormalZ, iLine2NormalZ, cEpsilon))
            {
                aIntersectionPoint = null;
                return LineIntersection.Parallel;
            }

            // Despite its name this is the X of the intersection, found by Cramer's rule. Example:
            // lines z = x (A=1, B=-1, C=0) and z = 2 - x (A=-1, B=-1, C=-2) give x = (-1*0 -
            // -1*-2) / (1*-1 - -1*-1) = -2 / -2 = 1.
            var iDeterminant = (iLine2NormalZ * iLine1Constant - iLine1NormalZ * iLine2Constant)
                             / (iLine1NormalX * iLine2NormalZ - iLine2NormalX * iLine1NormalZ);

            // The Z of the intersection from the same system, written with the negated
            // denominator. For the example above, z = (0*-1 - -2*1) / (-1*-1 - 1*-1) = 2 / 2 = 1.
            var iIntersectionPointZ = (iLine1Constant * iLine2NormalX - iLine2Constant * iLine1NormalX)
                                     / (iLine2NormalX * iLine1NormalZ - iLine1NormalX * iLine2NormalZ);

            aIntersectionPoint.X = iDeterminant;
            aIntersectionPoint.Z = iIntersectionPointZ;
            return LineIntersection.Intersects;
        }

        /// <summary>
        /// Determines if two 2D lines intersect. The intersection points is made available as output.
        /// </summary>
        /// <param name="point1X">X-coordinate of begin point 1.</param>
        /// <param name="point1Z">Z-coordinate of begin point 1.</param>
        /// <param name="point2X">X-coordinate of end point 1.</param>
        /// <param name="point2Z">Z-coordinate of end point 1.</param>
        /// <param name="point3X">X-coordinate of begin point 2.</param>
        /// <param name="point3Z">Z-coordinate of begin point 2.</param>
        /// <param name="point4X">X-coordinate of end point 2.</param>
        /// <param name="point4Z">Z-coordinate of end point 2.</param>
        /// <param name="intersectionPoint">Intersection point in 2D</param>
        /// <param name="tolerance">Tolerance to take into account when intersecting the lines.</param>
        /// <returns></returns>
        private static LineIntersection DetermineIf2DLinesIntersectStrickly
            (double point1X, double point1Z, double point2X, double point2Z, double point3X,
            double point3Z, double point4X, double point4Z, out Point2D intersectionPoint, double tolerance)
        {
            // The constants are not normalised, so the parallel test below compares a cross
            // product of unscaled direction lengths against cEpsilon. Long segments therefore need
            // a smaller angle to count as parallel.
            var iLine1Constant = CalculateNormalLineConstants(point1X, point1Z, point2X, point2Z);
            var iLine2Constant = CalculateNormalLineConstants(point3X, point3Z, point4X, point4Z);

            // Gets the point where the infinite lines cross. The two containment checks below
            // reduce this to a crossing of the segments themselves.
            var iIntersection = DetermineIf2DLinesIntersectWithExtrapolation(iLine1Constant, iLine2Constant,
                                                                             out intersectionPoint);
            if (iIntersection == LineIntersection.Intersects)
            {
                //check if the intersection lies within the two linesegments
                if (!(DoesPointExistInLine(point1X, point1Z, point2X, point2Z,
                                           intersectionPoint.X, intersectionPoint.Z, tolerance) &&
                      DoesPointExistInLine(point3X, point3Z, point4X, point4Z,
                                           intersectionPoint.X, intersectionPoint.Z, tolerance)))
                {
                    // A crossing outside either segment is reported as NoIntersection with a null
                    // point, never with the extrapolated point.
                    intersectionPoint = null;
                    iIntersection = LineIntersection.NoIntersection;
                }
            }
            else if ((iIntersection == LineIntersection.Parallel) &&
                     (!DoLinesAtLeastPartialyOverlap(
                         point1X, point1Z, point2X, point2Z, point3X, point3Z, point4X, point4Z, tolerance)))
            {
                //only check for these four special cases if the linesegments are parallel and they are not partially overlapping
                //but due to the distance there is no intersection point

                //start of line1 is in line2
                if (DetermineIfPointsCoincide(point1X, point1Z, point3X, point3Z, tolerance) ||
                    DetermineIfPointsCoincide(point1X, point1Z, point4X, point4Z, tolerance))
                {
                    // Parallel segments that only touch end to end return that shared endpoint.
                    // Collinear segments that overlap over a length stay Parallel with a null
                    // point.
                    intersectionPoint = new Point2D(point1X, point1Z);
                    iIntersection = LineIntersection.Intersects;
                }

                //end of line1 is in line2
                if (DetermineIfPointsCoincide(point2X, point2Z, point3X, point3Z, tolerance) ||
                    DetermineIfPointsCoincide(point2X, point2Z, point4X, point4Z, tolerance))
                {
                    // This runs after the start-point check, so when both endpoints coincide the
                    // end point of line 1 is the one returned.
                    intersectionPoint = new Point2D(point2X, point2Z);
                    iIntersection = LineIntersection.Intersects;
                }
            }
            return iIntersection;
        }

        /// <summary>
        /// Returns true when the point lies within tolerance of the segment, including a margin of
        /// tolerance past either end. A segment shorter than tolerance in both axes is treated as a
        /// single point.
        /// </summary>
        public static bool DoesPointExistInLine(double linePoint1X, double linePoint1Z, double linePoint2X,
            double linePoint2Z, double pointX, double pointZ, double tolerance)
        {
            if (Math.Abs(linePoint1X - linePoint2X) < tolerance &&
                Math.Abs(linePoint1Z - linePoint2Z) < tolerance)
            {
                // This covers a degenerate segment, where dividing by the length further down
                // would be near zero.
                var distance = Compute2DDistance(pointX, pointZ, linePoint1X, linePoint1Z);
                return distance < tolerance;
            }

            var xMax = Math.Max(linePoint1X, linePoint2X);
            var xMin = Math.Min(linePoint1X, linePoint2X);
            var zMax = Math.Max(linePoint1Z, linePoint2Z);
            var zMin = Math.Min(linePoint1Z, linePoint2Z);

            // Widens the bounding box so that points on a horizontal or vertical segment pass the
            // strict comparisons that follow.
            xMin -= tolerance;
            zMin -= tolerance;
            xMax += tolerance;
            zMax += tolerance;

            var pointextremeX = pointX;
            var pointextremeZ = pointZ;

            if (!(((pointextremeX > xMin) && (pointextremeX < xMax)) &&
                  ((pointextremeZ > zMin) && (pointextremeZ < zMax))))
            {
                return false;
            }

            // Builds the implicit line a*x + b*z + c = 0 through both endpoints. Dividing by the
            // segment length below turns the residual into a signed perpendicular distance.
            var aConstant = linePoint1Z - linePoint2Z;
            var bConstant = linePoint2X - linePoint1X;
            var cConstant = -(aConstant * linePoint1X + bConstant * linePoint1Z);

            // Example: the segment (0,0)-(2,0) gives a=0, b=2, c=0. For the point (1,0.00005) the
            // distance is 2*0.00005/2 = 0.00005, which is within a tolerance of 0.0001.
            var distancebetweenpointandline = ((aConstant * pointextremeX + bConstant * pointextremeZ + cConstant)) / Compute2DDistance(linePoint1X, linePoint1Z, linePoint2X, linePoint2Z);

            if (Math.Abs(distancebetweenpointandline) < tolerance)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Winding-angle test. It sums the signed angle each edge sweeps around the point, giving
        /// about ±2π when inside and about 0 when outside.
        /// </summary>
        public static PointInPolygon CheckIfPointIsInPolygon(GeometryLoop polygonInput, double x, double z)
        {
            // The returned list is extended in place at 201. Min and Max here throw on an empty
            // polygon before the Count check is reached.
            List<Point2D> aPolygon = polygonInput.GetLocalPoint2DList();

            // Bounding-box rejection is a cheap early exit. A point exactly on the box boundary
            // passes through to the full test.
            if (z < aPolygon.Min(p => p.Z) || z > aPolygon.Max(p => p.Z))
            {
                return PointInPolygon.OutsidePolygon;
            }

            if (x < aPolygon.Min(p => p.X) || x > aPolygon.Max(p => p.X))
            {
                return PointInPolygon.OutsidePolygon;
            }

            if (aPolygon.Count > 0)
            {
                // Repeats the first vertex so the loop also sweeps the closing edge back to the
                // start.
                aPolygon.Add(aPolygon[0]); // To close the polygon
            }

            int N = aPolygon.Count;

            if (N > 2)
            {
                // Translate so pnt is origin. Then we can check how much angle polygon spans.
                double dX = aPolygon[0].X - x;
                double dY = aPolygon[0].Z - z;
                double dXAbs = Math.Abs(dX);
                double dYAbs = Math.Abs(dY);

                // A point on a vertex counts as on the edge. Its angle would be undefined because
                // Atan2 is taken of a near-zero vector.
                if ((dXAbs < 10E-11) && (dYAbs < 10E-11))
                {
                    return (PointInPolygon.OnPolygonEdge);
                }

                double lastAngle = Math.Atan2(dY, dX);
                double angleSum = 0.0;

                for (int i = 1; i < N; i++)
                {
                    dX = aPolygon[i].X - x;
                    dY = aPolygon[i].Z - z;
                    dXAbs = Math.Abs(dX);
                    dYAbs = Math.Abs(dY);

                    if ((dXAbs < 10E-11) && (dYAbs < 10E-11))
                    {
                        return (PointInPolygon.OnPolygonEdge);
                    }

                    double currAngle = Math.Atan2(dY, dX);
                    double angleDelta = currAngle - lastAngle;

                    // Now convert angleDelta to the region -pi .. pi
                    if (angleDelta < -Math.PI)
                    {
                        // Atan2 jumps by 2π when an edge crosses the negative X axis. Wrapping
                        // into [-π, π] keeps each step as the smaller swept angle.
                        angleDelta = angleDelta + (2.0 * Math.PI);
                    }
                    if (angleDelta > Math.PI)
                    {
                        angleDelta = angleDelta - (2.0 * Math.PI);
                    }

                    // Poor man's check for point on EDGE. 
                    if (((Math.PI - angleDelta) < 10E-11) ||
                        ((Math.PI + angleDelta) < 10E-11))
                    {
                        return (PointInPolygon.OnPolygonEdge);
                    }

                    angleSum = angleSum + angleDelta;
                    lastAngle = currAngle;
                }

                // angleSum is in fact (2.0 * Math.PI)
                if ((angleSum > 0.95 * (2.0 * Math.PI)) ||
                    (angleSum < -0.95 * (2.0 * Math.PI)))
                {
                    return (PointInPolygon.InsidePolygon);
                }
            }

            return PointInPolygon.OutsidePolygon;
        }

        /// <summary>
        /// Intersecteers the circleline.
        /// </summary>
        /// <param name="aX">A x.</param>
        /// <param name="aY">A y.</param>
        /// <param name="aR">A r.</param>
        /// <param name="aX1">A x1.</param>
        /// <param name="aX2">A x2.</param>
        /// <param name="aY1">A y1.</param>
        /// <param name="aY2">A y2.</param>
        /// <returns></returns>
        public static List<Point2D> IntersectCircleline(double aX, double aY, double aR, double aX1, double aX2,
            double aY1, double aY2)
        {
            // Parameterises the segment as P(t) = P1 + t*(P2-P1), with t in [0,1] covering the
            // segment. Substituting into the circle equation gives a*t² + b*t + c = 0.
            var a1 = aX2 - aX1;
            var b1 = aX1 - aX;
            var d1 = aY2 - aY1;
            var e1 = aY1 - aY;
            var p = new List<Point2D>();

            if (Math.Abs(a1) > 1e-8 || Math.Abs(d1) > 1e-8)
            {
                // Example: centre (0,0), r=1 and the segment (-2,0)-(2,0) give a=16, b=-16, c=3.
                // Then d=64 and t = 0.75 or 0.25, which are the points (1,0) and (-1,0).
                var a = (a1 * a1) + (d1 * d1);
                var b = (2 * a1 * b1) + (2 * d1 * e1);
                var c = (b1 * b1) + (e1 * e1) - (aR * aR);

                var d = (b * b) - (4 * a * c);

                // Two roots. Each is kept only when its t lies on the segment, with 1e-8 slack at
                // both ends, so 0, 1 or 2 points can result.
                if (d > 1e-8)
                {
                    var t = (-b + Math.Sqrt(d)) / (2 * a);
                    if (t >= -1e-8 && t <= 1.00000001)
                    {
                        p.Add(new Point2D
                        {
                            X = aX1 + (t * a1),
                            Z = aY1 + (t * d1)
                        });
                    }

                    t = (-b - Math.Sqrt(d)) / (2 * a);
                    if (t >= -1e-8 && t <= 1.00000001)
                    {
                        p.Add(new Point2D
                        {
                            X = aX1 + (t * a1),
                            Z = aY1 + (t * d1)
                        });
                    }
                }
                else if (Math.Abs(d) <= 1e-8)
                {
                    var t = (-b) / (2 * a);
                    if (t >= -1e-8 && t <= 1.00000001)
                    {
                        p.Add(new Point2D
                        {
                            X = aX1 + (t * a1),
                            Z = aY1 + (t * d1)
                        });
                    }
                }
            }
            else
            {
                // A zero-length segment is a single point. It is returned only when that point
                // lies on the circle.
                if (Math.Abs(Math.Pow(b1, 2) + Math.Pow(e1, 2) - Math.Pow(aR, 2)) < 1e-8)
                {
                    p.Add(new Point2D
                    {
                        X = aX1,
                        Z = aY1
                    });
                }
            }
            return p;
        }
        #region Public methods
        /// <summary>
        /// Determines if two double are equal to a certain tolerance.
        /// </summary>
        /// <param name="x1"></param>
        /// <param name="x2"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool AreEqual(double x1, double x2, double tolerance)
        {
            return Math.Abs(x1 - x2) < tolerance;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Calculates the 2D distance.
        /// </summary>
        /// <param name="aX1">The a x1.</param>
        /// <param name="aY1">The a y1.</param>
        /// <param name="aX2">The a x2.</param>
        /// <param name="aY2">The a y2.</param>
        /// <returns></returns>
        public static double Compute2DDistance(double aX1, double aY1, double aX2, double aY2)
        {
            var xDiff = (aX1 - aX2);
            var yDiff = (aY1 - aY2);
            return Math.Sqrt((xDiff * xDiff) + (yDiff * yDiff));
        }

        /// <summary>
        /// Shoelace sum of (x2-x1)*(z2+z1) over the distinct points taken in order, closing back to
        /// the first point. A positive sum means clockwise when Z points up.
        /// </summary>
        public static Clockwise IsClockWise(IEnumerable<Point2D> aPolygon)
        {
            // Distinct removes duplicates, including the repeated closing vertex. Whether it
            // matches by coordinates depends on Point2D equality.
            var points = aPolygon.Distinct().ToArray();
            if (points.Length < 3)
            {
                return Clockwise.NotEnoughUniquePoints;
            }
            
            double sum = 0;

            int i;
            for (i = 0; i < points.Length - 1; i++)
            {
                var tmp = (points[i+1].X - points[i].X) * (points[i+1].Z + points[i].Z);
                sum += tmp;
            }
            
            // now the last:
            var last = (points[0].X - points[points.Length - 1].X) * (points[0].Z + points[points.Length - 1].Z);
            sum += last;
            
            int sgn = Math.Sign(sum);
            // An exactly zero area means the points are collinear. There is no tolerance, so
            // nearly collinear points still get a direction.
            if (sgn == 0)
                return Clockwise.PointsOnLine;

            if (sgn > 0)
                return Clockwise.IsClockwise;

            return Clockwise.AntiClockwise;
        }

        /// <summary>
        /// Angle in degrees, in [0, 360), turned counter-clockwise from the incoming leg to the
        /// outgoing leg around the intersection.
        /// </summary>
        public static double CalculateAngle(double x1, double z1, double x2, double z2,
                                            double xIntersection, double zIntersection)
        {
            var incoming = new Point2D(x1 - xIntersection, z1 - zIntersection);
            var outgoing = new Point2D(x2 - xIntersection, z2 - zIntersection);
            var angle = (Math.Atan2(outgoing.Z, outgoing.X) - Math.Atan2(incoming.Z, incoming.X)) *
                        (180/Math.PI);
            // The % operator keeps the sign of its left operand, so a negative result needs the
            // correction below. Example: -90 % 360 = -90, which becomes 270.
            angle %= 360;
            if (angle < 0)
            {
                angle += 360;
            }
            return angle;
        }

        /// <summary>
        /// Computes the cross product of incoming and outgoing for the polygon clockwise/anticlockwise evaluation.
        /// </summary>
        /// <param name="pointAx">Element 0 of incoming.</param>
        /// <param name="pointAy">Element 1 of incoming.</param>
        /// <param name="pointBx">Element 0 of outgoing.</param>
        /// <param name="pointBy">Element 1 of outgoing.</param>
        /// <returns></returns>
        private static double CrossProduct(double pointAx, double pointAy, double pointBx, double pointBy)
        {
            // The 2D cross product, which is zero for parallel vectors.
            return pointAx * pointBy - pointBx * pointAy;
        }

        /// <summary>
        /// Calculates normalized line constants.
        /// </summary>
        /// <param name="point1X">X-coordinate in meter of the begin point.</param>
        /// <param name="point1Z">Z-coordinate in meter of the begin point.</param>
        /// <param name="point2X">X-coordinate in meter of the end point.</param>
        /// <param name="point2Z">Z-coordinate in meter of the end point.</param>
        /// <returns></returns>
        private static LineConstant CalculateNormalLineConstants(double point1X, double point1Z,
                                                                 double point2X, double point2Z)
        {
            // Gives A = dz, B = -dx and C = A*x1 + B*z1 for the line A*x + B*z = C. These values
            // are not scaled to unit length.
            return new LineConstant
                {
                    X = (point2Z - point1Z),
                    Y = -(point2X - point1X),
                    Z = (((point2Z - point1Z) * point1X) - ((point2X - point1X) * point1Z))
                };
        }

        /// <summary>
        /// Determines if two 2D line segments, defined by their normal line constants are parallel.
        /// Do not use this method for 3D line segments.
        /// </summary>
        /// <param name="aLine1ConstantX">Value of constant A1 - the x-component of the normalized vector
        /// of line segment 1 orthogonal to the line segment itself</param>
        /// <param name="aLine2ConstantX">Value of constant A2 - the x-component of the normalized vector
        /// of line segment 2 orthogonal to the line segment itself</param>
        /// <param name="aLine1ConstantY">Value of constant B1 - the y-component of the normalized vector
        /// of line segment 1 orthogonal to the line segment itself</param>
        /// <param name="aLine2ConstantY">Value of constant B2 - the y-component of the normalized vector
        /// of line segment 2 orthogonal to the line segment itself</param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        private static bool AreLinesParallel(double aLine1ConstantX, double aLine2ConstantX,
                                             double aLine1ConstantY, double aLine2ConstantY, double tolerance)
        {
            // Arguments are passed as (A1, A2, B1, B2) to CrossProduct(ax, ay, bx, by), so this
            // computes A1*B2 - B1*A2, which is the cross product of the two normals.
            return ((Math.Abs(CrossProduct(aLine1ConstantX, aLine2ConstantX,
                                           aLine1ConstantY, aLine2ConstantY)) < tolerance));
        }

        /// <summary>
        /// Determines if two line segments intersect exclusively.
        /// </summary>
        /// <param name="point1X">X-coordinate of begin point 1.</param>
        /// <param name="point1Z">Z-coordinate of begin point 1.</param>
        /// <param name="point2X">X-coordinate of end point 1.</param>
        /// <param name="point2Z">Z-coordinate of end point 1.</param>
        /// <param name="point3X">X-coordinate of begin point 2.</param>
        /// <param name="point3Z">Z-coordinate of begin point 2.</param>
        /// <param name="point4X">X-coordinate of end point 2.</param>
        /// <param name="point4Z">Z-coordinate of end point 2.</param>
        /// <param name="tolerance">Tolerance to take into account when intersecting the lines.</param>
        /// <returns></returns>
        private static bool DoLinesAtLeastPartialyOverlap(double point1X, double point1Z, double point2X,
                                                          double point2Z, double point3X, double point3Z,
                                                          double point4X, double point4Z, double tolerance)
        {
            // This overload receives eight coordinates and normalises the directions first. A
            // unit-length cross product makes the tolerance here act on the angle between the
            // lines.
            var atLeastPartialyOverlap = AreLinesParallel(point1X, point1Z, point2X, point2Z,
                                                          point3X, point3Z, point4X, point4Z, tolerance);

            if (!atLeastPartialyOverlap)
            {
                return false;
            }

            //dubbel check if the lines are really next to each other:

            //if the x coordinates doesn't match they just can not overlap totally!
            if (Math.Abs(point1X - point2X) < Double.Epsilon)
            {
                var bigZ = Math.Max(point1Z, point2Z);
                var smallZ = Math.Min(point1Z, point2Z);
                var bigZ2 = Math.Max(point3Z, point4Z);
                var smallZ2 = Math.Min(point3Z, point4Z);

                // Segments that only touch at an endpoint count as not overlapping. This lets the
                // caller report the shared endpoint instead.
                if (bigZ <= smallZ2 || smallZ >= bigZ2)
                {
                    atLeastPartialyOverlap = false;
                }
            }
            else
            {
                var bigX = Math.Max(point1X, point2X);
                var smallX = Math.Min(point1X, point2X);
                var bigX2 = Math.Max(point3X, point4X);
                var smallX2 = Math.Min(point3X, point4X);

                if (bigX <= smallX2 || smallX >= bigX2)
                {
                    atLeastPartialyOverlap = false;
                }
            }

            return atLeastPartialyOverlap;
        }

        /// <summary>
        /// Determines if two line segments, defined by their constant components are parallel.
        /// </summary>
        /// <param name="point1X">X-coordinate of begin point 1.</param>
        /// <param name="point1Z">Z-coordinate of begin point 1.</param>
        /// <param name="point2X">X-coordinate of end point 1.</param>
        /// <param name="point2Z">Z-coordinate of end point 1.</param>
        /// <param name="point3X">X-coordinate of begin point 2.</param>
        /// <param name="point3Z">Z-coordinate of begin point 2.</param>
        /// <param name="point4X">X-coordinate of end point 2.</param>
        /// <param name="point4Z">Z-coordinate of end point 2.</param>
        /// <param name="tolerance">Tolerance to take into account when intersecting the lines.</param>
        /// <returns></returns>
        private static bool AreLinesParallel(double point1X, double point1Z, double point2X, double point2Z,
                                             double point3X, double point3Z, double point4X, double point4Z,
                                             double tolerance)
        {
            var iLineDeltaX1 = (point2X - point1X);
            var iLineDeltaZ1 = (point2Z - point1Z);
            var iLineDeltaX2 = (point4X - point3X);
            var iLineDeltaZ2 = (point4Z - point3Z);
            // Normalising makes the parallel test independent of segment length.
            Normalize(ref iLineDeltaX1, ref iLineDeltaZ1);
            Normalize(ref iLineDeltaX2, ref iLineDeltaZ2);

            return AreLinesParallel(iLineDeltaX1, iLineDeltaX2, iLineDeltaZ1, iLineDeltaZ2, tolerance);
        }

        /// <summary>
        /// Normalizes the vector.
        /// </summary>
        /// <param name="pointX">The point X.</param>
        /// <param name="pointY">The point Y.</param>
        private static void Normalize(ref double pointX, ref double pointY)
        {
            var length = Math.Sqrt((pointX * pointX) + (pointY * pointY));
            // A near-zero vector is left unscaled, which avoids dividing by zero.
            if (Math.Abs(length) > 0.000001)
            {
                pointX /= length;
                pointY /= length;
            }
        }

        /// <summary>
        /// Determines if two points are almost equal.
        /// </summary>
        /// <param name="point1X">X-coordinate of point 1.</param>
        /// <param name="point1Z">Z-coordinate of point 1.</param>
        /// <param name="point2X">X-coordinate of point 2.</param>
        /// <param name="point2Z">Z-coordinate of point 2.</param>
        /// <param name="tolerance">Tolerance to take into account when intersecting the lines.</param>
        /// <returns></returns>
        private static bool DetermineIfPointsCoincide(double point1X, double point1Z, double point2X,
                                                      double point2Z, double tolerance)
        {
            // A per-axis box test rather than a Euclidean distance test, so diagonal offsets up to
            // tolerance*√2 still coincide.
            return (Math.Abs(point1X - point2X) < tolerance) &&
                   (Math.Abs(point1Z - point2Z) < tolerance);
        }
        #endregion
    }
}
