using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;

namespace Quarovan.Geotechnics.SurfaceLines
{
    /// <summary>
    /// Provides a set of extensions for the class <see cref="SurfaceLine2"/>.
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.SurfaceLine2Extensions")]
    public static class SurfaceLine2Extensions
    {
        /// <summary>
        /// Gets the characteristic points between two types - inclusive.
        /// </summary>
        /// <param name="line">The <see cref="SurfaceLine2"/> the characteristic points are part of.</param>
        /// <param name="startType">The start.</param>
        /// <param name="endType">The end.</param>
        /// <returns></returns>
        public static CharacteristicPoint[] GetRange(this SurfaceLine2 line, CharacteristicPointType startType, CharacteristicPointType endType)
        {
            // Points are collected in the order of CharacteristicPoints, so the result only makes
            // sense if that collection is ordered along the line.
            var foundPoints = new List<CharacteristicPoint>();
            var inSearch = false;
            foreach (CharacteristicPoint p in line.CharacteristicPoints)
            {
                CharacteristicPointType t = p.CharacteristicPointType;
                // The start check comes before the add, so the start point itself is included; the
                // end check comes after the add, so the end point is included too.
                if (t == startType)
                {
                    inSearch = true;
                }
                if (inSearch)
                {
                    foundPoints.Add(p);
                }
                // The end type ends the search even if the start type was never seen, which gives
                // an empty or partial array rather than an error.
                if (t == endType)
                {
                    return foundPoints.ToArray();
                }
            }
            // Safety return
            return new CharacteristicPoint[0];
        }

        /// <summary>
        /// Determines whether the surfaceline holds annotations to model a geometrical dike.
        /// </summary>
        /// <param name="line"><see cref="SurfaceLine2"/> instance whose annotations are considered.</param>
        /// <returns><c>true</c> if the surfaceline holds annotations to model a geometrical dike; otherwise <c>false</c>.</returns>
        public static bool HasDike(this SurfaceLine2 line)
        {
            // Requires both toes and both tops; a point that is annotated but has a NaN X counts
            // as missing.
            return
                IsDefined(line, CharacteristicPointType.DikeToeAtRiver) &&
                IsDefined(line, CharacteristicPointType.DikeTopAtRiver) &&
                IsDefined(line, CharacteristicPointType.DikeTopAtPolder) &&
                IsDefined(line, CharacteristicPointType.DikeToeAtPolder);
        }

        /// <summary>
        /// Determines whether the surfaceline holds annotations to model a shouldern inside.
        /// </summary>
        /// <param name="line"><see cref="SurfaceLine2"/> instance whose annotations are considered.</param>
        /// <returns><c>true</c> if the surfaceline holds annotations to model a shoulder inside; otherwise <c>false</c>.</returns>
        public static bool HasShoulderInside(this SurfaceLine2 line)
        {
            return
                IsDefined(line, CharacteristicPointType.ShoulderTopInside) &&
                IsDefined(line, CharacteristicPointType.ShoulderBaseInside);
        }

        /// <summary>
        /// Determines whether the surfaceline holds annotations to model a ditch.
        /// </summary>
        /// <param name="line"><see cref="SurfaceLine2"/> instance whose annotations are considered.</param>
        /// <returns><c>true</c> if the surfaceline holds annotations to model a ditch; otherwise <c>false</c>.</returns>
        public static bool HasDitch(this SurfaceLine2 line)
        {
            return
                IsDefined(line, CharacteristicPointType.DitchDikeSide) &&
                IsDefined(line, CharacteristicPointType.DitchPolderSide);
        }

        /// <summary>
        /// Gets the list of <see cref="GeometryPoint"/> between the start and end value.
        /// </summary>
        /// <param name="line">The surface line from which to get the points.</param>
        /// <param name="startX">Defines the start of the segment.</param>
        /// <param name="endX">Defines the end of the segment.</param>
        /// <returns>A list of <see cref="GeometryPoint"/>.</returns>
        public static IEnumerable<GeometryPoint> GetPointSegmentBetween(this SurfaceLine2 line, double startX, double endX)
        {
            return GetGeometryPointsInRange(line, startX, endX, false);
        }

        /// <summary>
        /// Gets the list of <see cref="GeometryPoint"/> between the start and end value - including both the limits.
        /// </summary>
        /// <param name="line">The surface line from which to get the points.</param>
        /// <param name="startX">Defines the start of the segment.</param>
        /// <param name="endX">Defines the end of the segment.</param>
        /// <returns>A list of <see cref="GeometryPoint"/>.</returns>
        public static IEnumerable<GeometryPoint> GetPointSegmentIncluding(this SurfaceLine2 line, double startX, double endX)
        {
            return GetGeometryPointsInRange(line, startX, endX, true);
        }

