/*
 * Checks how SurfaceLineShoulderAdapter reshapes the polder side of a dike profile when the
 * Location asks for a new shoulder base slope or a new minimum distance from dike toe to ditch.
 * Each test builds a SurfaceLine2 from characteristic points, sets Location flags and adapter
 * properties, calls ConstructNewSurfaceLine and compares the resulting characteristic points with
 * coordinates worked out by hand. Object initializers set the adapter properties after its
 * constructor has received surfaceLine and location. ConstructNewSurfaceLine is called only after
 * that. Both the source line and the adapted line are disposed through nested using blocks.
 */
using Quarovan.Dam.Data;
using Quarovan.Geometry;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.SurfaceLines;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    public partial class SurfaceLineShoulderAdapterTest
    {
        /// <summary>
        /// Profile used here: river toe (0,0), crest from (1,1) to (2,1), polder toe (3,0), then
        /// flat ground to X 100. The polder slope falls 1 in Z over 1 in X.
        /// </summary>
        [Test]
        public void AdaptedSurfaceLineWithNewBaseSlopeAngle()
        {
            // The nested initializer sets GeometryMustContainPoint on the existing
            // CharacteristicPoints collection instead of replacing it. The geometry starts as an
            // empty LocalizedGeometryPointString that the EnsurePointOfType calls below fill.
            using (var surfaceLine = new SurfaceLine2 { CharacteristicPoints =
            { GeometryMustContainPoint = true}, Geometry = new LocalizedGeometryPointString()})
            using (var location = new Location())
            {
                // use a 1:1 base slope for the new shoulder
                location.UseNewShoulderBaseSlope = true;
                location.NewShoulderBaseSlope = 1.0;

                //define point of surfaceline
                var pointP0 = new GeometryPoint { X = 0, Z = 0 };
                var pointP1 = new GeometryPoint { X = 1, Z = 1.0 };
                var pointP2 = new GeometryPoint { X = 2.0, Z = 1.0 };
                var pointP3 = new GeometryPoint { X = 3.0, Z = 0.0 };
                var pointP4 = new GeometryPoint { X = 100.0, Z = 0.0 };

                // add all characteristic points to surface line
                surfaceLine.EnsurePointOfType(pointP0.X, pointP0.Z, CharacteristicPointType.DikeToeAtRiver);
                surfaceLine.EnsurePointOfType(pointP1.X, pointP1.Z, CharacteristicPointType.DikeTopAtRiver);
                surfaceLine.EnsurePointOfType(pointP2.X, pointP2.Z, CharacteristicPointType.DikeTopAtPolder);
                surfaceLine.EnsurePointOfType(pointP3.X, pointP3.Z, CharacteristicPointType.DikeToeAtPolder);
                surfaceLine.EnsurePointOfType(pointP4.X, pointP4.Z, CharacteristicPointType.SurfaceLevelInside);

                // MaxShoulderLevel lies halfway between polder crest and polder toe: 0.5 × (1.0 −
                // 0.0) + 0.0 = 0.5. ConstructNewSurfaceLine returns a separate line with its own
                // using block, so it is disposed before the source line.
                using (var adaptedSurfaceLine = new SurfaceLineShoulderAdapter(surfaceLine, location)
                    {
                        MaxShoulderLevel = 0.5 * (surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).Z -
                                                  surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z) +
                                           surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z
                    }.ConstructNewSurfaceLine(4.5, 1.0, false))
                {
                    // The shoulder starts where the old polder slope reaches Z 0.5, halfway from
                    // (2,1) to (3,0), which is at X 2.5.
                    var pointP5 = GeometryPoint.CreateNewXZPoint(2.5, 0.5);

                    GeometryPoint shoulderBaseInsideNew = adaptedSurfaceLine.CharacteristicPoints.
                        GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside);
                    Assert.IsTrue(pointP5.LocationEquals(shoulderBaseInsideNew));

                    // The shoulder top is level with its base and 4.5 further in X (2.5 + 4.5 =
                    // 7.0), matching the first argument. Its height is the 0.5 of
                    // MaxShoulderLevel, not the 1.0 passed as the second argument.
                    var pointP6 = GeometryPoint.CreateNewXZPoint(7.0, 0.5);

                    GeometryPoint shoulderTopInsideNew = adaptedSurfaceLine.CharacteristicPoints.
                        GetGeometryPoint(CharacteristicPointType.ShoulderTopInside);
                    Assert.IsTrue(pointP6.LocationEquals(shoulderTopInsideNew));

                    // From the shoulder top at Z 0.5 the new slope drops to ground level 0. With a
                    // 1:1 slope that takes 0.5 in X, so the new toe is at 7.0 + 0.5 = 7.5.
                    var pointP7 = GeometryPoint.CreateNewXZPoint(7.5, 0.0);

                    GeometryPoint dikeToeAtPolderNew = adaptedSurfaceLine.CharacteristicPoints.
                        GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
                    Assert.IsTrue(pointP7.LocationEquals(dikeToeAtPolderNew));
                }
            }
        }

        /// <summary>
        /// Uses the same profile and base-slope settings as the previous test, but also sets
        /// SlopeOfNewShoulder to 2.0 on the adapter. Only the new polder toe is expected to move.
        /// </summary>
        [Test]
        public void AdaptedSurfaceLineWithNewBaseSlopeAngleButWithReset()
        {
            using (var surfaceLine = new SurfaceLine2 { CharacteristicPoints =
            { GeometryMustContainPoint = true}, Geometry = new LocalizedGeometryPointString()})
            using (var location = new Location())
            {
                // use a 1:1 base slope for the new shoulder
                location.UseNewShoulderBaseSlope = true;
                location.NewShoulderBaseSlope = 1.0;

                //define point of surfaceline
                var pointP0 = new GeometryPoint { X = 0, Z = 0 };
                var pointP1 = new GeometryPoint { X = 1, Z = 1.0 };
                var pointP2 = new GeometryPoint { X = 2.0, Z = 1.0 };
                var pointP3 = new GeometryPoint { X = 3.0, Z = 0.0 };
                var pointP4 = new GeometryPoint { X = 100.0, Z = 0.0 };

                // add all characteristic points to surface line
                surfaceLine.EnsurePointOfType(pointP0.X, pointP0.Z, CharacteristicPointType.DikeToeAtRiver);
                surfaceLine.EnsurePointOfType(pointP1.X, pointP1.Z, CharacteristicPointType.DikeTopAtRiver);
                surfaceLine.EnsurePointOfType(pointP2.X, pointP2.Z, CharacteristicPointType.DikeTopAtPolder);
                surfaceLine.EnsurePointOfType(pointP3.X, pointP3.Z, CharacteristicPointType.DikeToeAtPolder);
                surfaceLine.EnsurePointOfType(pointP4.X, pointP4.Z, CharacteristicPointType.SurfaceLevelInside);

                // The initializer runs after the constructor has taken location, so
                // SlopeOfNewShoulder = 2.0 is applied last. MaxShoulderLevel again works out to
                // 0.5.
                using (var adaptedSurfaceLine = new SurfaceLineShoulderAdapter(surfaceLine, location)
                {
                    MaxShoulderLevel = 0.5 * (surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).Z -
                                              surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z) +
                                       surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z,
                    SlopeOfNewShoulder = 2.0
                }.ConstructNewSurfaceLine(4.5, 1.0, false))
                {
                    // Shoulder base and top are expected at the same places as with the 1:1 slope:
                    // (2.5, 0.5) and (7.0, 0.5).
                    var pointP5 = GeometryPoint.CreateNewXZPoint(2.5, 0.5);

                    GeometryPoint shoulderBaseInsideNew = adaptedSurfaceLine.CharacteristicPoints.
                        GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside);
                    Assert.IsTrue(pointP5.LocationEquals(shoulderBaseInsideNew));

                    var pointP6 = GeometryPoint.CreateNewXZPoint(7.0, 0.5);

                    GeometryPoint shoulderTopInsideNew = adaptedSurfaceLine.CharacteristicPoints.
                        GetGeometryPoint(CharacteristicPointType.ShoulderTopInside);
                    Assert.IsTrue(pointP6.LocationEquals(shoulderTopInsideNew));

                    // The drop of 0.5 times slope 2.0 gives 1.0 in X, so the toe is at 7.0 + 1.0 =
                    // 8.0 instead of 7.5. SlopeOfNewShoulder therefore decides the outer slope
                    // here, not the location's base slope of 1.0.
                    var pointP7 = GeometryPoint.CreateNewXZPoint(8.0, 0.0);

                    GeometryPoint dikeToeAtPolderNew = adaptedSurfaceLine.CharacteristicPoints.
                        GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
                    Assert.IsTrue(pointP7.LocationEquals(dikeToeAtPolderNew));
                }

            }
        }

        /// <summary>
        /// The test passes only if a SurfaceLineAdapterException escapes, from either the
        /// constructor or ConstructNewSurfaceLine. The empty using body has nothing to check,
        /// because the call is expected to throw first.
        /// </summary>
        [Test]
        [ExpectedException(typeof (SurfaceLineAdapterException))]
        public void AdaptedSurfaceLineWithNewBaseSlopeAngleFarTooShallow()
        {
            using (var surfaceLine = new SurfaceLine2 { CharacteristicPoints =
            { GeometryMustContainPoint = true}, Geometry = new LocalizedGeometryPointString()})
            using (var location = new Location())
            {
                // base slope of 0.001 is far too shallow
                location.UseNewShoulderBaseSlope = true;
                // Everything except this slope matches the first test, so this base slope value
                // alone is what the exception is tied to.
                location.NewShoulderBaseSlope = pointCoordinateTolerance;

                //define point of surfaceline
                var pointP0 = new GeometryPoint { X = 0, Z = 0 };
                var pointP1 = new GeometryPoint { X = 1, Z = 1.0 };
                var pointP2 = new GeometryPoint { X = 2.0, Z = 1.0 };
                var pointP3 = new GeometryPoint { X = 3.0, Z = 0.0 };
                var pointP4 = new GeometryPoint { X = 100.0, Z = 0.0 };

                // add all characteristic points to surface line
                surfaceLine.EnsurePointOfType(pointP0.X, pointP0.Z, CharacteristicPointType.DikeToeAtRiver);
                surfaceLine.EnsurePointOfType(pointP1.X, pointP1.Z, CharacteristicPointType.DikeTopAtRiver);
                surfaceLine.EnsurePointOfType(pointP2.X, pointP2.Z, CharacteristicPointType.DikeTopAtPolder);
                surfaceLine.EnsurePointOfType(pointP3.X, pointP3.Z, CharacteristicPointType.DikeToeAtPolder);
                surfaceLine.EnsurePointOfType(pointP4.X, pointP4.Z, CharacteristicPointType.SurfaceLevelInside);

                // No variable is declared, yet using would still dispose whatever
                // ConstructNewSurfaceLine returns. MaxShoulderLevel is again 0.5.
                using (new SurfaceLineShoulderAdapter(surfaceLine, location)
                {
                    MaxShoulderLevel = 0.5 * (surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).Z -
                                              surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z) +
                                       surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z
                }.ConstructNewSurfaceLine(4.5, 1.0, false))
                {
                }
            }
        }

        /// <summary>
        /// Profile: a dike 2 high with its polder toe at X 4, then a ditch 2 deep from X 5 to X 8,
        /// then ground points at X 9, 10 and 100. The location only sets the toe-to-ditch minimum,
        /// 1.0, which equals the original gap from toe (4) to ditch start (5).
        /// </summary>
        [Test]
        public void AdaptedSurfaceLineWithNewMinDistanceFromToe()
        {
            // The source line is built the same way as in the earlier tests, but with ditch points
            // added after the polder toe.
            using (var surfaceLine = new SurfaceLine2 { CharacteristicPoints =
            { GeometryMustContainPoint = true}, Geometry = new LocalizedGeometryPointString()})
            using (var location = new Location())
            {
                // Minimum distance between dike toe and start ditch at polder side.
                location.UseNewMinDistanceDikeToeStartDitch = true;
                location.NewMinDistanceDikeToeStartDitch = 1.0;

                //define point of surfaceline
                var pointP0 = new GeometryPoint { X = 0, Z = 0 };
                var pointP1 = new GeometryPoint { X = 2.0, Z = 2.0 };
                var pointP2 = new GeometryPoint { X = 3.0, Z = 2.0 };
                var pointP3 = new GeometryPoint { X = 4.0, Z = 0.0 };
                var pointP4 = new GeometryPoint { X = 5.0, Z = 0.0 };
                var pointP5 = new GeometryPoint { X = 6.0, Z = -2.0 };
                var pointP6 = new GeometryPoint { X = 7.0, Z = -2.0 };
                var pointP7 = new GeometryPoint { X = 8.0, Z = 0.0 };
                var pointP8 = new GeometryPoint { X = 9.0, Z = 0.0 };
                var pointP9 = new GeometryPoint { X = 10.0, Z = 0.0 };
                var pointP10 = new GeometryPoint { X = 100.0, Z = 0.0 };

                // add all characteristic points to surface line
                surfaceLine.EnsurePointOfType(pointP0.X, pointP0.Z, CharacteristicPointType.DikeToeAtRiver);
                surfaceLine.EnsurePointOfType(pointP1.X, pointP1.Z, CharacteristicPointType.DikeTopAtRiver);
                surfaceLine.EnsurePointOfType(pointP2.X, pointP2.Z, CharacteristicPointType.DikeTopAtPolder);
                surfaceLine.EnsurePointOfType(pointP3.X, pointP3.Z, CharacteristicPointType.DikeToeAtPolder);
                surfaceLine.EnsurePointOfType(pointP4.X, pointP4.Z, CharacteristicPointType.DitchDikeSide);
                surfaceLine.EnsurePointOfType(pointP5.X, pointP5.Z, CharacteristicPointType.BottomDitchDikeSide);
                surfaceLine.EnsurePointOfType(pointP6.X, pointP6.Z, CharacteristicPointType.BottomDitchPolderSide);
                surfaceLine.EnsurePointOfType(pointP7.X, pointP7.Z, CharacteristicPointType.DitchPolderSide);
                // A null type adds a plain geometry point with no characteristic role. These two
                // lie just past the ditch at ground level.
                surfaceLine.EnsurePointOfType(pointP8.X, pointP8.Z, null);
                surfaceLine.EnsurePointOfType(pointP9.X, pointP9.Z, null);
                surfaceLine.EnsurePointOfType(pointP10.X, pointP10.Z, CharacteristicPointType.SurfaceLevelInside);

                // The adapter has its own variable and using block, so it is disposed after the
                // adapted line. No MaxShoulderLevel is set here, and the expected shoulder height
                // equals the second argument, 1.0.
                using (var adapter = new SurfaceLineShoulderAdapter(surfaceLine, location)
                {
                    SlopeOfNewShoulder = 2.0
                })
                using (var adaptedSurfaceLine = adapter.ConstructNewSurfaceLine(1.0, 1.0, false))
                {
                    // On the polder slope from (3,2) to (4,0), Z 1.0 is reached halfway, at X 3.5.
                    // The shoulder top follows 1.0 further in X at the same height (4.5, 1.0).
                    var pointP11 = GeometryPoint.CreateNewXZPoint(3.5, 1.0);

                    GeometryPoint shoulderBaseInsideNew = adaptedSurfaceLine.CharacteristicPoints.
                        GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside);
                    Assert.IsTrue(pointP11.LocationEquals(shoulderBaseInsideNew));

                    var pointP12 = GeometryPoint.CreateNewXZPoint(4.5, 1.0);

                    GeometryPoint shoulderTopInsideNew = adaptedSurfaceLine.CharacteristicPoints.
                        GetGeometryPoint(CharacteristicPointType.ShoulderTopInside);
                    Assert.IsTrue(pointP12.LocationEquals(shoulderTopInsideNew));

                    // With SlopeOfNewShoulder 2.0, the drop of 1.0 from the shoulder top takes 2.0
                    // in X, so the new toe is at 4.5 + 2.0 = 6.5.
                    var pointP13 = GeometryPoint.CreateNewXZPoint(6.5, 0.0);

                    GeometryPoint dikeToeAtPolderNew = adaptedSurfaceLine.CharacteristicPoints.
                        GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
                    Assert.IsTrue(pointP13.LocationEquals(dikeToeAtPolderNew));

                    // The ditch now starts the minimum distance 1.0 beyond the new toe, at 6.5 +
                    // 1.0 = 7.5. The whole ditch therefore shifts 2.5 in X and keeps its depths: X
                    // 5, 6, 7 and 8 become 7.5, 8.5, 9.5 and 10.5.
                    var pointP14 = GeometryPoint.CreateNewXZPoint(7.5, 0.0);

                    GeometryPoint pointP14New = adaptedSurfaceLine.CharacteristicPoints.
                        GetGeometryPoint(CharacteristicPointType.DitchDikeSide);
                    Assert.IsTrue(pointP14.LocationEquals(pointP14New));

                    var pointP15 = GeometryPoint.CreateNewXZPoint(8.5, -2.0);

                    GeometryPoint pointP15New = adaptedSurfaceLine.CharacteristicPoints.
                        GetGeometryPoint(CharacteristicPointType.BottomDitchDikeSide);
                    Assert.IsTrue(pointP15.LocationEquals(pointP15New));

                    var pointP16 = GeometryPoint.CreateNewXZPoint(9.5, -2.0);

                    GeometryPoint pointP16New = adaptedSurfaceLine.CharacteristicPoints.
                        GetGeometryPoint(CharacteristicPointType.BottomDitchPolderSide);
                    Assert.IsTrue(pointP16.LocationEquals(pointP16New));

                    var pointP17 = GeometryPoint.CreateNewXZPoint(10.5, 0.0);

                    GeometryPoint pointP17New = adaptedSurfaceLine.CharacteristicPoints.
                        GetGeometryPoint(CharacteristicPointType.DitchPolderSide);
                    Assert.IsTrue(pointP17.LocationEquals(pointP17New));

                    // The source line keeps its 11 points, so the adapter builds the new line
                    // without changing the original. The adapted line has the same count even
                    // though shoulder points were added, so some of the points it replaced are no
                    // longer part of it.
                    Assert.AreEqual(11, surfaceLine.Geometry.Count);
                    Assert.AreEqual(11, adaptedSurfaceLine.Geometry.Count);
                }
            }
        }

        /// <summary>
        /// Same profile as the previous test, but the minimum toe-to-ditch distance is 31.0, far
        /// beyond the original gap of 1.0.
        /// </summary>
        [Test]
        public void AdaptedSurfaceLineWithLargeNewMinDistanceFromToe()
        {
            using (var surfaceLine = new SurfaceLine2 { CharacteristicPoints =
            { GeometryMustContainPoint = true}, Geometry = new LocalizedGeometryPointString()})
            using (var location = new Location())
            {
                // Minimum distance between dike toe and start ditch at polder side.
                location.UseNewMinDistanceDikeToeStartDitch = true;
                location.NewMinDistanceDikeToeStartDitch = 31.0;

                //define point of surfaceline
                var pointP0 = new GeometryPoint { X = 0, Z = 0 };
                var pointP1 = new GeometryPoint { X = 2.0, Z = 2.0 };
                var pointP2 = new GeometryPoint { X = 3.0, Z = 2.0 };
                var pointP3 = new GeometryPoint { X = 4.0, Z = 0.0 };
                var pointP4 = new GeometryPoint { X = 5.0, Z = 0.0 };
                var pointP5 = new GeometryPoint { X = 6.0, Z = -2.0 };
                var pointP6 = new GeometryPoint { X = 7.0, Z = -2.0 };
                var pointP7 = new GeometryPoint { X = 8.0, Z = 0.0 };
                var pointP8 = new GeometryPoint { X = 9.0, Z = 0.0 };
                var pointP9 = new GeometryPoint { X = 10.0, Z = 0.0 };
                var pointP10 = new GeometryPoint { X = 100.0, Z = 0.0 };

                // add all characteristic points to surface line
                surfaceLine.EnsurePointOfType(pointP0.X, pointP0.Z, CharacteristicPointType.DikeToeAtRiver);
                surfaceLine.EnsurePointOfType(pointP1.X, pointP1.Z, CharacteristicPointType.DikeTopAtRiver);
                surfaceLine.EnsurePointOfType(pointP2.X, pointP2.Z, CharacteristicPointType.DikeTopAtPolder);
                surfaceLine.EnsurePointOfType(pointP3.X, pointP3.Z, CharacteristicPointType.DikeToeAtPolder);
                surfaceLine.EnsurePointOfType(pointP4.X, pointP4.Z, CharacteristicPointType.DitchDikeSide);
                surfaceLine.EnsurePointOfType(pointP5.X, pointP5.Z, CharacteristicPointType.BottomDitchDikeSide);
                surfaceLine.EnsurePointOfType(pointP6.X, pointP6.Z, CharacteristicPointType.BottomDitchPolderSide);
                surfaceLine.EnsurePointOfType(pointP7.X, pointP7.Z, CharacteristicPointType.DitchPolderSide);
                surfaceLine.EnsurePointOfType(pointP8.X, pointP8.Z, null);
                surfaceLine.EnsurePointOfType(pointP9.X, pointP9.Z, null);
                surfaceLine.EnsurePointOfType(pointP10.X, pointP10.Z, CharacteristicPointType.SurfaceLevelInside);

                // The shoulder inputs match the previous test, so shoulder base, shoulder top and
                // new toe are expected at the same positions. The larger distance only changes
                // where the ditch ends up.
                using (var adapter = new SurfaceLineShoulderAdapter(surfaceLine, location)
                {
                    SlopeOfNewShoulder = 2.0
                })
                using (var adaptedSurfaceLine = adapter.ConstructNewSurfaceLine(1.0, 1.0, false))
                {
                    var pointP11 = GeometryPoint.CreateNewXZPoint(3.5, 1.0);

                    GeometryPoint shoulderBaseInsideNew = adaptedSurfaceLine.CharacteristicPoints.
                        GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside);
                    Assert.IsTrue(pointP11.LocationEquals(shoulderBaseInsideNew));

                    var pointP12 = GeometryPoint.CreateNewXZPoint(4.5, 1.0);

                    GeometryPoint shoulderTopInsideNew = adaptedSurfaceLine.CharacteristicPoints.
                        GetGeometryPoint(CharacteristicPointType.ShoulderTopInside);
                    Assert.IsTrue(pointP12.LocationEquals(shoulderTopInsideNew));

                    var pointP13 = GeometryPoint.CreateNewXZPoint(6.5, 0.0);

                    GeometryPoint dikeToeAtPolderNew = adaptedSurfaceLine.CharacteristicPoints.
                        GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
                    Assert.IsTrue(pointP13.LocationEquals(dikeToeAtPolderNew));

                    // The ditch now starts 31.0 beyond the new toe, at 6.5 + 31.0 = 37.5. That is
                    // a shift of 32.5 for every ditch point, while the ditch depths stay the same.
                    var pointP14 = GeometryPoint.CreateNewXZPoint(37.5, 0.0);

                    GeometryPoint pointP14New = adaptedSurfaceLine.CharacteristicPoints.
                        GetGeometryPoint(CharacteristicPointType.DitchDikeSide);
                    Assert.IsTrue(pointP14.LocationEquals(pointP14New));

                    var pointP15 = GeometryPoint.CreateNewXZPoint(38.5, -2.0);

                    GeometryPoint pointP15New = adaptedSurfaceLine.CharacteristicPoints.
                        GetGeometryPoint(CharacteristicPointType.BottomDitchDikeSide);
                    Assert.IsTrue(pointP15.LocationEquals(pointP15New));

                    var pointP16 = GeometryPoint.CreateNewXZPoint(39.5, -2.0);

                    GeometryPoint pointP16New = adaptedSurfaceLine.CharacteristicPoints.
                        GetGeometryPoint(CharacteristicPointType.BottomDitchPolderSide);
                    Assert.IsTrue(pointP16.LocationEquals(pointP16New));

                    var pointP17 = GeometryPoint.CreateNewXZPoint(40.5, 0.0);

                    GeometryPoint pointP17New = adaptedSurfaceLine.CharacteristicPoints.
                        GetGeometryPoint(CharacteristicPointType.DitchPolderSide);
                    Assert.IsTrue(pointP17.LocationEquals(pointP17New));

                    // The source line is again unchanged at 11 points. The adapted line has 14,
                    // three more than in the previous test, where the shifted ditch ended at X
                    // 10.5 instead of 40.5.
                    Assert.AreEqual(11, surfaceLine.Geometry.Count);
                    Assert.AreEqual(14, adaptedSurfaceLine.Geometry.Count);
                }
            }
        }
    }
}
