/*
 * Tests SurfaceLineShoulderAdapter, which builds a new surface line with an inner shoulder from an
 * existing one. Each test builds an input line point by point, runs ConstructNewSurfaceLine and
 * checks the characteristic points and point counts of the result. Each test owns three disposable
 * objects: the input line, a Location and the produced line. The first two go in using statements;
 * the result goes in a using block or in try/finally, so it is released even when an assertion
 * throws. The cases are an existing skewed shoulder, extra plain geometry points, traffic load
 * points, and lines without a shoulder whose ditch moves and whose ditch bottom is levelled.
 */
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Geometry;
using Quarovan.Geotechnics.SurfaceLines;
using NUnit.Framework;
using Quarovan.Geotechnics.GeotechnicalGeometry;

namespace Quarovan.Dam.Tests
{
    public partial class SurfaceLineShoulderAdapterTest
    {
        /// <summary>
        /// Starts from the line with a skewed inner surface level and adds an existing inner
        /// shoulder. The shoulder runs from (9, 1) down to (11, 0.9), so its top falls 0.1 over 2 m
        /// of width, and the dike toe is at (13, 0). The traffic load test depends on this tilt:
        /// its points are placed exactly on this sloped shoulder top.
        /// </summary>
        private SurfaceLine2 CreateSurfaceLineWithShoulderAndSkewedSurfaceLevelInside()
        {
            SurfaceLine2 surfaceLine = CreateSurfaceLineWithSkewedSurfaceLevelInside();

            var newShoulderLeftPoint = new GeometryPoint
            {
                X = 9,
                Z = 1
            };
            var newShoulderRightPoint = new GeometryPoint
            {
                X = 11,
                Z = 0.9
            };

            var dikeToeAtPolderPoint = new GeometryPoint
            {
                X = 13,
                Z = 0
            };
            // Each call places a point at the given X and Z and tags it with a characteristic
            // type, so the adapter can find the shoulder and toe by type rather than by position.
            surfaceLine.EnsurePointOfType(newShoulderLeftPoint.X, newShoulderLeftPoint.Z, CharacteristicPointType.ShoulderBaseInside);
            surfaceLine.EnsurePointOfType(newShoulderRightPoint.X, newShoulderRightPoint.Z, CharacteristicPointType.ShoulderTopInside);
            surfaceLine.EnsurePointOfType(dikeToeAtPolderPoint.X, dikeToeAtPolderPoint.Z, CharacteristicPointType.DikeToeAtPolder);
            // Sorting once after all three insertions leaves the returned line ordered by X.
            surfaceLine.SortPoints();

            return surfaceLine;
        }

        [Test]
        public void AdaptedSurfaceLineWithShoulderWithSkewedSurfaceLevelInsideHasCorrectPointsInside()
        {
            // The input line and the location are disposed by the using statements, and the result
            // by the inner using block.
            using (SurfaceLine2 surfaceLine = CreateSurfaceLineWithShoulderAndSkewedSurfaceLevelInside())
            using (var location = new Location())
            {
                // Uses the default SlopeOfNewShoulder here, unlike the later tests, which set it
                // to 2.
                var adapter = new SurfaceLineShoulderAdapter(surfaceLine, location);

                // The arguments are 2 and 1. In the traffic load test, which uses the same call on
                // the same line, the new shoulder top comes out at Z 1.0, matching the second
                // argument.
                using (SurfaceLine2 result = adapter.ConstructNewSurfaceLine(2, 1))
                {
                    // Passes 1 and 2 to the evaluator, the reverse order of the
                    // ConstructNewSurfaceLine arguments, so the two parameter orders must be kept
                    // in step when either changes.
                    EvaluateAdaptedSurfaceLineWithSkewedSurfaceLevelInside(surfaceLine, result, 1, 2);
                }
            }
        }