        /// <summary>
        /// Gets the list of <see cref="GeometryPoint"/> from a given start value to the end of the surface line.
        /// </summary>
        /// <param name="line">The surface line from which to get the points.</param>
        /// <param name="startX">Defines the inclusive start of the segment.</param>
        /// <returns>A list of <see cref="GeometryPoint"/>.</returns>
        public static IEnumerable<GeometryPoint> GetSurfaceLineTailIncluding(this SurfaceLine2 line, double startX)
        {
            // Null points are skipped, and points up to 0.001 to the left of startX still count as
            // part of the tail.
            return line.Geometry.Points.Where(gp => gp != null && (gp.X > startX || gp.X.AlmostEquals(startX, 0.001))).OrderBy(gp => gp.X);
        }

        /// <summary>
        /// Gets the limit point when designing a shoulder. If the shoulder inside is present, this will return the top,
        /// otherwise, this will return the dike toe in.
        /// </summary>
        /// <param name="line">The line from which to get the point.</param>
        /// <returns>The limit point.</returns>
        public static GeometryPoint GetLimitPointForShoulderDesign(this SurfaceLine2 line)
        {
            // Falls back to the polder toe only when no inner shoulder top is annotated; returns
            // null when neither exists.
            return line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderTopInside) ??
                   line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
        }

