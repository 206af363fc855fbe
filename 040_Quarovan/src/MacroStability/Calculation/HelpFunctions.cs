/*
 * Static helpers for the macro-stability calculation. They measure and step along a polyline
 * surface, intersect segments and circles, give point-to-line distances, pick out vertical runs in
 * a surface line, and work out the water force and moment against a slice side. The polyline
 * walkers first call GetCurveNumberFromPoint to find which segment holds a point, then move
 * through CalcPoints from there. The circle-intersection helpers use 1-based arrays of length 3
 * with a running counter ns: X values go into the caller's array and Z values come back in a new
 * one. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.SoilStress.Calculation;
namespace Quarovan.MacroStability.Calculation
{
    public static class HelpFunctions
    {
        /// <summary>
        /// Gives the length along the surface between two points, made negative when startPoint.X
        /// is not less than endPoint.X. For example, start (6,4) and end (1.5,2) on the surface
        /// (0,0),(3,4),(9,4) give -5.5. In the near-vertical case the inner result is already the
        /// signed Z difference, and it is still negated when start.X &gt;= end.X.
        /// </summary>
        public static double GetSignedDistanceOnBoundary(Point2D startPoint, Point2D endPoint, GeometryPointString surfaceLine)
        {
            if (startPoint.X < endPoint.X) return GetDistanceOnBoundary(startPoint, endPoint, surfaceLine);
            return -GetDistanceOnBoundary(startPoint, endPoint, surfaceLine);
        }

        /// <summary>
        /// A non-negative distance walks toward higher point indices and a negative one toward
        /// lower indices, after the sign is dropped. The search helpers assign X and Z on newPoint.
        /// If the start point lies on no segment, or the distance runs past the end of the line,
        /// they assign nothing.
        /// </summary>
        public static void GetPointOnBoundaryAtDistance(ref Point2D newPoint, Point2D oldPoint, double distance, GeometryPointString surface)
        {
            if (distance >= 0)
                SearchUpwardsForPoint(newPoint, oldPoint, distance, surface);
            else
            {
                distance = -distance;
                SearchDownWardsForPoint(newPoint, oldPoint, distance, surface);
            }
        }

        /// <summary>
        /// Intersects segment 1-2 with segment 3-4. r and s are the parameters along each segment,
        /// and both must lie in [0,1]. Only the X of the crossing is returned. Example: (0,0)-(2,2)
        /// against (0,2)-(2,0) gives det=-8, r=s=0.5 and xi=1.
        /// </summary>
        public static bool IntersectLines(Point2D point1, Point2D point2, Point2D point3, Point2D point4, out double xi)
        {
            var stormIntersectsSurface = false;

            xi = 0;
            var dX12 = point2.X - point1.X;
            var dZ12 = point2.Z - point1.Z;
            var dX34 = point4.X - point3.X;
            var dZ34 = point4.Z - point3.Z;
            //points form some kind of parallelogram with determinant:
            var det = dX12 * dZ34 - dZ12 * dX34;

            // A determinant near zero means the segments are parallel or collinear, and these are
            // reported as not intersecting.
            if (Math.Abs(det) > 1E-10)
            {
                var r = (dX34 * (point1.Z - point3.Z) - dZ34 * (point1.X - point3.X)) / det;
                if (r >= 0 && r <= 1)
                {
                    var s = (dX12 * (point1.Z - point3.Z) - dZ12 * (point1.X - point3.X)) / det;
                    if (s >= 0 && s <= 1)
                    {
                        stormIntersectsSurface = true;
                        xi = point1.X + r * dX12;
                    }
                }
            }
            return stormIntersectsSurface;
        }

        /// <summary>
        /// ns returns the number of intersections found (0, 1 or 2). The points are read from slots
        /// 1 and 2, so any slot without an intersection leaves that point at (0,0).
        /// </summary>
        public static void IntersectCircleWithLine(Point2D centerPoint, double r, Point2D point1, Point2D point2, out int ns, out Point2D intersectPoint1, out Point2D intersectPoint2)
        {
            // Despite its name, this array receives the X coordinates from the helpers, and the
            // returned xss holds the Z coordinates. That is why the Point2D constructors below
            // take zss first.
            var zss = new double[3];
            ns = 0;
            var dx21 = point2.X - point1.X;
            var dz21 = point2.Z - point1.Z;
            double[] xss;
            // When the two points coincide on both axes within 1e-8, there is no line direction.
            // The point counts only if it lies on the circle.
            if (Math.Abs(dx21) > 1E-08 || Math.Abs(dz21) > 1E-08)
            {
                xss = IntersectionCircleWithRealLine(r, point1, point2, centerPoint, ref ns, 1e-08, zss);
            }
            else
            {
                //dit zijn dus 2 punten op elkaar
                var dx1 = point1.X - centerPoint.X;
                var dz1 = point1.Z - centerPoint.Z;

                xss = AddSinglePointIfWithinDistance(r, point1, dx1, dz1, 1e-08, ref ns, zss);
            }

            intersectPoint1 = new Point2D(zss[1], xss[1]);
            intersectPoint2 = new Point2D(zss[2], xss[2]);
        }


        /// <summary>
        /// Uses only the first two CalcPoints of pointString, so it needs at least two. It always
        /// returns two points, and a slot with no intersection stays at (0,0).
        /// </summary>
        public static GeometryPointString GetIntersectionPointsCircleAndLine(Circle circle, GeometryPointString pointString)
        {
            var zss = new double[3];
            var ns = 0;
            var dx21 = pointString.CalcPoints[1].X - pointString.CalcPoints[0].X;
            var dx1 = pointString.CalcPoints[0].X - circle.Xcentre;
            var dz21 = pointString.CalcPoints[1].Z - pointString.CalcPoints[0].Z;
            var dz1 = pointString.CalcPoints[0].Z - circle.Zcentre;
            double[] xss;
            if (Math.Abs(dx21) > 1E-08 || Math.Abs(dz21) > 1E-08)
            {
                xss = IntersectionCircleWithRealLine(circle.Radius, pointString.CalcPoints[0], pointString.CalcPoints[1], new Point2D(circle.Xcentre, circle.Zcentre), ref ns, 1e-08, zss);
            }
            else
            {
                //dit zijn dus 2 punten op elkaar
                xss = AddSinglePointIfWithinDistance(circle.Radius, pointString.CalcPoints[0], dx1, dz1, 1e-08, ref ns, zss);
            }

            return new GeometryPointString
            {
                CalcPoints = { new Point2D(zss[1], xss[1]), new Point2D(zss[2], xss[2]) }
            };
        }

        /// <summary>
        /// Euclidean distance between (x1,z1) and (x2,z2).
        /// </summary>
        public static double Distance2D(double x1, double z1, double x2, double z2)
        {
            var dX = x1 - x2;
            var dZ = z1 - z2;

            return Math.Sqrt(dX * dX + dZ * dZ);
        }


        /// <summary>
        /// Bepaal de Z waarde op een lijn tussen punt 1 en punt 2 met de X waarde als input...
        /// </summary>
        /// <param name="xs">X start punt</param>
        /// <param name="ys">Y start punt</param>
        /// <param name="xe">X end punt</param>
        /// <param name="ye">Y end punt</param>
        /// <param name="xi">X gevraagde waarde</param>
        public static double LinInpolY(double xs, double ys, double xe, double ye, double xi)
        {
            double result;
            if (Math.Abs(xe - xs) < 1E-15)
            {
                result = (ye + ys) * 0.5;
            }
            else
            {
                result = ys + (ye - ys) * ((xi - xs) / (xe - xs));
            }
            return result;
        }


        /// <summary>
        /// Collects every run of consecutive points whose X values agree within 0.0005. Each run
        /// becomes a two-point line from the run's first Z to its last Z, and any middle Z values
        /// are dropped.
        /// </summary>
        public static List<GeometryPointString> FindVerticalLines(GeometryPointString surfaceLine)
        {
            var verticalLine = new List<GeometryPointString>();
            for (var i = 0; i < surfaceLine.CalcPoints.Count - 1; i++)
            {
                var xFirst = surfaceLine.CalcPoints[i].X;
                var zFirst = surfaceLine.CalcPoints[i].Z;
                var xSecond = surfaceLine.CalcPoints[i + 1].X;
                if (Math.Abs(xFirst - xSecond) < 0.0005)
                {
                    // AddVerticalToList returns the index whose next point ends the run. After the
                    // loop's i++, scanning resumes at the last point of that run. For X values
                    // 0,5,5,5,8, a run found at i=1 returns 2, so the next check starts at index
                    // 3.
                    i = AddVerticalToList(surfaceLine, xFirst, zFirst, verticalLine, i);
                }
            }

            return verticalLine;
        }

        /// <summary>
        /// Splits the linear pressure diagram between zTop and zBottom into two parts. The first is
        /// a rectangle of the top pressure, acting at mid-height. The second is a triangle of the
        /// extra pressure, acting one third of the height above zBottom. Lever arms are absolute
        /// values, so the moment is never negative here. Example: zWater=10, zTop=8, zBottom=4,
        /// unit weight 10, rotation 0 give pressures 20 and 60, forces 80+80=160, and moment
        /// 80*6+80*5.333=906.67.
        /// </summary>
        public static double CalculateMomentFromTrapeziumShapeOfWaterPressures(double zWater, double zTop, double zBottom, double unitWeightWater,
            double rotationLevel, out double waterForce)
        {
            //calculate trapezium shape
            var topForce = (zWater - zTop) * unitWeightWater;
            var bottomForce = (zWater - zBottom) * unitWeightWater;
            double dhw = zTop - zBottom;
            var f1 = topForce * (zTop - zBottom);
            var moment1 = f1 * Math.Abs(rotationLevel - (zBottom + dhw / 2));
            var f2 = 0.5 * dhw * (bottomForce - topForce);
            var moment2 = f2 * Math.Abs(rotationLevel - (zBottom + dhw / 3));
            waterForce = f1 + f2;
            return moment1 + moment2;
        }

        /// <summary>
        /// Used when the water level lies between the bottom and the top of the side. Pressure
        /// grows from zero at zWater to the maximum at zBottom, and the resultant acts at one third
        /// of the water height. Example: zWater=6, zBottom=4, unit weight 10, rotation 0 give force
        /// 20 and moment 20*4.667=93.33.
        /// </summary>
        public static double CalculateMomentFromTriangularShapeOfWaterPressures(double zWater, double zBottom, double unitWeightWater,
            double rotationLevel, out double waterForce)
        {
            var maxForce = (zWater - zBottom) * unitWeightWater;
            var dhw = (zWater - zBottom);
            waterForce = 0.5 * dhw * maxForce;
            return waterForce * Math.Abs(rotationLevel - (zBottom + dhw / 3));
        }

        /// <summary>
        /// ZValuesPoint[0] is treated as the top of the slice side and ZValuesPoint[1] as the
        /// bottom. The water level decides the case. Above the top gives a trapezium, between top
        /// and bottom gives a triangle, and at or below the bottom gives no force.
        /// </summary>
        public static void CalculateWaterMomentFromWaterPressuresAgainstSliceSide(CalculateMomentFromWaterAgainstSideSliceInput input, out CalculateMomentFromWaterAgainstSideSliceOutput output)
        {
            //no phreatic line -> no forces can be calculated...!
            output = new CalculateMomentFromWaterAgainstSideSliceOutput
            {
                Moment = 0.0,
                Force = 0.0
            };

            // This early return skips the direction correction, but the output is zero either way.
            if (input.PhreaticLine == null)
            {
                return;
            }

            var waterLevelToUse = DetermineCorrectWaterLevel(input.WaterForcePointsToLeftDirection, input.XCoordinate, input.WaterDefinition, input.PhreaticLine, input.SurfaceLine);

            if (waterLevelToUse > input.ZValuesPoint[0])
            {
                output.Moment = CalculateMomentFromTrapeziumShapeOfWaterPressures(waterLevelToUse, input.ZValuesPoint[0], input.ZValuesPoint[1], input.UnitWeightWater, input.ZRotation, out var waterForce);
                output.Force += waterForce;
            }
            else if (waterLevelToUse > input.ZValuesPoint[1])
            {
                output.Moment = CalculateMomentFromTriangularShapeOfWaterPressures(waterLevelToUse, input.ZValuesPoint[1], input.UnitWeightWater, input.ZRotation, out var waterForce);
                output.Force += waterForce;
            }
            else
            {
                output.Force = 0;
                output.Moment = 0;
            }

            //if we force the forces the other way- invert the output...!
            output = CorrectOutputForDirectionIfNeeded(input.WaterForcePointsToLeftDirection, output);
        }

        /// <summary>
        /// Returns the lower of the two circle points at x, that is zCentre minus the root.
        /// Example: centre (0,10), radius 5, x=3 gives 10-4=6. An x at or beyond the circle's edge,
        /// or any exception, gives zCentre.
        /// </summary>
        public static double GetZatXOnCircle(double x, double xCentre, double zCentre, double radius)
        {
            try
            {
                var dX = xCentre - x;
                var discriminantPartUnderRoot = radius * radius - dX * dX;
                //nb we gaan er van uit dat er 1 oplossing is uitgaande van de eerder uitgevoerde pre-checks....
                if (discriminantPartUnderRoot <= 1E-6)
                {
                    return zCentre;
                }

                return zCentre - Math.Sqrt(discriminantPartUnderRoot);
            }
            catch
            {
                return zCentre;
            }
        }

        /// <summary>
        /// Projects pt onto the line through p1 and p2 to get t. When isSegment is true, t below 0
        /// or above 1 falls back to the distance to the nearer end. When it is false, the distance
        /// to the infinite line is used. Example: pt (1,1) with p1 (0,0) and p2 (2,0) gives t=0.5
        /// and distance 1. Moving pt to (3,1) gives t=1.5, so on a segment the result is sqrt(2) to
        /// p2.
        /// </summary>
        public static double GetDistanceToLine(Point2D pt, Point2D p1, Point2D p2, bool isSegment)
        {
            var dx = p2.X - p1.X;
            var dz = p2.Z - p1.Z;

            // When p1 and p2 coincide within 0.001, the line has no direction, so the plain
            // distance to p1 is returned.
            if (dx.AlmostZero(0.001) && dz.AlmostZero(0.001))
            {
                dx = pt.X - p1.X;
                dz = pt.Z - p1.Z;
                return Math.Sqrt(dx * dx + dz * dz);
            }

            var t = ((pt.X - p1.X) * dx + (pt.Z - p1.Z) * dz) / (dx * dx + dz * dz);
            if (t < 0 & isSegment)
            {
                dx = pt.X - p1.X;
                dz = pt.Z - p1.Z;
            }
            else if (t > 1 & isSegment)
            {
                dx = pt.X - p2.X;
                dz = pt.Z - p2.Z;
            }
            else
            {
                var closest = new Point2D(p1.X + t * dx, p1.Z + t * dz);
                dx = pt.X - closest.X;
                dz = pt.Z - closest.Z;
            }
            return Math.Sqrt(dx * dx + dz * dz);
        }

        /// <summary>
        /// Starts on the segment that holds oldPoint and walks toward index 0, using up the
        /// distance one piece at a time. Example: on (0,0),(3,4),(6,4), the point (3,4) matches
        /// segment 1 first. Walking down 2.5 covers half of the piece of length 5 and gives
        /// (1.5,2).
        /// </summary>
        private static void SearchDownWardsForPoint(Point2D newPoint, Point2D oldPoint, double distance, GeometryPointString surface)
        {
            var foundDistance = 0.0;
            var curveNumberSearch = GetCurveNumberFromPoint(oldPoint, surface);
            var lineUnfinded = curveNumberSearch > 0;
            var curveNumberDown = curveNumberSearch;
            var x1 = oldPoint.X;
            var z1 = oldPoint.Z;
            while (lineUnfinded && curveNumberDown > 0)
            {
                //get the length of the line-part
                var distanceCombinedLineParts = Distance2D(x1, z1, surface.CalcPoints[curveNumberDown - 1].X, surface.CalcPoints[curveNumberDown - 1].Z);
                // The comparison is strict, so a distance that exactly reaches a vertex moves on
                // to the next piece. There it becomes a fraction of 0, and at index 0 nothing is
                // assigned.
                if (distanceCombinedLineParts > distance - foundDistance)
                {
                    //we are done - end point:
                    var fraction = (distance - foundDistance) / distanceCombinedLineParts;
                    newPoint.X = x1 + fraction * (surface.CalcPoints[curveNumberDown - 1].X - x1);
                    newPoint.Z = z1 + fraction * (surface.CalcPoints[curveNumberDown - 1].Z - z1);
                    lineUnfinded = false;
                }
                else
                {
                    //the length is not finished yet...
                    foundDistance += distanceCombinedLineParts;
                    x1 = surface.CalcPoints[curveNumberDown - 1].X;
                    z1 = surface.CalcPoints[curveNumberDown - 1].Z;
                    curveNumberDown--;
                }
            }
        }

        /// <summary>
        /// Mirrors the downward search but walks toward the last point. Example: on
        /// (0,0),(3,4),(6,4), the point (3,4) lies on segment 1. Its first piece, up to (3,4), has
        /// length 0, so a distance of 2 carries over to the piece toward (6,4) and gives (5,4).
        /// </summary>
        private static void SearchUpwardsForPoint(Point2D newPoint, Point2D oldPoint, double distance, GeometryPointString surface)
        {
            var foundDistance = 0.0;
            var number = surface.CalcPoints.Count;
            var curveNumberSearch = GetCurveNumberFromPoint(oldPoint, surface);
            var lineUnfinded = curveNumberSearch > 0;
            var curveNumberUp = curveNumberSearch;
            var x1 = oldPoint.X;
            var z1 = oldPoint.Z;
            while (lineUnfinded && curveNumberUp < number)
            {
                //get the length of the line-part
                var distanceCombinedLineParts = Distance2D(x1, z1, surface.CalcPoints[curveNumberUp].X, surface.CalcPoints[curveNumberUp].Z);
                if (distanceCombinedLineParts > distance - foundDistance)
                {
                    //we are done - end point:
                    var fraction = (distance - foundDistance) / distanceCombinedLineParts;
                    newPoint.X = x1 + fraction * (surface.CalcPoints[curveNumberUp].X - x1);
                    newPoint.Z = z1 + fraction * (surface.CalcPoints[curveNumberUp].Z - z1);
                    lineUnfinded = false;
                }
                else
                {
                    //the length is not finished yet...
                    foundDistance += distanceCombinedLineParts;
                    x1 = surface.CalcPoints[curveNumberUp].X;
                    z1 = surface.CalcPoints[curveNumberUp].Z;
                    curveNumberUp++;
                }
            }
        }

        /// <summary>
        /// Solves |point1 + p*(point2-point1) - centre|^2 = r^2 as a*p^2 + b*p + c = 0. Only roots
        /// within [-eps, 1+eps] lie on the segment and are stored. Example: centre (0,0), r=5,
        /// segment (-10,3)-(10,3) give a=400, b=-400, c=84 and discrim=25600. The roots p=0.7 and
        /// p=0.3 give (4,3) and (-4,3).
        /// </summary>
        private static double[] IntersectionCircleWithRealLine(double r, Point2D point1, Point2D point2, Point2D centerPoint, ref int ns, double abcEps, double[] xs)
        {
            var ys = new double[3];

            var dxs = point2.X - point1.X;
            var x21 = point1.X - centerPoint.X;
            var dzs = point2.Z - point1.Z;
            var z21 = point1.Z - centerPoint.Z;

            var aPQ = dxs * dxs + dzs * dzs;
            var bPQ = 2 * (dxs * x21 + dzs * z21);
            var cPQ = x21 * x21 + z21 * z21 - r * r;

            var discrim = bPQ * bPQ - 4 * aPQ * cPQ;

            // A positive discriminant gives two roots and a near-zero one gives a tangent root. A
            // clearly negative one adds nothing.
            if (discrim > abcEps)
            {
                //twee oplossingen p1 en p2
                var p1 = (-bPQ + Math.Sqrt(discrim)) / (2 * aPQ);
                if (p1 >= -abcEps && p1 <= 1 + abcEps)
                {
                    // ns goes up from the caller's value, and the arrays hold slots 1 and 2 only,
                    // so the caller must pass ns as 0.
                    ns = ns + 1;
                    xs[ns] = point1.X + p1 * dxs;
                    ys[ns] = point1.Z + p1 * dzs;
                }

                var p2 = (-bPQ - Math.Sqrt(discrim)) / (2 * aPQ);
                if (p2 >= -abcEps && p2 <= 1 + abcEps)
                {
                    ns = ns + 1;
                    xs[ns] = point1.X + p2 * dxs;
                    ys[ns] = point1.Z + p2 * dzs;
                }
            }
            else if (Math.Abs(discrim) <= abcEps)
            {
                //een oplossingen p1
                var p1 = -bPQ / (2 * aPQ);
                if (p1 >= -abcEps && p1 <= 1 + abcEps)
                {
                    ns = ns + 1;
                    xs[ns] = point1.X + p1 * dxs;
                    ys[ns] = point1.Z + p1 * dzs;
                }
            }

            return ys;
        }

        /// <summary>
        /// Compares squared distances: dx2^2 + dz2^2 must be within abcEps of radius^2 for the
        /// point to be stored.
        /// </summary>
        private static double[] AddSinglePointIfWithinDistance(double radius, Point2D point, double dx2, double dz2, double abcEps, ref int ns, double[] xs)
        {
            var ys = new double[3];
            if (Math.Abs(Math.Pow(dx2, 2) + Math.Pow(dz2, 2) - Math.Pow(radius, 2)) < abcEps)
            {
                ns = ns + 1;
                xs[ns] = point.X;
                ys[ns] = point.Z;
            }

            return ys;
        }

        /// <summary>
        /// Extends the run while the following point keeps X equal to xFirst, tracking the Z of the
        /// last such point. When the next point breaks the run, i is stepped back so the caller
        /// resumes correctly. The loop also stops when i+1 reaches the last point.
        /// </summary>
        private static int AddVerticalToList(GeometryPointString surfaceLine, double xFirst, double zFirst, List<GeometryPointString> list, int i)
        {
            double zSecond = surfaceLine.CalcPoints[i + 1].Z;
            var keepGoing = true;
            while (keepGoing && i < surfaceLine.CalcPoints.Count - 2)
            {
                i += 1;
                double xSecondNext = surfaceLine.CalcPoints[i + 1].X;
                keepGoing = Math.Abs(xFirst - xSecondNext) < 0.0005;
                if (keepGoing)
                {
                    zSecond = surfaceLine.CalcPoints[i + 1].Z;
                }
                else
                {
                    i -= 1;
                }
            }

            var geometryPointString = new GeometryPointString();
            geometryPointString.CalcPoints.Add(new Point2D(xFirst, zFirst));
            geometryPointString.CalcPoints.Add(new Point2D(xFirst, zSecond));
            list.Add(geometryPointString);
            return i;
        }

        /// <summary>
        /// Returns a new output object rather than changing the one passed in. Both values are
        /// negated when the water pushes to the left.
        /// </summary>
        private static CalculateMomentFromWaterAgainstSideSliceOutput CorrectOutputForDirectionIfNeeded(bool waterForcePointsToLeftDirection,
            CalculateMomentFromWaterAgainstSideSliceOutput outputBeforeCorrection)
        {
            var output = new CalculateMomentFromWaterAgainstSideSliceOutput
            {
                Moment = outputBeforeCorrection.Moment,
                Force = outputBeforeCorrection.Force
            };
            if (waterForcePointsToLeftDirection)
            {
                output.Force = -outputBeforeCorrection.Force;
                output.Moment = -outputBeforeCorrection.Moment;
            }

            return output;
        }

        /// <summary>
        /// Samples 0.001 to the side of x where the water sits, to the right when the force points
        /// left and to the left otherwise. The phreatic level is then taken at that X, together
        /// with the surface Z there.
        /// </summary>
        private static double DetermineCorrectWaterLevel(bool waterForcePointsToLeftDirection, double x, WaterDefinitionOptions waterDefinition,
            GeometryPointString phreaticLine, GeometryPointString surfaceLine)
        {
            //Uses a crude approach of using the actual midpoint of water forces or a point
            //close to it so that it can be used for both slice types...
            double waterXCoordinate;
            if (waterForcePointsToLeftDirection)
            {
                waterXCoordinate = x + 0.001;
            }
            else
            {
                waterXCoordinate = x - 0.001;
            }

            var surfaceZCoordinate = surfaceLine.GetZatX(waterXCoordinate);
            return SoilStressHelperFunctions.DeterminePhreaticLevelAtX(waterXCoordinate, waterDefinition, phreaticLine, surfaceZCoordinate);
        }

        /// <summary>
        /// Returns the end index i of the first segment (i-1, i) whose box, widened by 0.0001,
        /// contains the point, or -1 if none does. The X test needs X[i-1] &lt;= x &lt;= X[i], so
        /// it matches only on segments that run with rising X. It is a box check, so a point inside
        /// the box but off the line still matches. A point on a shared vertex matches the earlier
        /// segment.
        /// </summary>
        private static int GetCurveNumberFromPoint(Point2D point, GeometryPointString surface)
        {
            var curveNumber = -1; //no curve yet
            for (var i = 1; i < surface.CalcPoints.Count; i++)
            {
                const double eps = 0.0001;
                if (point.X >= surface.CalcPoints[i - 1].X - eps && point.X <= surface.CalcPoints[i].X + eps && point.Z >= Math.Min(surface.CalcPoints[i - 1].Z, surface.CalcPoints[i].Z) - eps && point.Z <= Math.Max(surface.CalcPoints[i - 1].Z, surface.CalcPoints[i].Z) + eps)
                {
                    curveNumber = i;
                    break;
                }
            }

            return curveNumber;
        }

        private static double GetDistanceOnBoundary(Point2D startPoint, Point2D endPoint, GeometryPointString surface)
        {
            var distance = 0.0;
            var currentCurve = 0;
            var startPointTemp = startPoint;
            var endPointTemp = endPoint;
            // When the X values nearly coincide, the result is the signed Z difference end minus
            // start, and the surface is not used.
            if (Math.Abs(startPoint.X - endPoint.X) < 0.001)
                distance = endPoint.Z - startPoint.Z;
            else
            {
                if (startPoint.X > endPoint.X) //determine order
                {
                    startPointTemp = endPoint;
                    endPointTemp = startPoint;
                }

                var curveNumberStart = GetCurveNumberFromPoint(startPointTemp, surface);
                var foundDistanceBetweenNumbers = curveNumberStart > 0;

                if (foundDistanceBetweenNumbers)
                {
                    currentCurve = GetCurveNumberFromPoint(endPointTemp, surface);
                    // The end must lie on the same segment as the start or a later one, and both
                    // must be found. Otherwise the distance stays 0.
                    foundDistanceBetweenNumbers = currentCurve >= curveNumberStart && !(currentCurve > surface.CalcPoints.Count);
                }


                if (foundDistanceBetweenNumbers)
                {
                    if (curveNumberStart == currentCurve)
                    {
                        distance = Distance2D(startPointTemp.X, startPointTemp.Z, endPointTemp.X, endPointTemp.Z);
                    }
                    else
                    {
                        // Sums three parts: from the start to the end vertex of its segment, the
                        // whole segments in between, and from the start vertex of the end's
                        // segment to the end. Example: on (0,0),(3,4),(9,4), the points (1.5,2)
                        // and (6,4) give 2.5+3=5.5.
                        distance = Distance2D(startPointTemp.X, startPointTemp.Z, surface.CalcPoints[curveNumberStart].X, surface.CalcPoints[curveNumberStart].Z);
                        for (var i = curveNumberStart + 1; i < currentCurve; i++)
                        {
                            distance += Distance2D(surface.CalcPoints[i].X, surface.CalcPoints[i].Z, surface.CalcPoints[i - 1].X, surface.CalcPoints[i - 1].Z);
                        }

                        distance += Distance2D(surface.CalcPoints[currentCurve - 1].X, surface.CalcPoints[currentCurve - 1].Z, endPointTemp.X,
                            endPointTemp.Z);
                    }
                }
            }

            return distance;
        }

        /// <summary>
        /// Inputs for the water-moment calculation on a slice side. ZValuesPoint is read as [0] top
        /// and [1] bottom, and ZRotation is the level that lever arms are measured from.
        /// </summary>
        public class CalculateMomentFromWaterAgainstSideSliceInput
        {
            public bool WaterForcePointsToLeftDirection { get; set; }
            public double XCoordinate { get; set; }
            public double[] ZValuesPoint { get; set; }
            public double ZRotation { get; set; }
            public double UnitWeightWater { get; set; }
            public WaterDefinitionOptions WaterDefinition { get; set; }
            public GeometryPointString PhreaticLine { get; set; }
            public GeometryPointString SurfaceLine { get; set; }
        }

        /// <summary>
        /// Result of the water-moment calculation. Its sign follows the direction in which the
        /// water pushes.
        /// </summary>
        public class CalculateMomentFromWaterAgainstSideSliceOutput
        {
            public double Moment { get; set; }
            public double Force { get; set; }
        }
    }
}