        [Test]
        public void AdaptedSurfaceLineWithShoulderWithSkewedSurfaceLevelInsideAndInbetweenPointsHasCorrectPointsInside()
        {
            using (SurfaceLine2 surfaceLine = CreateSurfaceLineWithShoulderAndSkewedSurfaceLevelInside())
            using (var location = new Location())
            {
                //Add some points to test the handling of geometric points
                surfaceLine.EnsurePoint(8, 1.9);
                surfaceLine.EnsurePoint(10, 1);
                surfaceLine.EnsurePoint(12, 0.5);
                surfaceLine.EnsurePoint(14, -0.5);

                // The extra points were added after the helper's own sort, so the line is sorted
                // again before the adapter reads it.
                surfaceLine.SortPoints();

                var adapter = new SurfaceLineShoulderAdapter(surfaceLine, location)
                {
                    SlopeOfNewShoulder = 2
                };

                // The result is not in a using block here, so the finally clause below is what
                // disposes it.
                SurfaceLine2 result = adapter.ConstructNewSurfaceLine(2, 1);

                try
                {
                    // Checks that the input still has its 12 points afterwards, which shows the
                    // adapter leaves the source line's geometry unchanged.
                    Assert.AreEqual(12, surfaceLine.Geometry.Points.Count());
                    // The result has fewer points (9) than the input (12).
                    Assert.AreEqual(9, result.Geometry.Points.Count());

                    // The same evaluation as the plain case, so the extra points must not change
                    // where the shoulder points end up.
                    EvaluateAdaptedSurfaceLineWithSkewedSurfaceLevelInside(surfaceLine, result, 1, 2);
                }
                finally
                {
                    // The null check keeps the finally clause from throwing if
                    // ConstructNewSurfaceLine returned nothing, which would hide the real failure.
                    if (result != null)
                    {
                        result.Dispose();
                    }
                }
            }
        }