        /// <summary>
        /// Gets the dikeToeInward point, which can either be the shoulderBaseInward, or the dikeToeInward.
        /// </summary>
        /// <param name="line">The line from which to get the point.</param>
        /// <returns>The inward dike toe.</returns>
        public static GeometryPoint GetDikeToeInward(this SurfaceLine2 line)
        {
            // A shoulder base takes priority, so with a berm the inner slope runs from the crest
            // down to the shoulder base instead of the polder toe.
            return line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside) ??
                   line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
        }

        /// <summary>
        /// Get the height projection of the dike.
        /// </summary>
        /// <param name="line">The line from which to take the dike height.</param>
        /// <returns>The height of the dike.</returns>
        public static double? GetDikeHeight(this SurfaceLine2 line)
        {
            var dikeTopAtRiver = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
            return dikeTopAtRiver?.Z;
        }

        /// <summary>
        /// Gets the cotangent of the inner slope of the surface line.
        /// </summary>
        /// <param name="line">The line from which to get the value.</param>
        /// <returns>The inner slope cotangent.</returns>
        public static double GetCotangentOfInnerSlope(this SurfaceLine2 line)
        {
            var dikeTopAtPolder = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
            if (dikeTopAtPolder == null)
            {
                throw new InvalidOperationException($"{nameof(GetCotangentOfInnerSlope)} requires characteristic point {nameof(CharacteristicPointType.DikeTopAtPolder)} to be defined.");
            }

            var toeInward = GetDikeToeInward(line);
            if (toeInward == null)
            {
                throw new InvalidOperationException($"{nameof(GetCotangentOfInnerSlope)} requires either of characteristic points {nameof(CharacteristicPointType.ShoulderBaseInside)} or {nameof(CharacteristicPointType.DikeToeAtPolder)} to be defined.");
            }

            // The absolute value makes the result independent of the direction of the X axis.
            // Example: toe at (20, 0) and crest at (14, 3) give |6 / -3| = 2. Equal heights give a
            // division by zero, which yields infinity or NaN rather than an exception.
            return Math.Abs((toeInward.X - dikeTopAtPolder.X) / (dikeTopAtPolder.Z - toeInward.Z));
        }

        /// <summary>
        /// Determines the intersection <see cref="GeometryPoint"/> with the given level.
        /// </summary>
        /// <param name="line">The surface line to get the level for.</param>
        /// <param name="level">The level to intersect with.</param>
        /// <returns>All points that intersect with the given level.</returns>
        public static GeometryPoint DetermineIntersectionWithLevel(this SurfaceLine2 line, double level)
        {
            // The water line spans from the first X of the geometry to SurfaceLevelInside, but
            // only the outer-slope part is searched for a crossing.
            var minimumX = line.Geometry.GetMinX();
            Line waterlevelLine = GetWaterlevelLineStartingFrom(line, level, minimumX);
            return DetermineIntersectionWithHorizontalLevel(line, waterlevelLine);
        }

        /// <summary>
        /// Determines the intersection <see cref="GeometryPoint"/> with the given level. It only considers the part of the surface
        /// line between the taludRiverSide and the end of the surface line.
        /// </summary>
        /// <param name="line">The surface line to get the level for.</param>
        /// <param name="level">The level to intersect with.</param>
        /// <returns>All points that intersect with the given level.</returns>
        public static GeometryPoint DetermineIntersectionBetweenTaludRiverSideAndWaterLevel(this SurfaceLine2 line, double level)
        {
            // Throws a NullReferenceException when SurfaceLevelOutside is not annotated.
            var surfaceLevelOutside = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelOutside).X;
            Line waterlevelLine = GetWaterlevelLineStartingFrom(line, level, surfaceLevelOutside);
            return DetermineIntersectionWithHorizontalLevel(line, waterlevelLine);
        }

        /// <summary>
        /// Get the dike length projection on horizontal axe, defined as x(DikeToeInward) - x(DikeToeOutward).
        /// </summary>
        /// <param name="line">The line from which to take the dike length.</param>
        /// <returns>The length of the dike.</returns>
        public static double? GetDikeLength(this SurfaceLine2 line)
        {
            var dikeToeAtRiver = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver);
            var dikeToeAtPolder = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);

            if (dikeToeAtRiver != null && dikeToeAtPolder != null)
            {
                // The absolute value keeps the length positive whichever toe has the larger X.
                return Math.Abs(dikeToeAtRiver.X - dikeToeAtPolder.X);
            }
            return null;
        }

        /// <summary>
        /// Removes points between (endpoints exclusive) the start and end <see cref="GeometryPoint"/>s
        /// along a x coordinate.
        /// </summary>
        /// <param name="line">The <see cref="SurfaceLine2"/> to remove the points from.</param>
        /// <param name="startX">The lowest start value.</param>
        /// <param name="endX">The highest end value.</param>
        public static void RemoveSegmentBetween(this SurfaceLine2 line, double startX, double endX)
        {
            RemoveGeometryPointsInRange(line, startX, endX, false);
        }

        /// <summary>
        /// Removes points between (endpoints inclusive) the start and end <see cref="GeometryPoint"/>s
        /// along a x coordinate.
        /// </summary>
        /// <param name="line">The <see cref="SurfaceLine2"/> to remove the points from.</param>
        /// <param name="startX">The lowest start value.</param>
        /// <param name="endX">The highest end value.</param>
        public static void RemoveSegmentIncluding(this SurfaceLine2 line, double startX, double endX)
        {
            RemoveGeometryPointsInRange(line, startX, endX, true);
        }

        /// <summary>
        /// Is the <see cref="GeometryPoint" /> part of the surface line as characteristic point (i.e. annotation).
        /// </summary>
        /// <param name="line">The line to get the characteristic points of.</param>
        /// <param name="point">The <see cref="GeometryPoint" /> to query for.</param>
        /// <returns><c>true</c> if <paramref name="point" /> is a characteristic point; otherwise, <c>false</c>.</returns>
        public static bool IsCharacteristicPoint(this SurfaceLine2 line, GeometryPoint point)
        {
            // Matches by location rather than by reference, so a separate point at the same
            // coordinates also counts.
            return line.CharacteristicPoints.Any(point.LocationEquals);
        }

        /// <summary>
        /// Is the <see cref="GeometryPoint" /> part of the surface line as a <see cref="CharacteristicPointType"/> representing a
        /// non water retaining object annotation.
        /// </summary>
        /// <param name="line">The line to get the characteristic points of.</param>
        /// <param name="point">The <see cref="GeometryPoint" /> to query for.</param>
        /// <returns><c>true</c> if <paramref name="point" /> is a non water retaining object characteristic point; otherwise, <c>false</c>.</returns>
        public static bool IsNonWaterRetainingObjectPoint(this SurfaceLine2 line, GeometryPoint point)
        {
            var relevantCharacteristicPointTypes = new[]
            {
                CharacteristicPointType.NonWaterRetainingObjectPoint1,
                CharacteristicPointType.NonWaterRetainingObjectPoint2,
                CharacteristicPointType.NonWaterRetainingObjectPoint3,
                CharacteristicPointType.NonWaterRetainingObjectPoint4
            };

            foreach (var pointType in relevantCharacteristicPointTypes)
            {
                var geometryPoint = line.CharacteristicPoints.GetGeometryPoint(pointType);
                if (geometryPoint != null && geometryPoint.LocationEquals(point))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the starting point used in the erosion entry length determination for a 
        /// <see cref="SurfaceLine2"/>.
        /// </summary>
        /// <param name="line">The line to get the <see cref="GeometryPoint" /> from.</param>
        /// <returns>The starting point as determined by the type order <paramref name="line" />.</returns>
        public static GeometryPoint GetStartingPoint(this SurfaceLine2 line)
        {
            // The order sets the priority: shoulder base outside, then shoulder top outside, then
            // river toe; null only when all three are absent.
            return line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderBaseOutside) ??
                   line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderTopOutside) ??
                   line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver);
        }

        /// <summary>
        /// Checks whether the ordering of points by ascending x coordinate is correct (i.e. each point's X value is either
        /// equal or greater than the one preceding it).
        /// </summary>
        /// <param name="line">The line to check the points with.</param>
        /// <returns><c>true</c> if the points are in the correct order; otherwise <c>false</c>.</returns>
        public static bool ArePointsAscending(this SurfaceLine2 line)
        {
            // Equal X values in neighbouring points are allowed, so vertical segments still count
            // as ascending. An empty or single-point line is ascending.
            for (var i = 1; i < line.Geometry.Points.Count; i++)
            {
                if (line.Geometry.Points[i].X < line.Geometry.Points[i - 1].X)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Determines whether a ditch has all the needed limits, and whether they are correctly positioned.
        /// A surface line without a ditch is considered correct.
        /// </summary>
        /// <param name="line">The surface line from which to consider the ditch.</param>
        /// <returns>Is the ditch correct.</returns>
        public static bool IsDitchCorrect(this SurfaceLine2 line)
        {
            // With no ditch the line is correct right away; otherwise the two bottom points must
            // exist and lie in the right order.
            bool isCorrect = !line.HasDitch();

            if (!isCorrect)
            {
                var bottomDitchDikeSide = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDitchDikeSide);
                var bottomDitchPolderSide = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDitchPolderSide);
                isCorrect = bottomDitchDikeSide != null && bottomDitchPolderSide != null;
                var ditchPolderSide = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchPolderSide);
                var ditchDikeSide = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide);
                if (isCorrect)
                {
                    // From the dike side to the polder side the X values must not decrease, and
                    // each bottom must lie no higher than its own ditch edge.
                    isCorrect = ditchPolderSide.X >= bottomDitchPolderSide.X && 
                                bottomDitchPolderSide.X >= bottomDitchDikeSide.X && 
                                bottomDitchDikeSide.X >= ditchDikeSide.X && 
                                bottomDitchDikeSide.Z <= ditchDikeSide.Z && 
                                bottomDitchPolderSide.Z <= ditchPolderSide.Z;
                }
            }
            return isCorrect;
        }

        /// <summary>
        /// Gets the tangent of the slope of the line projected in 2D.
        /// </summary>
        /// <param name="line">The original line.</param>
        /// <returns>The tangent of the angle.</returns>
        public static double TanSlopeInside(this SurfaceLine2 line)
        {
            GeometryPoint dikeToeInward = line.GetDikeToeInward();
            var dikeTopAtPolder = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
            // The sign is kept, unlike GetCotangentOfInnerSlope. Example: crest at (14, 3) and toe
            // at (20, 0) give 3 / 6 = 0.5. Throws when the crest or both inner toes are missing.
            return (dikeTopAtPolder.Z - dikeToeInward.Z) / (dikeToeInward.X - dikeTopAtPolder.X);
        }

        /// <summary>
        /// Checks whether the water level is above the river bottom. If the water level is above the river bottom, the original value of the waterlevel is returned.
        /// If the water level is below the river bottom, the river bottom value is returned.
        /// </summary>
        /// <param name="line">The surface line.</param>
        /// <param name="riverLevel">The river water level.</param>
        /// <returns>Waterlevel above river bottom.</returns>
        public static double? EnsureWaterLevelIsAboveRiverBottom(this SurfaceLine2 line, double? riverLevel)
        {
            if (riverLevel != null)
            {
                // Throws when SurfaceLevelOutside is missing; a null river level skips that
                // lookup.
                double surfaceZLevelOutside = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelOutside).Z;
                riverLevel = Math.Max(surfaceZLevelOutside, (double) riverLevel);
            }
            return riverLevel;
        }

        /// <summary>
        /// Determines the length of the shoulder inside to construct the given shoulder dikeToeInward.
        /// </summary>
        /// <param name="line">The surface line from which to construct the shoulder.</param>
        /// <param name="shoulderTopInside">The coordinates of the shoulder dikeToeInward.</param>
        /// <returns>The length of the shoulder inside.</returns>
        public static double DetermineShoulderLengthForGivenShoulderTopInside(this SurfaceLine2 line, GeometryPoint shoulderTopInside)
        {
            var dikeTopAtPolder = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
            var dikeToeAtPolder = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
            // With an inner shoulder the slope runs from the crest to the shoulder base; otherwise
            // it runs from the crest to the polder toe.
            var shouldBaseInside = line.HasShoulderInside() ? line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside) : dikeToeAtPolder;
            var surfaceLevelInside = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelOutside);
            // The crest-to-base slope is extended until it meets a horizontal line at the shoulder
            // top height, and the shoulder length is measured from that meeting point.
            var intersectionPointWithExtrapolation = LineHelper.GetIntersectionPointWithExtrapolation(dikeTopAtPolder, shouldBaseInside,
                                                                                                      shoulderTopInside, GeometryPoint.CreateNewXZPoint(surfaceLevelInside.X, shoulderTopInside.Z));
            
            // Example: the slope is extended to X = 16 at the top height and the top is at X = 22,
            // which gives a length of 6.
            return shoulderTopInside.X - intersectionPointWithExtrapolation.X;
        }

        /// <summary>
        /// Determines the height of the entire shoulder.
        /// </summary>
        /// <param name="line">The surface line from which to consider the value.</param>
        /// <returns>The shoulder height.</returns>
        public static double DetermineShoulderHeight(this SurfaceLine2 line)
        {
            var shoulderTopInside = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderTopInside);
            var shoulderBaseInside = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside);
            if ((shoulderTopInside != null) && (shoulderBaseInside != null))
            {
                // The height is measured from the polder toe, not from the shoulder base; throws
                // if the polder toe is missing.
                return shoulderTopInside.Z - line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z;
            }
            return 0.0;
        }

        /// <summary>
        /// Gets the shoulder length of the surface line.
        /// </summary>
        /// <param name="line">The line to take the shoulder length from.</param>
        /// <returns>The shoulder length.</returns>
        public static double DetermineShoulderWidth(this SurfaceLine2 line)
        {
            var shoulderTopInside = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderTopInside);
            
            if ((shoulderTopInside != null) && line.HasAnnotation(CharacteristicPointType.ShoulderBaseInside))
            {
                return DetermineShoulderLengthForGivenShoulderTopInside(line, shoulderTopInside);
            }
            return 0.0;
        }

        /// <summary>
        /// Gets the characteristic points from a <see cref="SurfaceLine2"/> which need to have
        /// their X value in ascending order.
        /// </summary>
        /// <param name="line"><see cref="SurfaceLine2"/> instance to get the characteristic points from.</param>
        /// <returns>All <see cref="CharacteristicPoint"/>s which need to have their X value sorted.</returns>
        public static IEnumerable<CharacteristicPoint> GetCharacteristicPointsRequiringAscendingX(this SurfaceLine2 line)
        {
            // The result is sorted by enum value, so the order of CharacteristicPointType sets the
            // expected order along X. Points with a NaN X and types that may lie anywhere are left
            // out.
            return line.CharacteristicPoints.Where(p => !double.IsNaN(p.X) && 
                                                        p.CharacteristicPointType != CharacteristicPointType.None && 
                                                        p.CharacteristicPointType != CharacteristicPointType.TrafficLoadInside &&
                                                        p.CharacteristicPointType != CharacteristicPointType.TrafficLoadOutside &&
                                                        p.CharacteristicPointType != CharacteristicPointType.NonWaterRetainingObjectPoint1 &&
                                                        p.CharacteristicPointType != CharacteristicPointType.NonWaterRetainingObjectPoint2 &&
                                                        p.CharacteristicPointType != CharacteristicPointType.NonWaterRetainingObjectPoint3 &&
                                                        p.CharacteristicPointType != CharacteristicPointType.NonWaterRetainingObjectPoint4 &&
                                                        p.CharacteristicPointType != CharacteristicPointType.DunesBoundaryProfile &&
                                                        p.CharacteristicPointType != CharacteristicPointType.DunesTransectLocation)
                            .OrderBy(p => p.CharacteristicPointType);
        }

        /// <summary>
        /// Gets the characteristic points of the <see cref="SurfaceLine2"/> which are relevant for
        /// the ditch dike side and ditch polder side and bottom ditch dike side and bottom ditch polder side.
        /// </summary>
        /// <param name="line">The <see cref="SurfaceLine2"/> instance to get the points from.</param>
        /// <returns>A collection of <see cref="CharacteristicPoint"/> sorted by location.</returns>
        public static IEnumerable<CharacteristicPoint> GetCharacteristicPointsForDitch(this SurfaceLine2 line)
        {
            // Sorting by enum value here also gives the expected order of the ditch points along
            // X.
            return line.CharacteristicPoints.Where(p => !double.IsNaN(p.X) && 
                                                       (p.CharacteristicPointType == CharacteristicPointType.DitchDikeSide ||
                                                        p.CharacteristicPointType == CharacteristicPointType.BottomDitchDikeSide ||
                                                        p.CharacteristicPointType == CharacteristicPointType.BottomDitchPolderSide ||
                                                        p.CharacteristicPointType == CharacteristicPointType.DitchPolderSide))
                            .OrderBy(p => p.CharacteristicPointType);
        }

        /// <summary>
        /// Gets the characteristic points of the <see cref="SurfaceLine2"/> which are relevant for
        /// the shoulder inside.
        /// </summary>
        /// <param name="line">The <see cref="SurfaceLine2"/> instance to get the points from.</param>
        /// <returns>A collection of <see cref="CharacteristicPoint"/> sorted by location.</returns>
        public static IEnumerable<CharacteristicPoint> GetCharacteristicPointsForShoulderInside(this SurfaceLine2 line)
        {
            return line.CharacteristicPoints.Where(p => !double.IsNaN(p.X) && 
                                                       (p.CharacteristicPointType == CharacteristicPointType.ShoulderBaseInside ||
                                                        p.CharacteristicPointType == CharacteristicPointType.ShoulderTopInside))
                            .OrderBy(p => p.CharacteristicPointType);
        }

        /// <summary>
        /// Gets the characteristic points of the <see cref="SurfaceLine2"/> which are relevant for
        /// the shoulder outside.
        /// </summary>
        /// <param name="line">The <see cref="SurfaceLine2"/> instance to get the points from.</param>
        /// <returns>A collection of <see cref="CharacteristicPoint"/> sorted by location.</returns>
        public static IEnumerable<CharacteristicPoint> GetCharacteristicPointsForShoulderOutside(this SurfaceLine2 line)
        {
            return line.CharacteristicPoints.Where(p => !double.IsNaN(p.X) && 
                                                       (p.CharacteristicPointType == CharacteristicPointType.ShoulderBaseOutside ||
                                                        p.CharacteristicPointType == CharacteristicPointType.ShoulderTopOutside))
                            .OrderBy(p => p.CharacteristicPointType);
        }

        /// <summary>
        /// Gets the characteristic points of the <see cref="SurfaceLine2"/> which are relevant for
        /// the traffic loads.
        /// </summary>
        /// <param name="line">The <see cref="SurfaceLine2"/> instance to get the points from.</param>
        /// <returns>A collection of <see cref="CharacteristicPoint"/> sorted by location.</returns>
        public static IEnumerable<CharacteristicPoint> GetCharacteristicPointsForTrafficLoads(this SurfaceLine2 line)
        {
            return line.CharacteristicPoints.Where(p => !double.IsNaN(p.X) && 
                                                       (p.CharacteristicPointType == CharacteristicPointType.TrafficLoadInside ||
                                                        p.CharacteristicPointType == CharacteristicPointType.TrafficLoadOutside))
                            .OrderBy(p => p.CharacteristicPointType);
        }

        /// <summary>
        /// Checks whether the annotation of the given type exists in the surface line.
        /// </summary>
        /// <param name="line">The surface line to check.</param>
        /// <param name="type">The <see cref="CharacteristicPointType"/> of the annotation to check.</param>
        /// <returns>Does the point exist.</returns>
        public static bool HasAnnotation(this SurfaceLine2 line, CharacteristicPointType type)
        {
            return line.CharacteristicPoints.GetGeometryPoint(type) != null;
        }

        /// <summary>
        /// Returns the height to be used in the height table in dikeProfile. If dike top at river is defined, we use that, otherwise we 
        /// return null, to indicate that we cannot contruct a default table.
        /// </summary>
        /// <param name="line">The line from which to consider the data.</param>
        /// <returns>The height for default table, null if no default table should be calculated.</returns>
        public static double? GetDefaultDikeTableHeight(this SurfaceLine2 line)
        {
            var dikeTopAtRiver = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
            return dikeTopAtRiver?.Z;
        }

        /// <summary>
        /// Ensures that a point of the given type is present within the surfaceline, based upon the assumtion
        /// that a point is unique if (and only if) it has a unique X coordinate.
        /// </summary>
        /// <param name="line">The surface line.</param>
        /// <param name="x">The x.</param>
        /// <param name="y"></param>
        /// <param name="z">The z (no default value).</param>
        /// <param name="type">The type (no default value).</param>
        /// <exception cref="NotImplementedException">When the characteristic points do not require the geometry to contain them.</exception>
        public static void EnsurePointOfType(this SurfaceLine2 line, double x, double y, double z, CharacteristicPointType? type)
        {
            // Only lines whose geometry must contain every characteristic point are supported.
            if (!line.CharacteristicPoints.GeometryMustContainPoint)
            {
                throw new NotImplementedException("SurfaceLine specific method, not implemented for 'Ringtoets'-mode.");
            }

            bool isAddingPointRequired = false;
            bool isLocationChanged = false;

            GeometryPoint point = null;
            var gp = new GeometryPoint
            {
                X = x,
                Y = y,
                Z = z
            };

            if (type != null)
            {
                point = line.CharacteristicPoints.GetGeometryPoint(type.Value);
                if (point != null)
                {
                    // The point is already at the requested location, so nothing changes.
                    if (point.LocationEquals(gp))
                    {
                        return;
                    }
                    IEnumerable<CharacteristicPointType> cpts = line.GetCharacteristicPoints(point);
                    // The point carries more than one real annotation. Moving it would also move
                    // the other annotations, so a point at the new location is found or created
                    // instead.
                    if (cpts.Count(cpt => cpt != CharacteristicPointType.None) > 1)
                    {
                        point = line.Geometry.GetPointAt(gp.X, gp.Y, gp.Z);
                        if (point == null)
                        {
                            point = gp;
                            isAddingPointRequired = true;
                        }
                    }
                    else
                    {
                        // The point carries only this annotation, so it is moved in place. The
                        // isLocationChanged flag then skips re-annotating it below.
                        point.X = x;
                        point.Y = y;
                        point.Z = z;
                        isLocationChanged = true;
                    }
                }
            }
            // No type was given, or the type had no point yet, so an existing point at the exact
            // location is reused.
            if (point == null)
            {
                // No point found, try to find by location
                point = line.Geometry.GetPointAt(x, y, z);
            }

            if (point == null)
            {
                // Again, no point found, so add new one
                point = new GeometryPoint
                {
                    X = x,
                    Y = y,
                    Z = z
                };
                isAddingPointRequired = true;
            }

            if (isAddingPointRequired)
            {
                line.Geometry.Points.Add(point);
                // With a null type, the new point is added with CharacteristicPointType.None.
                line.AddCharacteristicPoint(point, new[]
                {
                    type.GetValueOrDefault()
                });
            }
            else if (type != null && (!isLocationChanged))
            {
                // The reused point already carries a real annotation, so another characteristic
                // point is added for it rather than replacing the existing one.
                if (line.CharacteristicPoints.Any(cp => ReferenceEquals(cp.GeometryPoint, point) && cp.CharacteristicPointType != CharacteristicPointType.None))
                {
                    line.AddCharacteristicPoint(point, new[]
                    {
                        type.Value
                    });
                }
                else
                {
                    // An index of -1 is passed on when the point has no characteristic-point entry
                    // at all.
                    int index = -1;
                    for (var j = 0; j < line.CharacteristicPoints.Count; j++)
                    {
                        if (ReferenceEquals(line.CharacteristicPoints[j].GeometryPoint, point))
                        {
                            index = j;
                            break;
                        }
                    }
                    line.CharacteristicPoints.Annotate(index, type.Value);
                }
            }
        }

        /// <summary>
        /// Ensures that a point of the given type is present within the surfaceline, based upon the assumtion
        /// that a point is unique if (and only if) it has a unique X coordinate.
        /// </summary>
        /// <param name="line">The dike profile.</param>
        /// <param name="x">The x.</param>
        /// <param name="z">The z (no default value).</param>
        /// <param name="type">The type (no default value).</param>
        public static void EnsurePointOfType(this SurfaceLine2 line, double x, double z, CharacteristicPointType? type)
        {
            EnsurePointOfType(line, x, 0, z, type);
        }

        /// <summary>
        /// Ensures that a point (of no type) at (x, y, z) is present within the surfaceline.
        /// </summary>
        public static void EnsurePointOfType(this SurfaceLine2 line, double x, double y, double z)
        {
            EnsurePointOfType(line, x, y, z, null);
        }

        /// <summary>
        /// Ensures that a point of the given type is present within the surfaceline.
        /// </summary>
        /// <param name="line">The dike profile.</param>
        /// <param name="x">The x.</param>
        /// <param name="z">The z.</param>
        public static void EnsurePoint(this SurfaceLine2 line, double x, double z)
        {
            EnsurePointOfType(line, x, 0, z, null);
        }

        /// <summary>
        /// Fulls the deep clone of the given <see cref="SurfaceLine2"/> into another <see cref="SurfaceLine2"/>.
        /// </summary>
        /// <param name="source">The source line.</param>
        /// <param name="target">The target line.</param>
        /// <param name="mechanisms">The mechanisms for cloning.</param>
        public static void FullDeepClone(this SurfaceLine2 source, SurfaceLine2 target, Mechanism[] mechanisms)
        {
            // Events are suppressed while the target is only partly built. The global mechanism
            // list is swapped in just for the visibility filter.
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                Mechanism[] original = MechanismSupport.Mechanisms;
                MechanismSupport.Mechanisms = mechanisms;
                target.Name = source.Name;
                target.CharacteristicPoints.GeometryMustContainPoint = source.CharacteristicPoints.GeometryMustContainPoint;
                // The geometry is cloned first. The characteristic points are then given their own
                // cloned points, and those are not the instances in the cloned geometry.
                target.Geometry = source.Geometry.Clone();
                target.CharacteristicPoints.Clear();

                // Only annotated types that are visible for the given mechanisms are copied.
                foreach (CharacteristicPoint characteristicPoint in source.CharacteristicPoints.Where(cp => cp.CharacteristicPointType != CharacteristicPointType.None && MechanismSupport.IsMechanismVisible(cp.CharacteristicPointType)))
                {
                    var cgm = (GeometryPoint) characteristicPoint.GeometryPoint.Clone();
                    target.AddCharacteristicPoint(cgm, new[]
                    {
                        characteristicPoint.CharacteristicPointType
                    });
                }
                // This restore is skipped if an exception is thrown above, which leaves the global
                // mechanisms swapped.
                MechanismSupport.Mechanisms = original;
            });
        }

        /// <summary>
        /// Gets the part of surface line with specified part and end point types.
        /// </summary>
        /// <param name="line">The surface line.</param>
        /// <param name="startPointType">Start point type.</param>
        /// <param name="endPointType">End point type.</param>
        /// <returns>The <see cref="GeometryPointString"/>.</returns>
        public static GeometryPointString GetPartOfSurfaceLine(this SurfaceLine2 line, CharacteristicPointType startPointType, CharacteristicPointType endPointType)
        {
            // Start and end come from the annotations. Geometry points within 0.001 of either one
            // are left out so that those points are not added twice.
            GeometryPoint startPoint = HasAnnotation(line, startPointType) ? line.CharacteristicPoints.GetGeometryPoint(startPointType) : null;
            GeometryPoint endPoint = HasAnnotation(line, endPointType) ? line.CharacteristicPoints.GetGeometryPoint(endPointType) : null;
            var ps = new GeometryPointString();
            if (startPoint != null)
            {
                ps.Points.Add(startPoint);
            }
            foreach (GeometryPoint gp in line.Geometry.Points)
            {
                // A missing start or end point leaves that side of the range open.
                bool isGreaterThanStartPoint = startPoint == null || (gp.X > startPoint.X + 0.001);
                bool isSmallerThanEndPoint = endPoint == null || (gp.X < endPoint.X - 0.001);
                if (isGreaterThanStartPoint && isSmallerThanEndPoint)
                {
                    ps.Points.Add(gp);
                }
            }
            if (endPoint != null)
            {
                ps.Points.Add(endPoint);
            }
            return ps;
        }

        public static bool IsDefined(this SurfaceLine2 line, CharacteristicPointType characteristicPointType)
        {
            // The point must be annotated and must have a numeric X; a NaN X counts as not
            // defined.
            return line.HasAnnotation(characteristicPointType) &&
                   !double.IsNaN(line.CharacteristicPoints.GetGeometryPoint(characteristicPointType).X);
        }

        private static IEnumerable<GeometryPoint> GetGeometryPointsInRange(SurfaceLine2 line, double startX, double endX, bool isInclusiveRange)
        {
            // An empty or reversed range is rejected before any filtering happens.
            if (endX <= startX)
            {
                throw new ArgumentException("End value is smaller or equal then the start value");
            }
            return GetGeometryPointsWithinRange(line, startX, endX, isInclusiveRange).OrderBy(cp => cp.X);
        }

        private static Line GetWaterlevelLineStartingFrom(SurfaceLine2 line, double level, double startXCoordinate)
        {
            var surfaceLevelInside = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelInside);
            var waterlevelLine = new Line();
            waterlevelLine.CreateHorizontalZLine(startXCoordinate, surfaceLevelInside.X, level);
            return waterlevelLine;
        }

        private static GeometryPoint DetermineIntersectionWithHorizontalLevel(SurfaceLine2 line, Line waterlevelLine)
        {
            // A level above the river crest throws a SurfaceLineException instead of returning
            // null.
            ThrowWhenLevelAboveDike(line, waterlevelLine.BeginPoint.Z);
            // Only points from SurfaceLevelOutside up to the river crest are searched, so only the
            // outer slope is considered. This relies on the points being in ascending X order.
            var pointsWhichIntersectWithLevel = line.Geometry.Points.Where(point => point.X >= line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelOutside).X &&
                                                                                    point.X <= line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver).X).ToList();

            // The first crossing from the outer side is returned. Null means the level meets no
            // segment.
            for (var i = 1; i < pointsWhichIntersectWithLevel.Count; i++)
            {
                var lineFromSurface = new Line();
                lineFromSurface.SetBeginAndEndPoints(new GeometryPoint(pointsWhichIntersectWithLevel[i - 1].X, 0,
                                                                       pointsWhichIntersectWithLevel[i - 1].Z),
                                                     new GeometryPoint(pointsWhichIntersectWithLevel[i].X, 0,
                                                                       pointsWhichIntersectWithLevel[i].Z));
                GeometryPoint intersectPoint = lineFromSurface.GetIntersectPointXZ(waterlevelLine);
                if (intersectPoint != null)
                {
                    return GeometryPoint.CreateNewXZPoint(intersectPoint.X, intersectPoint.Z);
                }
            }
            return null;
        }

        private static void ThrowWhenLevelAboveDike(SurfaceLine2 line, double Level)
        {
            var dikeTopAtRiver = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
            if (Level > dikeTopAtRiver.Z)
            {
                string message = $"Level ({Level:F2} m) should NOT be higher than surface line ({dikeTopAtRiver.Z:F2}))";
                throw new SurfaceLineException(message);
            }
        }

        private static void RemoveGeometryPointsInRange(SurfaceLine2 line, double startX, double endX, bool isInclusiveRange)
        {
            GeometryPoint[] geometryPointsToBeRemoved = GetGeometryPointsWithinRange(line, startX, endX, isInclusiveRange).ToArray();

            for (var i = 0; i < geometryPointsToBeRemoved.Length; i++)
            {
                GeometryPoint geometryPoint = geometryPointsToBeRemoved[i];

                // A point that carries an annotation loses only its annotations here; whether the
                // geometry point itself also goes is left to the characteristic point collection.
                CharacteristicPoint[] characteristicPointsToBeRemoved = line.CharacteristicPoints.Where(cp => ReferenceEquals(cp.GeometryPoint, geometryPoint)).ToArray();
                if (characteristicPointsToBeRemoved.Length == 0)
                {
                    line.Geometry.Points.RemoveAndNotify(geometryPoint);
                    continue;
                }
                foreach (CharacteristicPoint point in characteristicPointsToBeRemoved)
                {
                    line.CharacteristicPoints.Remove(point);
                }
            }
        }

        private static IEnumerable<GeometryPoint> GetGeometryPointsWithinRange(SurfaceLine2 line, double startX, double endX, bool isInclusiveRange)
        {
            if (isInclusiveRange)
            {
                // The inclusive range widens both ends by a tolerance of 0.001; the exclusive
                // range uses strict comparisons with no tolerance.
                return line.Geometry.Points.Where(cp => (cp.X >= startX || cp.X.AlmostEquals(startX, 0.001)) && (cp.X <= endX || cp.X.AlmostEquals(endX, 0.001)));
            }
            return line.Geometry.Points.Where(cp => cp.X > startX && cp.X < endX);
        }
    }
}
