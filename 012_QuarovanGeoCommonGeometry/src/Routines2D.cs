/*
 * Static 2D geometry helpers on the X–Z plane: segment intersection, point-on-segment and
 * point-in-polygon tests, circle–segment intersection, distance and polygon orientation. The
 * strict intersection call first turns each segment into a line equation and solves the pair by
 * Cramer's rule. It keeps the crossing only if DoesPointExistInLine places it on both segments.
 * Parallel segments go through a separate overlap and shared-endpoint check. The class holds no
 * state; tolerances are passed in or come from the shared 1e-4 constant.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Geo.Common.Geometry
{
    public static class Routines2D
    {
        /// <summary>
        /// Tolerance used by the public strict intersection call for the on-segment, overlap and
        /// endpoint checks, and always used for the parallel test on the line constants.
        /// </summary>
        private const double cEpsilon = 1e-4;

        /// <summary>
        /// Returns Intersects with the point, NoIntersection with a null point when the lines cross
        /// outside a segment, or Parallel with a null point. Parallel segments that meet end to end
        /// report Intersects at the shared end. Example: (0,0)-(1,0) and (1,0)-(2,0) are parallel
        /// and their X ranges only touch. Point 2 coincides with point 3, so the result is
        /// Intersects at (1,0).
        /// </summary>
        public static LineIntersection DetermineIf2DLinesIntersectStrickly(double point1X, double point1Z, double point2X, double point2Z,
                    double point3X, double point3Z, double point4X, double point4Z, out Point2D intersectionPoint)
        {
            return DetermineIf2DLinesIntersectStrickly(
                    point1X,
                    point1Z,
                    point2X,
                    point2Z,
                    point3X,
                    point3Z,
                    point4X,
                    point4Z,
                    out intersectionPoint,
                    cEpsilon);
        }

        /// <summary>
        /// Example: segment (0,0)-(2,0), point (1,0.00005) and tolerance 1e-4 pass the box test.
        /// The distance |2·0.00005|/2 = 0.00005 is below tolerance, so the result is true.
        /// </summary>
        public static bool DoesPointExistInLine(double linePoint1X, double linePoint1Z, double linePoint2X, double linePoint2Z,
            double pointX, double pointZ, double tolerance)
        {
            // A segment shorter than tolerance on both axes would give a zero length as the
            // divisor below, so the distance to its first end decides instead.
            if (Math.Abs(linePoint1X - linePoint2X) < tolerance && Math.Abs(linePoint1Z - linePoint2Z) < tolerance)
            {
                return (Compute2DDistance(pointX, pointZ, linePoint1X, linePoint1Z) < tolerance);
            }

            var maxX = Math.Max(linePoint1X, linePoint2X);
            var minX = Math.Min(linePoint1X, linePoint2X);
            var maxZ = Math.Max(linePoint1Z, linePoint2Z);
            var minZ = Math.Min(linePoint1Z, linePoint2Z);

            // Growing the box lets points at the segment ends and on horizontal or vertical
            // segments pass the strict comparisons below, since a flat box has no interior.
            minX -= tolerance;
            minZ -= tolerance;

            maxX += tolerance;
            maxZ += tolerance;

            double x = pointX;
            double y = pointZ;

            if (!(x > minX && x < maxX && y > minZ && y < maxZ))
            {
                return false;
            }

            // a·x + b·z + c = 0 is the line through both ends; dividing |a·x + b·z + c| by the
            // segment length gives the perpendicular distance of the point.
            var a = linePoint1Z - linePoint2Z;
            var b = linePoint2X - linePoint1X;
            var c = -(a * linePoint1X + b * linePoint1Z);

            return Math.Abs((a * x + b * y + c) /
                Compute2DDistance(linePoint1X, linePoint1Z, linePoint2X, linePoint2Z)) < tolerance;
        }

        /// <summary>
        /// Sums the signed angles that each edge subtends at the point: a total near ±2π means
        /// inside. Example: for the square (0,0),(1,0),(1,1),(0,1) and point (0.5,0.5), the vertex
        /// angles are -135°, -45°, 45° and 135°. Each step is +90°, so the total is 2π and the
        /// result is InsidePolygon.
        /// </summary>
        public static PointInPolygon CheckIfPointIsInPolygon(GeometryLoop polygonInput, double x, double z)
        {
            var polygon = polygonInput.GetLocalPoint2DList();

            // The bounding-box rejection is strict, so points on the box border go on to the angle
            // test. Min and Max throw on an empty point list.
            if (z < polygon.Min(p => p.Z) || z > polygon.Max(p => p.Z))
            {
                return PointInPolygon.OutsidePolygon;
            }
            if (x < polygon.Min(p => p.X) || x > polygon.Max(p => p.X))
            {
                return PointInPolygon.OutsidePolygon;
            }

            if (polygon.Count > 0)
            {
                // Repeating the first vertex makes the loop also walk the closing edge back to the
                // start.
                polygon.Add(polygon[0]);
            }

            var count = polygon.Count;
            if (count > 2)
            {
                double xv = polygon[0].X - x;
                double yv = polygon[0].Z - z;

                var distX = Math.Abs(xv);
                var distY = Math.Abs(yv);
                var edgeTolerance = 1E-10;

                if (distX < edgeTolerance && distY < edgeTolerance)
                {
                    return PointInPolygon.OnPolygonEdge;
                }
                var verticesAngle = Math.Atan2(yv, xv);

                double totalAngle = 0.0;

                for (var i = 1; i < count; i++)
                {
                    xv = polygon[i].X - x;
                    yv = polygon[i].Z - z;

                    distX = Math.Abs(xv);
                    distY = Math.Abs(yv);

                    if (distX < edgeTolerance && distY < edgeTolerance)
                    {
                        return PointInPolygon.OnPolygonEdge;
                    }

                    var newVerticesAngle = Math.Atan2(yv, xv);

                    var deltaAngle = newVerticesAngle - verticesAngle;

                    // Folds each step into [-π, π], so that passing the ±π cut of Atan2 does not
                    // add a full turn.
                    if (deltaAngle < -Math.PI)
                    {
                        deltaAngle += 2.0 * Math.PI;
                    }
                    if (deltaAngle > Math.PI)
                    {
                        deltaAngle -= 2.0 * Math.PI;
                    }

                    // A step of ±π means the two vertices lie on opposite sides of the point on
                    // one line, so the point is on that edge. Example: point (0.5,0) on edge
                    // (0,0)-(1,0) sees angles π and 0, a step of -π.
                    if (Math.PI - deltaAngle < edgeTolerance ||
                        Math.PI + deltaAngle < edgeTolerance)
                    {
                        return PointInPolygon.OnPolygonEdge;
                    }
                    totalAngle += deltaAngle;
                    verticesAngle = newVerticesAngle;
                }
                // Either orientation of the loop gives ±2π; the 1.9π bound leaves room for
                // rounding.
                return totalAngle > Math.PI * 1.9 || totalAngle < -Math.PI * 1.9 ? PointInPolygon.InsidePolygon : PointInPolygon.OutsidePolygon;
            }
            return PointInPolygon.OutsidePolygon;
        }

        
        /// <summary>
        /// Arguments are centre (aX, aY), radius aR, then both X ends and then both Y ends. Segment
        /// points P1 + t·(P2 − P1) put into the circle equation give a·t² + b·t + c = 0. Roots with
        /// t in [0, 1], plus 1e-8 slack, are returned with Y stored in Z. Example: the unit circle
        /// and (-2,0)-(2,0) give a=16, b=-16, c=3 and delta=64. That gives t=0.75 and then t=0.25,
        /// so (1,0) comes before (-1,0).
        /// </summary>
        public static List<Point2D> IntersectCircleline(double aX, double aY, double aR, double aX1, double aX2, double aY1, double aY2)
        {
            var dx = aX2 - aX1;
            var fx = aX1 - aX;
            var dy = aY2 - aY1;
            var fy = aY1 - aY;

            var intersections = new List<Point2D>();
            if (Math.Abs(dx) > 1e-8 || Math.Abs(dy) > 1e-8)
            {
                var a = dx * dx + dy * dy;
                var b = 2 * (dx * fx + dy * fy);
                var c = fx * fx + fy * fy - aR * aR;

                var delta = (b * b) - (4 * a * c);

                if (delta > 1e-8)
                {
                    var t = (-b + Math.Sqrt(delta)) / (2.0 * a);
                    if (t >= -1e-8 && t <= 1.0 + 1e-8)
                    {
                        intersections.Add(new Point2D { X = aX1 + t * dx, Z = aY1 + t * dy });
                    }
                    t = (-b - Math.Sqrt(delta)) / (2.0 * a);
                    if (t >= -1e-8 && t <= 1.0 + 1e-8)
                    {
                        intersections.Add(new Point2D { X = aX1 + t * dx, Z = aY1 + t * dy });
                    }
                }
                else if (Math.Abs(delta) <= 1e-8)
                {
                    var t = -b / (2.0 * a);
                    if (t >= -1e-8 && t <= 1.0 + 1e-8)
                    {
                        intersections.Add(new Point2D { X = aX1 + t * dx, Z = aY1 + t * dy });
                    }
                }
            }
            else
            {
                // A zero-length segment is kept as one point only if it lies on the circle.
                if (Math.Abs(Math.Pow(fx, 2) + Math.Pow(fy, 2) - Math.Pow(aR, 2)) < 1e-8)
                {
                    intersections.Add(new Point2D { X = aX1, Z = aY1 });
                }
            }

            return intersections;
        }

        public static bool AreEqual(double x1, double x2, double tolerance)
        {
            return Math.Abs(x1 - x2) < tolerance;
        }

        public static double Compute2DDistance(double aX1, double aY1, double aX2, double aY2)
        {
            var xDist = aX1 - aX2;
            var yDist = aY1 - aY2;
            return Math.Sqrt(xDist * xDist + yDist * yDist);
        }

        /// <summary>
        /// Sums (x₂ − x₁)·(z₂ + z₁) over every edge, including the closing one; the sum is minus
        /// twice the signed area. Example: (0,0),(0,1),(1,1),(1,0) gives 0 + 2 + 0 + 0 = 2, so the
        /// result is IsClockwise.
        /// </summary>
        public static Clockwise IsClockWise(IEnumerable<Point2D> aPolygon)
        {
            // Repeats are removed using Point2D's equality before counting.
            var polygon = aPolygon.Distinct().ToArray();
            if (polygon.Length < 3)
            {
                return Clockwise.NotEnoughUniquePoints;
            }

            var area = 0.0;

            for (var j = 0; j < polygon.Length - 1; j++)
            {
                var localArea = (polygon[j + 1].X - polygon[j].X) * (polygon[j + 1].Z + polygon[j].Z);
                area += localArea;
            }

            var i = polygon.Length - 1;
            var localArea2 = (polygon[0].X - polygon[i].X) * (polygon[0].Z + polygon[i].Z);

            area += localArea2;

            var ret = Math.Sign(area);

            if (ret == 0)
            {
                return Clockwise.PointsOnLine;
            }
            
            return ret > 0 ? Clockwise.IsClockwise : Clockwise.AntiClockwise;
        }

        /// <summary>
        /// Coefficients of the line X·x + Y·z = Z; here Y is the z coefficient, not a coordinate.
        /// </summary>
        private struct LineConstant
        {
            public double X;
            public double Y;
            public double Z;
        }

        private static double CrossProduct(double pointAx, double pointAy, double pointBx, double pointBy)
        {
            return (pointAx * pointBy - pointBx * pointAy);
        }

        /// <summary>
        /// (Δz, −Δx) is normal to the segment, and Z makes the first end satisfy the equation.
        /// Example: (0,0)-(2,2) gives X=2, Y=-2, Z=0.
        /// </summary>
        private static LineConstant CalculateNormalLineConstants(double point1X, double point1Z, double point2X, double point2Z)
        {
            var constants = new LineConstant
                {
                    X = point2Z - point1Z,
                    Y = -(point2X - point1X),
                    Z = ((point2Z - point1Z) * point1X - (point2X - point1X) * point1Z)
                };
            
            return constants;
        }

        /// <summary>
        /// With this argument order the result is aLine1ConstantX·aLine2ConstantY −
        /// aLine1ConstantY·aLine2ConstantX, which is zero for parallel vectors.
        /// </summary>
        private static bool AreLinesParallel(double aLine1ConstantX, double aLine1ConstantY, double aLine2ConstantX, double aLine2ConstantY, double tolerance)
        {
            return (Math.Abs(CrossProduct(aLine1ConstantX, aLine2ConstantX, aLine1ConstantY, aLine2ConstantY)) < tolerance);
        }

        private static LineIntersection DetermineIf2DLinesIntersectWithExtrapolation(LineConstant aLine1Constant, LineConstant aLine2Constant,
            out Point2D aIntersectionPoint)
        {
            aIntersectionPoint = new Point2D(0, 0);
            var line1Constant1 = aLine1Constant.X;
            var line1Constant2 = aLine1Constant.Y;
            var line1Constant3 = aLine1Constant.Z;
            var line2Constant1 = aLine2Constant.X;
            var line2Constant2 = aLine2Constant.Y;
            var line2Constant3 = aLine2Constant.Z;

            // The argument order makes the test X₁·Y₂ − X₂·Y₁, the Cramer denominator below. It is
            // compared unscaled with 1e-4.
            if (AreLinesParallel(line1Constant1, line2Constant1, line1Constant2, line2Constant2, cEpsilon))
            {
                aIntersectionPoint = null;
                return LineIntersection.Parallel;
            }

            // Example: lines through (0,0)-(2,2) and (0,2)-(2,0) have constants (2,-2,0) and
            // (-2,-2,-4), so x = -8/-8 = 1 and z = 8/8 = 1.
            var pointX = (line2Constant2 * line1Constant3 - line1Constant2 * line2Constant3) / (line1Constant1 * line2Constant2 - line2Constant1 * line1Constant2);
            var pointY = ((line1Constant3 * line2Constant1 - line2Constant3 * line1Constant1) / (line2Constant1 * line1Constant2 - line1Constant1 * line2Constant2));

            aIntersectionPoint.X = pointX;
            aIntersectionPoint.Z = pointY;

            return LineIntersection.Intersects;
        }

        private static LineIntersection DetermineIf2DLinesIntersectStrickly(double point1X, double point1Z, double point2X, double point2Z, double point3X, double point3Z, double point4X, double point4Z,
            out Point2D intersectionPoint, double tolerance)
        {
            var mLine1Constant = CalculateNormalLineConstants(point1X, point1Z, point2X, point2Z);
            var mLine2Constant = CalculateNormalLineConstants(point3X, point3Z, point4X, point4Z);

            var lineIntersection = DetermineIf2DLinesIntersectWithExtrapolation(mLine1Constant, mLine2Constant, out intersectionPoint);

            if (lineIntersection == LineIntersection.Intersects)
            {
                if (!((DoesPointExistInLine(point1X, point1Z, point2X, point2Z, intersectionPoint.X, intersectionPoint.Z, tolerance)) && (DoesPointExistInLine(point3X, point3Z, point4X, point4Z, intersectionPoint.X, intersectionPoint.Z, tolerance))))
                {
                    intersectionPoint = null;
                    lineIntersection = LineIntersection.NoIntersection;
                }
            }
            else if (lineIntersection == LineIntersection.Parallel &&
                     !DoLinesAtLeastPartialyOverlap(point1X, point1Z, point2X, point2Z, point3X, point3Z, point4X, point4Z, tolerance))
            {
                // Point 2 is tested after point 1, so its result wins when both ends coincide.
                // Parallel segments whose ranges overlap skip this and stay Parallel.
                if (DetermineIfPointsCoincide(point1X, point1Z, point3X, point3Z, tolerance) || DetermineIfPointsCoincide(point1X, point1Z, point4X, point4Z, tolerance))
                {
                    intersectionPoint = new Point2D(point1X, point1Z);
                    lineIntersection = LineIntersection.Intersects;
                }
                if (DetermineIfPointsCoincide(point2X, point2Z, point3X, point3Z, tolerance) || DetermineIfPointsCoincide(point2X, point2Z, point4X, point4Z, tolerance))
                {
                    intersectionPoint = new Point2D(point2X, point2Z);
                    lineIntersection = LineIntersection.Intersects;
                }
            }

            return lineIntersection;
        }

        /// <summary>
        /// The ranges are compared with &gt;=, so segments that only touch count as not
        /// overlapping.
        /// </summary>
        private static bool DoLinesAtLeastPartialyOverlap(double point1X, double point1Z, double point2X, double point2Z, double point3X, double point3Z, double point4X, double point4Z, double tolerance)
        {
            var overlapping = AreLinesParallel(point1X, point1Z, point2X, point2Z, point3X, point3Z, point4X, point4Z, tolerance);

            // Double.Epsilon is the smallest positive double, so only exactly equal X values take
            // this branch.
            if (Math.Abs(point1X - point2X) < Double.Epsilon)
            {
                var maxZ1 = Math.Max(point1Z, point2Z);
                var minZ1 = Math.Min(point1Z, point2Z);
                var maxZ2 = Math.Max(point3Z, point4Z);
                var minZ2 = Math.Min(point3Z, point4Z);

                if (minZ1 >= maxZ2 || minZ2 >= maxZ1)
                {
                    overlapping = false;
                }
            }
            else
            {
                var maxX1 = Math.Max(point1X, point2X);
                var minX1 = Math.Min(point1X, point2X);
                var maxX2 = Math.Max(point3X, point4X);
                var minX2 = Math.Min(point3X, point4X);

                if (minX1 >= maxX2 || minX2 >= maxX1)
                {
                    overlapping = false;
                }
            }

            return overlapping;
        }

        /// <summary>
        /// The unit directions turn the cross product into the sine of the angle, so tolerance here
        /// does not depend on segment length.
        /// </summary>
        private static bool AreLinesParallel(double point1X, double point1Z, double point2X, double point2Z, double point3X, double point3Z, double point4X, double point4Z, double tolerance)
        {
            var xDist12 = point2X - point1X;
            var yDist12 = point2Z - point1Z;
            var xDist34 = point4X - point3X;
            var yDist34 = point4Z - point3Z;

            Normalize(ref xDist12, ref yDist12);
            Normalize(ref xDist34, ref yDist34);

            return AreLinesParallel(xDist12, yDist12, xDist34, yDist34, tolerance);
        }

        /// <summary>
        /// Vectors no longer than 1e-6 stay unchanged, so a zero-length segment counts as parallel
        /// to anything.
        /// </summary>
        private static void Normalize(ref double pointX, ref double pointY)
        {
            var len = Math.Sqrt(pointX * pointX + pointY * pointY);
            if (Math.Abs(len) > 1E-6)
            {
                pointX = pointX / len;
                pointY = pointY / len;
            }
        }

        /// <summary>
        /// Each axis is tested separately, so the accepted region is a square, not a circle.
        /// </summary>
        private static bool DetermineIfPointsCoincide(double point1X, double point1Z, double point2X, double point2Z, double tolerance)
        {
            if (Math.Abs(point1X - point2X) < tolerance && Math.Abs(point1Z - point2Z) < tolerance)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