        [Test]
        public void AdaptedSurfaceLineWithTrafficLoadPointsShouldAdjustThosePoints()
        {
            // The helper line already has its shoulder top tilted from Z 1 at X 9 to Z 0.9 at X
            // 11.
            using (SurfaceLine2 surfaceLine = CreateSurfaceLineWithShoulderAndSkewedSurfaceLevelInside())
            using (var location = new Location())
            {
                // points on dike
                var point1 = new GeometryPoint
                {
                    X = 9.5,
                    Z = 0.975
                };
                // Both traffic points lie exactly on the tilted shoulder top, which falls 0.05 per
                // metre. At X 9.5 the height is 1 - 0.05 * 0.5 = 0.975, and at X 10.5 it is 1 -
                // 0.05 * 1.5 = 0.925.
                var point2 = new GeometryPoint
                {
                    X = 10.5,
                    Z = 0.925
                };
                // Tags the two points as the inner and outer traffic load points. The line is not
                // sorted again after these insertions.
                surfaceLine.EnsurePointOfType(point1.X, point1.Z, CharacteristicPointType.TrafficLoadInside);
                surfaceLine.EnsurePointOfType(point2.X, point2.Z, CharacteristicPointType.TrafficLoadOutside);

                var adapter = new SurfaceLineShoulderAdapter(surfaceLine, location);

                // Default slope, with the same arguments as the first test, so the new shoulder
                // top is horizontal at Z 1.
                SurfaceLine2 result = adapter.ConstructNewSurfaceLine(2, 1);

                try
                {
                    // The expected points keep their X (9.5 and 10.5) but are lifted to Z 1.0, the
                    // level of the new flat shoulder. So the adapter moves traffic points
                    // vertically onto the new top instead of dropping or shifting them.
                    var newPoint1 = new GeometryPoint
                    {
                        X = 9.5,
                        Z = 1.0
                    };
                    var newPoint2 = new GeometryPoint
                    {
                        X = 10.5,
                        Z = 1.0
                    };

                    // Compares X and Z separately with a 1e-7 tolerance, because the new heights
                    // come from interpolation along the geometry and need not be exact in floating
                    // point.
                    Assert.AreEqual(newPoint1.X, result.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.TrafficLoadInside).X, 1e-7);
                    Assert.AreEqual(newPoint2.X, result.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.TrafficLoadOutside).X, 1e-7);
                    Assert.AreEqual(newPoint1.Z, result.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.TrafficLoadInside).Z, 1e-7);
                    Assert.AreEqual(newPoint2.Z, result.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.TrafficLoadOutside).Z, 1e-7);
                }
                finally
                {
                    if (result != null)
                    {
                        result.Dispose();
                    }
                }
            }
        }

        [Test]
        public void AdaptedSurfaceLineWithoutShoulderHasCorrectIntersectionPointAtDikeAndDitch()
        {
            // Builds a line from scratch with no shoulder. GeometryMustContainPoint is set in the
            // initializer, before any point is added, so it applies to every EnsurePointOfType
            // call below.
            using (var surfaceLine = new SurfaceLine2
            {
                CharacteristicPoints = { GeometryMustContainPoint = true },
                Geometry = new LocalizedGeometryPointString()
            })
            using (var location = new Location())
            {
                var levelPoint = new GeometryPoint
                {
                    X = 0,
                    Z = 0
                };
                var dikeTopAtRiverPoint = new GeometryPoint
                {
                    X = 2,
                    Z = 2
                };
                var diskeTopAtPolderPoint = new GeometryPoint
                {
                    X = 3,
                    Z = 2
                };
                // With the dike top at (3, 2) and the toe at (4, 0), the inner slope drops 2 m
                // over 1 m of width.
                var dikeToeAtPolderPoint = new GeometryPoint
                {
                    X = 4,
                    Z = 0
                };
                // Ditch: dike side at (5, 0), bottom from (6, -2) to (7, -2), and the polder-side
                // intersection at (8, 0). Level ground then continues to X 100.
                var ditchDikeSidePoint = new GeometryPoint
                {
                    X = 5,
                    Z = 0
                };
                var ditchBottomPoint = new GeometryPoint
                {
                    X = 6,
                    Z = -2
                };
                var ditchPolderSidePoint = new GeometryPoint
                {
                    X = 7,
                    Z = -2
                };
                var intersectionPoint = new GeometryPoint
                {
                    X = 8,
                    Z = 0
                };
                var farAwayPoint = new GeometryPoint
                {
                    X = 100,
                    Z = 0
                };

                surfaceLine.EnsurePointOfType(levelPoint.X, levelPoint.Z, CharacteristicPointType.SurfaceLevelOutside);
                surfaceLine.EnsurePointOfType(dikeTopAtRiverPoint.X, dikeTopAtRiverPoint.Z, CharacteristicPointType.DikeTopAtRiver);
                surfaceLine.EnsurePointOfType(diskeTopAtPolderPoint.X, diskeTopAtPolderPoint.Z, CharacteristicPointType.DikeTopAtPolder);
                surfaceLine.EnsurePointOfType(dikeToeAtPolderPoint.X, dikeToeAtPolderPoint.Z, CharacteristicPointType.DikeToeAtPolder);
                surfaceLine.EnsurePointOfType(ditchDikeSidePoint.X, ditchDikeSidePoint.Z, CharacteristicPointType.DitchDikeSide);
                surfaceLine.EnsurePointOfType(ditchBottomPoint.X, ditchBottomPoint.Z, CharacteristicPointType.BottomDitchDikeSide);
                surfaceLine.EnsurePointOfType(ditchPolderSidePoint.X, ditchPolderSidePoint.Z, CharacteristicPointType.BottomDitchPolderSide);
                surfaceLine.EnsurePointOfType(intersectionPoint.X, intersectionPoint.Z, CharacteristicPointType.DitchPolderSide);
                surfaceLine.EnsurePointOfType(farAwayPoint.X, farAwayPoint.Z, CharacteristicPointType.SurfaceLevelInside);

                // A slope of 2 is used below to compute where the new toe lands.
                var adapter = new SurfaceLineShoulderAdapter(surfaceLine, location)
                {
                    SlopeOfNewShoulder = 2
                };

                // Worked numbers: a shoulder at height 1 starts where the old slope reaches Z 1,
                // at X 3.5, and with width 1 it ends at (4.5, 1). Going down 1 m at slope 2 adds 2
                // m of width, so the new toe is at (6.5, 0).
                SurfaceLine2 result = adapter.ConstructNewSurfaceLine(1, 1);

                try
                {
                    // LocationEquals compares positions, so these asserts check where the points
                    // lie rather than object identity.
                    GeometryPoint shoulderInsideLeft = GeometryPoint.CreateNewXZPoint(3.5, 1);
                    GeometryPoint shoulderInsideLeftResult = result.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside);
                    Assert.IsTrue(shoulderInsideLeft.LocationEquals(shoulderInsideLeftResult));

                    GeometryPoint shoulderInsideRight = GeometryPoint.CreateNewXZPoint(4.5, 1);
                    GeometryPoint shoulderInsideRightResult = result.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderTopInside);
                    Assert.IsTrue(shoulderInsideRight.LocationEquals(shoulderInsideRightResult));

                    // Dike toe
                    GeometryPoint dikeToeAtPolder = GeometryPoint.CreateNewXZPoint(6.5, 0);
                    GeometryPoint dikeToeAtPolderResult = result.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
                    Assert.IsTrue(dikeToeAtPolder.LocationEquals(dikeToeAtPolderResult));

                    // Ditch
                    GeometryPoint ditchDikeSide = GeometryPoint.CreateNewXZPoint(11.5, 0);
                    GeometryPoint ditchDikeSideResult = result.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide);
                    Assert.IsTrue(ditchDikeSide.LocationEquals(ditchDikeSideResult));

                    GeometryPoint ditchBottom = GeometryPoint.CreateNewXZPoint(12.5, -2);
                    GeometryPoint ditchBottomResult = result.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDitchDikeSide);
                    Assert.IsTrue(ditchBottom.LocationEquals(ditchBottomResult));

                    GeometryPoint ditchPolderSide = GeometryPoint.CreateNewXZPoint(13.5, -2);
                    GeometryPoint ditchPolderSideResult = result.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDitchPolderSide);
                    Assert.IsTrue(ditchPolderSide.LocationEquals(ditchPolderSideResult));

                    // Intersection
                    GeometryPoint intersection = GeometryPoint.CreateNewXZPoint(14.5, 0);
                    GeometryPoint intersectionResult = result.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchPolderSide);
                    Assert.IsTrue(intersection.LocationEquals(intersectionResult));

                    // The input keeps its 9 points, and the result has 12, which includes the new
                    // shoulder and the points along the moved slope and ditch.
                    Assert.AreEqual(9, surfaceLine.Geometry.Points.Count());
                    Assert.AreEqual(12, result.Geometry.Points.Count());
                }
                finally
                {
                    if (result != null)
                    {
                        result.Dispose();
                    }
                }
            }
        }

        [Test]
        public void AdaptedSurfaceLineWithoutShoulderHasDitchBottomMadeHorizontal()
        {
            // The same setup as the previous test, except the polder-side ditch bottom is at Z -3
            // instead of -2, which makes the ditch bottom sloped.
            using (var surfaceLine = new SurfaceLine2
            {
                CharacteristicPoints = { GeometryMustContainPoint = true },
                Geometry = new LocalizedGeometryPointString()
            })
            using (var location = new Location())
            {
                var levelPoint = new GeometryPoint
                {
                    X = 0,
                    Z = 0
                };
                var dikeTopAtRiverPoint = new GeometryPoint
                {
                    X = 2,
                    Z = 2
                };
                var diskeTopAtPolderPoint = new GeometryPoint
                {
                    X = 3,
                    Z = 2
                };
                var dikeToeAtPolderPoint = new GeometryPoint
                {
                    X = 4,
                    Z = 0
                };
                var ditchDikeSidePoint = new GeometryPoint
                {
                    X = 5,
                    Z = 0
                };
                var ditchBottomPoint = new GeometryPoint
                {
                    X = 6,
                    Z = -2
                };
                // This point is one metre lower than the dike-side bottom at (6, -2). The adapter
                // is expected to level it to -2.
                var ditchPolderSidePoint = new GeometryPoint
                {
                    X = 7,
                    Z = -3
                };
                var intersectionPoint = new GeometryPoint
                {
                    X = 8,
                    Z = 0
                };
                var farAwayPoint = new GeometryPoint
                {
                    X = 100,
                    Z = 0
                };

                surfaceLine.EnsurePointOfType(levelPoint.X, levelPoint.Z, CharacteristicPointType.SurfaceLevelOutside);
                surfaceLine.EnsurePointOfType(dikeTopAtRiverPoint.X, dikeTopAtRiverPoint.Z, CharacteristicPointType.DikeTopAtRiver);
                surfaceLine.EnsurePointOfType(diskeTopAtPolderPoint.X, diskeTopAtPolderPoint.Z, CharacteristicPointType.DikeTopAtPolder);
                surfaceLine.EnsurePointOfType(dikeToeAtPolderPoint.X, dikeToeAtPolderPoint.Z, CharacteristicPointType.DikeToeAtPolder);
                surfaceLine.EnsurePointOfType(ditchDikeSidePoint.X, ditchDikeSidePoint.Z, CharacteristicPointType.DitchDikeSide);
                surfaceLine.EnsurePointOfType(ditchBottomPoint.X, ditchBottomPoint.Z, CharacteristicPointType.BottomDitchDikeSide);
                surfaceLine.EnsurePointOfType(ditchPolderSidePoint.X, ditchPolderSidePoint.Z, CharacteristicPointType.BottomDitchPolderSide);
                surfaceLine.EnsurePointOfType(intersectionPoint.X, intersectionPoint.Z, CharacteristicPointType.DitchPolderSide);
                surfaceLine.EnsurePointOfType(farAwayPoint.X, farAwayPoint.Z, CharacteristicPointType.SurfaceLevelInside);

                var adapter = new SurfaceLineShoulderAdapter(surfaceLine, location)
                {
                    SlopeOfNewShoulder = 2
                };

                // The same slope and arguments as the previous test, so the shoulder, toe and
                // ditch X positions below are the same.
                SurfaceLine2 result = adapter.ConstructNewSurfaceLine(1, 1);

                try
                {
                    GeometryPoint shoulderInsideLeft = GeometryPoint.CreateNewXZPoint(3.5, 1);
                    GeometryPoint shoulderIsndieLeftResult = result.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside);
                    Assert.IsTrue(shoulderInsideLeft.LocationEquals(shoulderIsndieLeftResult));

                    GeometryPoint shoulderInsideRight = GeometryPoint.CreateNewXZPoint(4.5, 1);
                    GeometryPoint shoulderIsndieRightResult = result.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderTopInside);
                    Assert.IsTrue(shoulderInsideRight.LocationEquals(shoulderIsndieRightResult));

                    // Dike toe
                    GeometryPoint dikeToeAtPolder = GeometryPoint.CreateNewXZPoint(6.5, 0);
                    GeometryPoint dikeToeAtPolderResult = result.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
                    Assert.IsTrue(dikeToeAtPolder.LocationEquals(dikeToeAtPolderResult));

                    // Ditch
                    GeometryPoint ditchDikeSide = GeometryPoint.CreateNewXZPoint(11.5, 0);
                    GeometryPoint ditchDikeSideResult = result.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide);
                    Assert.IsTrue(ditchDikeSide.LocationEquals(ditchDikeSideResult));

                    GeometryPoint ditchBottom = GeometryPoint.CreateNewXZPoint(12.5, -2);
                    GeometryPoint ditchBottomResult = result.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDitchDikeSide);
                    Assert.IsTrue(ditchBottom.LocationEquals(ditchBottomResult));

                    // The polder-side bottom comes back at Z -2, the height of the dike-side
                    // bottom, not its original -3. This is the levelling that the test name refers
                    // to.
                    GeometryPoint ditchPolderSide = GeometryPoint.CreateNewXZPoint(13.5, -2);
                    GeometryPoint ditchPolderSideResult = result.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDitchPolderSide);
                    Assert.IsTrue(ditchPolderSide.LocationEquals(ditchPolderSideResult));

                    // Intersection
                    GeometryPoint intersection = GeometryPoint.CreateNewXZPoint(14.5, 0);
                    GeometryPoint intersectionResult = result.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchPolderSide);
                    Assert.IsTrue(intersection.LocationEquals(intersectionResult));

                    // The counts match the flat-bottom case (9 in, 12 out), so levelling the
                    // bottom adds or removes no points.
                    Assert.AreEqual(9, surfaceLine.Geometry.Points.Count());
                    Assert.AreEqual(12, result.Geometry.Points.Count());
                }
                finally
                {
                    if (result != null)
                    {
                        result.Dispose();
                    }
                }
            }
        }

        [Test]
        public void AdaptedSurfaceLineWithoutShoulderHasNoInBetweenPointAfterAdaption()
        {
            // The same dike and ditch as the two tests above, but the intersection is moved to X
            // 12, and a plain point at (10, 0) is added between it and the ditch.
            using (var surfaceLine = new SurfaceLine2
            {
                CharacteristicPoints =
                {
                    GeometryMustContainPoint = true,
                },
                Geometry = new LocalizedGeometryPointString()
            })
            using (var location = new Location())
            {
                var levelPoint = new GeometryPoint
                {
                    X = 0,
                    Z = 0
                };
                var dikeTopAtRiverPoint = new GeometryPoint
                {
                    X = 2,
                    Z = 2
                };
                var diskeTopAtPolderPoint = new GeometryPoint
                {
                    X = 3,
                    Z = 2
                };
                var dikeToeAtPolderPoint = new GeometryPoint
                {
                    X = 4,
                    Z = 0
                };
                var ditchDikeSidePoint = new GeometryPoint
                {
                    X = 5,
                    Z = 0
                };
                var ditchBottomPoint = new GeometryPoint
                {
                    X = 6,
                    Z = -2
                };
                var ditchPolderSidePoint = new GeometryPoint
                {
                    X = 7,
                    Z = -2
                };
                var intersectionPoint = new GeometryPoint
                {
                    X = 12,
                    Z = 0
                };
                var inBetweenPoint = new GeometryPoint
                {
                    X = 10,
                    Z = 0
                };
                // The far point is set at Z -90, so the ground beyond the intersection is strongly
                // sloped in this case.
                var farAwayPoint = new GeometryPoint
                {
                    X = 100,
                    Z = -90
                };

                surfaceLine.EnsurePointOfType(levelPoint.X, levelPoint.Z, CharacteristicPointType.SurfaceLevelOutside);
                surfaceLine.EnsurePointOfType(dikeTopAtRiverPoint.X, dikeTopAtRiverPoint.Z, CharacteristicPointType.DikeTopAtRiver);
                surfaceLine.EnsurePointOfType(diskeTopAtPolderPoint.X, diskeTopAtPolderPoint.Z, CharacteristicPointType.DikeTopAtPolder);
                surfaceLine.EnsurePointOfType(dikeToeAtPolderPoint.X, dikeToeAtPolderPoint.Z, CharacteristicPointType.DikeToeAtPolder);
                surfaceLine.EnsurePointOfType(ditchDikeSidePoint.X, ditchDikeSidePoint.Z, CharacteristicPointType.DitchDikeSide);
                surfaceLine.EnsurePointOfType(ditchBottomPoint.X, ditchBottomPoint.Z, CharacteristicPointType.BottomDitchDikeSide);
                surfaceLine.EnsurePointOfType(ditchPolderSidePoint.X, ditchPolderSidePoint.Z, CharacteristicPointType.BottomDitchPolderSide);
                surfaceLine.EnsurePointOfType(intersectionPoint.X, intersectionPoint.Z, CharacteristicPointType.DitchPolderSide);
                // EnsurePoint adds an untyped geometry point. This is how the in-between point is
                // added without giving it a characteristic role.
                surfaceLine.EnsurePoint(inBetweenPoint.X, inBetweenPoint.Z);
                surfaceLine.EnsurePointOfType(farAwayPoint.X, farAwayPoint.Z, CharacteristicPointType.SurfaceLevelInside);

                var adapter = new SurfaceLineShoulderAdapter(surfaceLine, location)
                {
                    SlopeOfNewShoulder = 2
                };

                // Same slope and arguments as before, so the shoulder and toe expectations match
                // the other tests without a shoulder: (3.5, 1), (4.5, 1) and (6.5, 0).
                SurfaceLine2 result = adapter.ConstructNewSurfaceLine(1, 1);

                try
                {
                    GeometryPoint shoulderInsideLeft = GeometryPoint.CreateNewXZPoint(3.5, 1);
                    GeometryPoint shoulderInsideLeftResult = result.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside);
                    Assert.IsTrue(shoulderInsideLeft.LocationEquals(shoulderInsideLeftResult));

                    GeometryPoint shoulderInsideRight = GeometryPoint.CreateNewXZPoint(4.5, 1);
                    GeometryPoint shoulderInsideRightResult = result.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderTopInside);
                    Assert.IsTrue(shoulderInsideRight.LocationEquals(shoulderInsideRightResult));

                    // Dike toe
                    GeometryPoint dikeToeAtPolder = GeometryPoint.CreateNewXZPoint(6.5, 0);
                    GeometryPoint dikeToeAtPolderResult = result.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
                    Assert.IsTrue(dikeToeAtPolder.LocationEquals(dikeToeAtPolderResult));

                    // The input has 10 points, one more than the other tests without a shoulder
                    // because of the in-between point. The result has 11, one fewer than their 12,
                    // so the in-between point does not appear in the adapted line.
                    Assert.AreEqual(10, surfaceLine.Geometry.Points.Count());
                    Assert.AreEqual(11, result.Geometry.Points.Count());
                }
                finally
                {
                    if (result != null)
                    {
                        result.Dispose();
                    }
                }
            }
        }
    }
}
