/*
 * Exercises the sensor-driven PL-line creators: the SensorPLLineCreator.CreateInstance factory is
 * checked on empty data, and SensorPLLine1Creator and SensorPLLine3Creator are checked on full
 * dike profiles. Each test builds a Location, usually gives it sensor data and a SurfaceLine2 made
 * of characteristic points, and registers Sensor objects in a SensorRepository. It then passes
 * location.SensorData plus a dictionary of readings keyed by those same Sensor instances to a
 * creator, and asserts on the resulting point count, coordinates and point names. The needed order
 * is: AddNewSensorData before choosing data sources, points added before the surface line is
 * attached, and sensors registered before the creator runs. No state is shared between tests,
 * because every location and surface line is created and disposed inside the test's own using
 * blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.Sensors;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.SurfaceLines;
using NUnit.Framework;

namespace Quarovan.Dam.Tests.Sensors
{
    /// <summary>
    /// Every test creates its own location, geometry and sensors, so the setup and teardown hooks
    /// below have nothing to prepare or release.
    /// </summary>
    [TestFixture]
    public class SensorPLLineCreatorTest
    {
        /// <summary>
        /// Runs once before the fixture's tests; it is empty because no test depends on shared
        /// prepared data.
        /// </summary>
        [TestFixtureSetUp]
        public void FixtureSetup()
        {
        }

        [TestFixtureTearDown]
        public void FixtureTearDown()
        {
        }

        /// <summary>
        /// Runs before each test; it is empty because each test arranges everything it needs
        /// locally.
        /// </summary>
        [SetUp]
        public void TestSetup()
        {
        }

        [TearDown]
        public void TestTearDown()
        {
        }

        /// <summary>
        /// Passes only if PLLinesCreatorException is thrown. The sensor location comes from a bare
        /// location with no sensor data, no surface line and no sensors, and the readings
        /// dictionary is empty.
        /// </summary>
        [Test]
        [ExpectedException(typeof(PLLinesCreatorException))]
        public void CreatePLLine_PL1NoSensorData_Throws()
        {
            // The using block disposes the location even when the expected exception leaves
            // CreatePLLine.
            using (var location = new Location("test"))
            {
                var sensorLocation = new SensorFactory().CreateSensorLocation(location);
                // CreateInstance takes the sensor location and the readings. The empty dictionary
                // means no sensor has a reading for any line type.
                var creator = SensorPLLineCreator.CreateInstance(sensorLocation, new Dictionary<Sensor, double>());
                // ExpectedException accepts the exception from any statement in the method, so the
                // arrange steps above must not throw the same type themselves.
                creator.CreatePLLine(PLLineType.PL1);
            }
        }

        /// <summary>
        /// For the same empty setup that makes PL1, PL3 and PL4 fail with PLLinesCreatorException,
        /// PL2 must fail with NotSupportedException instead.
        /// </summary>
        [Test]
        [ExpectedException(typeof(NotSupportedException))]
        public void CreatePLLine_PL2_ThrowsNotSupported()
        {
            using (var location = new Location("test"))
            {
                // Same arrangement as the PL1 case, so only the requested line type differs
                // between these tests.
                var sensorLocation = new SensorFactory().CreateSensorLocation(location);
                var creator = SensorPLLineCreator.CreateInstance(sensorLocation, new Dictionary<Sensor, double>());
                creator.CreatePLLine(PLLineType.PL2);
            }
        }

        /// <summary>
        /// Mirrors the PL1 case for PL3: empty readings and a bare location must end in
        /// PLLinesCreatorException.
        /// </summary>
        [Test]
        [ExpectedException(typeof(PLLinesCreatorException))]
        public void CreatePLLine_PL3NoSensorData_Throws()
        {
            using (var location = new Location("test"))
            {
                var sensorLocation = new SensorFactory().CreateSensorLocation(location);
                var creator = SensorPLLineCreator.CreateInstance(sensorLocation, new Dictionary<Sensor, double>());
                creator.CreatePLLine(PLLineType.PL3);
            }
        }

        /// <summary>
        /// Mirrors the PL1 case for PL4, with the same empty arrangement and expected exception.
        /// </summary>
        [Test]
        [ExpectedException(typeof(PLLinesCreatorException))]
        public void CreatePLLine_PL4NoSensorData_Throws()
        {
            using (var location = new Location("test"))
            {
                var sensorLocation = new SensorFactory().CreateSensorLocation(location);
                var creator = SensorPLLineCreator.CreateInstance(sensorLocation, new Dictionary<Sensor, double>());
                creator.CreatePLLine(PLLineType.PL4);
            }
        }

        /// <summary>
        /// Full dike profile with seven sensors, four mapped to PL1 and three to PL3 and PL4. The
        /// PL1 creator must emit one point per PL1 sensor plus extra points, and each sensor point
        /// must lie at the sensor's relative location with the sensor's reading as height.
        /// </summary>
        [Test]
        public void CreatePLLine_AllPLLinesDummyTest_ResultsAreAsExpected()
        {
            // GeometryMustContainPoint is set in the initializer, before EnsurePointOfType adds
            // anything, so the flag is in force for every characteristic point added below.
            using (var surfaceLine = new SurfaceLine2
            {
                CharacteristicPoints = {
                    GeometryMustContainPoint = true
                },
                Geometry = new LocalizedGeometryPointString()
            })
            using (var location = new Location("test")
            {
                RiverLevel = 1.0,
                PolderLevel = 1.0
            })
            {
                // Must run first, because the assignments that follow write their source choices
                // into location.SensorData. The location's river and polder levels are both 1.0,
                // the same value as every sensor reading in this test.
                location.AddNewSensorData();
                // All four PL1 offsets take their value from the location, not from a sensor, and
                // none is ignored.
                location.SensorData.PL1PLLineOffsetBelowDikeToeAtPolder = DataSourceTypeSensors.Location;
                location.SensorData.PL1PLLineOffsetBelowDikeTopAtPolder = DataSourceTypeSensors.Location;
                location.SensorData.PL1PLLineOffsetBelowDikeTopAtRiver = DataSourceTypeSensors.Location;
                location.SensorData.PL1PLLineOffsetBelowShoulderBaseInside = DataSourceTypeSensors.Location;

                // Characteristic points in rising X: SurfaceLevelInside at 0, DikeToeAtPolder at
                // 50, a crest at height 8 from 85 to 95, ShoulderTopInside (108, 4),
                // ShoulderBaseInside (116, 3), DikeToeAtRiver at 121 and SurfaceLevelOutside at
                // 190.
                surfaceLine.EnsurePointOfType(0, 0, CharacteristicPointType.SurfaceLevelInside);
                surfaceLine.EnsurePointOfType(50, 0, CharacteristicPointType.DikeToeAtPolder);
                surfaceLine.EnsurePointOfType(85, 8, CharacteristicPointType.DikeTopAtPolder);
                surfaceLine.EnsurePointOfType(95, 8, CharacteristicPointType.DikeTopAtRiver);
                surfaceLine.EnsurePointOfType(108, 4, CharacteristicPointType.ShoulderTopInside);
                surfaceLine.EnsurePointOfType(116, 3, CharacteristicPointType.ShoulderBaseInside);
                surfaceLine.EnsurePointOfType(121, 0, CharacteristicPointType.DikeToeAtRiver);
                surfaceLine.EnsurePointOfType(190, 0, CharacteristicPointType.SurfaceLevelOutside);

                // The creator below receives only location.SensorData, yet its output depends on
                // this geometry, so the surface line must be attached to the location before
                // CreatePLLine is called.
                location.SurfaceLine2 = surfaceLine;

                // Sensor1 sits at X 50, exactly on DikeToeAtPolder, and it is the only sensor
                // given Type WaterLevel; the other sensors keep their default Type.
                var sensor1 = new Sensor
                {
                    ID = 1,
                    Name = "Test1",
                    Depth = 2.0,
                    RelativeLocation = 50.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                    Type = SensorType.WaterLevel
                };

                // Sensor2 at X 90 lies between DikeTopAtPolder (85) and DikeTopAtRiver (95).
                var sensor2 = new Sensor
                {
                    ID = 2,
                    Name = "Test2",
                    Depth = 2.0,
                    RelativeLocation = 90.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                };
                // Sensor3 at X 104 lies between DikeTopAtRiver (95) and ShoulderTopInside (108).
                var sensor3 = new Sensor
                {
                    ID = 3,
                    Name = "Test3",
                    Depth = 2.0,
                    RelativeLocation = 104.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                };
                // Sensor4 at X 123.3 lies past DikeToeAtRiver (121).
                var sensor4 = new Sensor
                {
                    ID = 4,
                    Name = "Test4",
                    Depth = 2.0,
                    RelativeLocation = 123.3,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                };

                // Sensors 5 to 7 map only to PL3 and PL4, so the PL1 count below leaves them out.
                // Sensor5 shares X 90 with sensor2.
                var sensor5 = new Sensor
                {
                    ID = 5,
                    Name = "Test5",
                    Depth = 2.0,
                    RelativeLocation = 90.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL3,
                        PLLineType.PL4
                    },
                };
                // Sensor6 shares X 123.3 with sensor4 but feeds PL3 and PL4 only.
                var sensor6 = new Sensor
                {
                    ID = 6,
                    Name = "Test6",
                    Depth = 2.0,
                    RelativeLocation = 123.3,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL3,
                        PLLineType.PL4
                    },
                };
                // Sensor7 at X 180 is the only sensor past 123.3, close to SurfaceLevelOutside at
                // 190.
                var sensor7 = new Sensor
                {
                    ID = 7,
                    Name = "Test7",
                    Depth = 2.0,
                    RelativeLocation = 180.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL3,
                        PLLineType.PL4
                    },
                };

                // The repository ties the sensors to the location; the expected point count is
                // later derived from sensorRepo.Sensors.
                var sensorRepo = new SensorRepository(location);
                sensorRepo.Add(sensor1);
                sensorRepo.Add(sensor2);
                sensorRepo.Add(sensor3);
                sensorRepo.Add(sensor4);
                sensorRepo.Add(sensor5);
                sensorRepo.Add(sensor6);
                sensorRepo.Add(sensor7);

                // Readings are keyed by the same Sensor instances that were added to the
                // repository, and every reading is 1.0.
                var dictionaryWaterLevels = new Dictionary<Sensor, double>
                {
                    {sensor1, 1.0},
                    {sensor2, 1.0},
                    {sensor3, 1.0},
                    {sensor4, 1.0},
                    {sensor5, 1.0},
                    {sensor6, 1.0},
                    {sensor7, 1.0},
                };

                // Constructed directly from the sensor data and the readings, without the
                // CreateInstance factory used by the exception tests.
                var creator = new SensorPLLine1Creator(location.SensorData, dictionaryWaterLevels);
                var pl1 = creator.CreatePLLine();

                // Four sensors map to PL1, so the expected count is 4 + 2 + 4 = 10 points.
                var expected = sensorRepo.Sensors.Count(s => s.PLLineMappings.Contains(PLLineType.PL1)) + 2 + 4;
                Assert.AreEqual(expected, pl1.Points.Count);

                // For the first point only Z is checked, against sensor1's reading of 1.0; its X
                // is not asserted.
                var pointSensor1 = pl1.Points.First();
                Assert.IsNotNull(pointSensor1);
                var expectedHeight = dictionaryWaterLevels[sensor1];
                Assert.AreEqual(expectedHeight, pointSensor1.Z);

                // Points are matched by sensor Name. FirstOrDefault yields null when no point
                // carries that name, and the IsNotNull check then fails with a clear message.
                var segmentSensor2 = pl1.Points.FirstOrDefault(p=>p.Name == sensor2.Name);
                Assert.IsNotNull(segmentSensor2);
                Assert.AreEqual(sensor2.RelativeLocation, segmentSensor2.X);
                expectedHeight = dictionaryWaterLevels[sensor2];
                Assert.AreEqual(expectedHeight, segmentSensor2.Z);

                var segmentSensor3 = pl1.Points.FirstOrDefault(p => p.Name == sensor3.Name);
                Assert.IsNotNull(segmentSensor3);
                Assert.AreEqual(sensor3.RelativeLocation, segmentSensor3.X);
                expectedHeight = dictionaryWaterLevels[sensor3];
                Assert.AreEqual(expectedHeight, segmentSensor3.Z);

                // Sensor4 lies past DikeToeAtRiver, so its point must still carry the sensor's own
                // X and reading there.
                var segmentSensor4 = pl1.Points.FirstOrDefault(p => p.Name == sensor4.Name);
                Assert.IsNotNull(segmentSensor4);
                Assert.AreEqual(sensor4.RelativeLocation, segmentSensor4.X);
                expectedHeight = dictionaryWaterLevels[sensor4];
                Assert.AreEqual(expectedHeight, segmentSensor4.Z);
            }   
        }

        /// <summary>
        /// Same profile and PL1 sensors as the previous test, but with river level 5.0 and polder
        /// level -0.5. Only the Z of the last point is checked.
        /// </summary>
        [Test]
        public void CreatePLLine_PL1DikeToeAtPolderToSurfaceLevelInside_ZValueShouldBePolderLevel()
        {
            using (var surfaceLine = new SurfaceLine2
            {
                CharacteristicPoints = {
                    GeometryMustContainPoint = true
                },
                Geometry = new LocalizedGeometryPointString()
            })
            using (var location = new Location("test")
            {
                RiverLevel = 5.0,
                PolderLevel = -0.5
            })
            {
                // Sensor data is created and all four PL1 offsets are sourced from the location,
                // as in the previous test.
                location.AddNewSensorData();
                location.SensorData.PL1PLLineOffsetBelowDikeToeAtPolder = DataSourceTypeSensors.Location;
                location.SensorData.PL1PLLineOffsetBelowDikeTopAtPolder = DataSourceTypeSensors.Location;
                location.SensorData.PL1PLLineOffsetBelowDikeTopAtRiver = DataSourceTypeSensors.Location;
                location.SensorData.PL1PLLineOffsetBelowShoulderBaseInside = DataSourceTypeSensors.Location;

                surfaceLine.EnsurePointOfType(0, 0, CharacteristicPointType.SurfaceLevelInside);
                surfaceLine.EnsurePointOfType(50, 0, CharacteristicPointType.DikeToeAtPolder);
                surfaceLine.EnsurePointOfType(85, 8, CharacteristicPointType.DikeTopAtPolder);
                surfaceLine.EnsurePointOfType(95, 8, CharacteristicPointType.DikeTopAtRiver);
                surfaceLine.EnsurePointOfType(108, 4, CharacteristicPointType.ShoulderTopInside);
                surfaceLine.EnsurePointOfType(116, 3, CharacteristicPointType.ShoulderBaseInside);
                surfaceLine.EnsurePointOfType(121, 0, CharacteristicPointType.DikeToeAtRiver);
                surfaceLine.EnsurePointOfType(190, 0, CharacteristicPointType.SurfaceLevelOutside);

                // Attached after all points are added, for the same reason as in the previous
                // test.
                location.SurfaceLine2 = surfaceLine;

                var sensor1 = new Sensor
                {
                    ID = 1,
                    Name = "Test1",
                    Depth = 2.0,
                    RelativeLocation = 50.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                    Type = SensorType.WaterLevel
                };

                var sensor2 = new Sensor
                {
                    ID = 2,
                    Name = "Test2",
                    Depth = 2.0,
                    RelativeLocation = 90.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                };
                var sensor3 = new Sensor
                {
                    ID = 3,
                    Name = "Test3",
                    Depth = 2.0,
                    RelativeLocation = 104.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                };
                var sensor4 = new Sensor
                {
                    ID = 4,
                    Name = "Test4",
                    Depth = 2.0,
                    RelativeLocation = 123.3,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                };

                // Only the four PL1 sensors are registered here; the PL3/PL4 sensors of the
                // previous test are absent.
                var sensorRepo = new SensorRepository(location);
                sensorRepo.Add(sensor1);
                sensorRepo.Add(sensor2);
                sensorRepo.Add(sensor3);
                sensorRepo.Add(sensor4);

                // Every reading is 1.0, below the river level of 5.0 and above the polder level of
                // -0.5.
                var dictionaryWaterLevels = new Dictionary<Sensor, double>
                {
                    {sensor1, 1.0},
                    {sensor2, 1.0},
                    {sensor3, 1.0},
                    {sensor4, 1.0}
                };

                var creator = new SensorPLLine1Creator(location.SensorData, dictionaryWaterLevels);
                var pl1 = creator.CreatePLLine();

                // Last() takes the final point in the list order produced by the creator. The
                // comparison is exact double equality, so any change in how that height is derived
                // would break it.
                var lastPoint = pl1.Points.Last();
                Assert.AreEqual(-0.1, lastPoint.Z);

            }   
        }

        /// <summary>
        /// The Ignore attribute makes NUnit report this test as skipped without running its body.
        /// </summary>
        [Test]
        [Ignore("Test must be reviewed.")]
        public void CreatePLLine_PL1DikeToeAtPolderToSurfaceLevelInsideAndNoLocationData_ZValueShouldBeSurfaceLevel()
        {
            using (var surfaceLine = new SurfaceLine2
            {
                CharacteristicPoints = {
                    GeometryMustContainPoint = true
                },
                Geometry = new LocalizedGeometryPointString()
            })
            using (var location = new Location("test")
            {
                RiverLevel = 5.0,
                PolderLevel = -1.0
            })
            {
                // River and crest offsets come from the location, set first.
                location.AddNewSensorData();
                location.SensorData.PL1PLLineOffsetBelowDikeTopAtRiver = DataSourceTypeSensors.Location;
                location.SensorData.PL1PLLineOffsetBelowDikeTopAtPolder = DataSourceTypeSensors.Location;
                location.SensorData.PL1PLLineOffsetBelowShoulderBaseInside = DataSourceTypeSensors.Location;

                // Set after the other three offsets, so only the offset below DikeToeAtPolder uses
                // a sensor source.
                location.SensorData.PL1PLLineOffsetBelowDikeToeAtPolder = DataSourceTypeSensors.Sensor;

                surfaceLine.EnsurePointOfType(0, 0, CharacteristicPointType.SurfaceLevelInside);
                surfaceLine.EnsurePointOfType(50, 0, CharacteristicPointType.DikeToeAtPolder);
                surfaceLine.EnsurePointOfType(85, 8, CharacteristicPointType.DikeTopAtPolder);
                surfaceLine.EnsurePointOfType(95, 8, CharacteristicPointType.DikeTopAtRiver);
                surfaceLine.EnsurePointOfType(108, 4, CharacteristicPointType.ShoulderTopInside);
                surfaceLine.EnsurePointOfType(116, 3, CharacteristicPointType.ShoulderBaseInside);
                surfaceLine.EnsurePointOfType(121, 0, CharacteristicPointType.DikeToeAtRiver);
                // SurfaceLevelOutside is at height 1 here instead of 0, and the final assertion
                // expects a last-point Z of 1.
                surfaceLine.EnsurePointOfType(190, 1, CharacteristicPointType.SurfaceLevelOutside);

                location.SurfaceLine2 = surfaceLine;

                var sensor1 = new Sensor
                {
                    ID = 1,
                    Name = "Test1",
                    Depth = 2.0,
                    RelativeLocation = 50.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                    Type = SensorType.WaterLevel
                };

                var sensor2 = new Sensor
                {
                    ID = 2,
                    Name = "Test2",
                    Depth = 2.0,
                    RelativeLocation = 90.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                };
                var sensor3 = new Sensor
                {
                    ID = 3,
                    Name = "Test3",
                    Depth = 2.0,
                    RelativeLocation = 104.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                };
                var sensor4 = new Sensor
                {
                    ID = 4,
                    Name = "Test4",
                    Depth = 2.0,
                    RelativeLocation = 123.3,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                };

                var sensorRepo = new SensorRepository(location);
                sensorRepo.Add(sensor1);
                sensorRepo.Add(sensor2);
                sensorRepo.Add(sensor3);
                sensorRepo.Add(sensor4);

                var dictionaryWaterLevels = new Dictionary<Sensor, double>
                {
                    {sensor1, 1.0},
                    {sensor2, 1.0},
                    {sensor3, 1.0},
                    {sensor4, 1.0}
                };

                var creator = new SensorPLLine1Creator(location.SensorData, dictionaryWaterLevels);
                var pl1 = creator.CreatePLLine();

                var lastPoint = pl1.Points.Last();
                Assert.AreEqual(1, lastPoint.Z); 

            }
        }

        /// <summary>
        /// Checks the X at which a given water level crosses the ditch's dike-side slope, on a
        /// profile made only of surface and ditch points.
        /// </summary>
        [Test]
        public void GetDitchWaterLevelIntersectionAtXDikeSide_PolderLevelIntersectsInDitch_ShouldReturnIntersectionValue()
        {
            using (var surfaceLine = new SurfaceLine2
            {
                CharacteristicPoints =
                {
                    GeometryMustContainPoint = true
                },
                Geometry = new LocalizedGeometryPointString()
            })
            using (var location = new Location())
            {   
                // The ditch's dike-side slope runs from DitchDikeSide (10, 0) down to
                // BottomDitchDikeSide (15, -5). The bottom is flat to 17 and then rises to
                // DitchPolderSide at (20, 0).
                surfaceLine.EnsurePointOfType(0, 0, CharacteristicPointType.SurfaceLevelInside);
                surfaceLine.EnsurePointOfType(10, 0, CharacteristicPointType.DitchDikeSide);
                surfaceLine.EnsurePointOfType(15, -5, CharacteristicPointType.BottomDitchDikeSide);
                surfaceLine.EnsurePointOfType(17, -5, CharacteristicPointType.BottomDitchPolderSide);
                surfaceLine.EnsurePointOfType(20, 0, CharacteristicPointType.DitchPolderSide);
                surfaceLine.EnsurePointOfType(25, 0, CharacteristicPointType.SurfaceLevelOutside);

                // Sensor data exists, but no source is configured and the readings dictionary is
                // empty; the level is passed straight to the method under test.
                location.AddNewSensorData();
                location.SurfaceLine2 = surfaceLine;

                var creator = new SensorPLLine1Creator(location.SensorData, new Dictionary<Sensor, double>());
                // A level of -2.5 is halfway down the 5-unit drop from height 0 to -5, so linear
                // interpolation between X 10 and 15 gives the asserted 12.5.
                var intersectionPoint = creator.GetDitchWaterLevelIntersectionAtXDikeSide(-2.5);

                Assert.AreEqual(12.5, intersectionPoint);
                
            }
        }

        /// <summary>
        /// All PL1 offsets are ignored and both PL1 water levels come from the location. The count
        /// must equal the PL1 sensors plus the extra points named by the two constants further
        /// down.
        /// </summary>
        [Test]
        public void CreatePLLine_PL1IgnorAllSensors_ResultsAreAsExpected()
        {
            using (var surfaceLine = new SurfaceLine2
            {
                CharacteristicPoints =
                {
                    GeometryMustContainPoint = true
                },
                Geometry = new LocalizedGeometryPointString()
            })
            using (var location = new Location("test")
            {
                RiverLevel = 1.0,
                PolderLevel = 1.0
            })
            {
                // Offsets set to Ignore take no value from either the location or a sensor.
                location.AddNewSensorData();
                location.SensorData.PL1PLLineOffsetBelowDikeToeAtPolder = DataSourceTypeSensors.Ignore;
                location.SensorData.PL1PLLineOffsetBelowDikeTopAtPolder = DataSourceTypeSensors.Ignore;
                location.SensorData.PL1PLLineOffsetBelowDikeTopAtRiver = DataSourceTypeSensors.Ignore;
                location.SensorData.PL1PLLineOffsetBelowShoulderBaseInside = DataSourceTypeSensors.Ignore;

                // The river-side and polder-side PL1 water levels are taken from the location's
                // levels, both 1.0 here.
                location.SensorData.PL1WaterLevelAtRiver = DataSourceTypeSensors.Location;
                location.SensorData.PL1WaterLevelAtPolder = DataSourceTypeSensors.Location;

                // Asserting IsValid before building the geometry means a rejected source
                // combination fails at this point rather than inside CreatePLLine.
                Assert.IsTrue(location.SensorData.IsValid());

                // This profile has no shoulder base and no ditch. The crest sits at height 5 from
                // 80 to 125, the toe is at 140, and ShoulderTopInside is at (145, 0).
                surfaceLine.EnsurePointOfType(0, 0, CharacteristicPointType.SurfaceLevelInside);
                surfaceLine.EnsurePointOfType(50, 0, CharacteristicPointType.DikeToeAtPolder);
                surfaceLine.EnsurePointOfType(80, 5, CharacteristicPointType.DikeTopAtPolder);
                surfaceLine.EnsurePointOfType(125, 5, CharacteristicPointType.DikeTopAtRiver);
                surfaceLine.EnsurePointOfType(140, 0, CharacteristicPointType.DikeToeAtRiver);
                surfaceLine.EnsurePointOfType(145, 0, CharacteristicPointType.ShoulderTopInside);
                surfaceLine.EnsurePointOfType(190, 0, CharacteristicPointType.SurfaceLevelOutside);

                location.SurfaceLine2 = surfaceLine;

                // Same seven sensors and positions as the first full test, so only the source
                // settings and geometry differ.
                var sensor1 = new Sensor
                {
                    ID = 1,
                    Name = "Test1",
                    Depth = 2.0,
                    RelativeLocation = 50.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                    Type = SensorType.WaterLevel
                };

                var sensor2 = new Sensor
                {
                    ID = 2,
                    Name = "Test2",
                    Depth = 2.0,
                    RelativeLocation = 90.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                };
                var sensor3 = new Sensor
                {
                    ID = 3,
                    Name = "Test3",
                    Depth = 2.0,
                    RelativeLocation = 104.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                };
                var sensor4 = new Sensor
                {
                    ID = 4,
                    Name = "Test4",
                    Depth = 2.0,
                    RelativeLocation = 123.3,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                };

                var sensor5 = new Sensor
                {
                    ID = 5,
                    Name = "Test5",
                    Depth = 2.0,
                    RelativeLocation = 90.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL3,
                        PLLineType.PL4
                    },
                };
                var sensor6 = new Sensor
                {
                    ID = 6,
                    Name = "Test6",
                    Depth = 2.0,
                    RelativeLocation = 123.3,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL3,
                        PLLineType.PL4
                    },
                };
                var sensor7 = new Sensor
                {
                    ID = 7,
                    Name = "Test7",
                    Depth = 2.0,
                    RelativeLocation = 180.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL3,
                        PLLineType.PL4
                    },
                };

                // All seven sensors are registered, but only the four mapped to PL1 enter the
                // expected count.
                var sensorRepo = new SensorRepository(location);
                sensorRepo.Add(sensor1);
                sensorRepo.Add(sensor2);
                sensorRepo.Add(sensor3);
                sensorRepo.Add(sensor4);
                sensorRepo.Add(sensor5);
                sensorRepo.Add(sensor6);
                sensorRepo.Add(sensor7);

                var dictionaryWaterLevels = new Dictionary<Sensor, double>
                {
                    {sensor1, 1.0},
                    {sensor2, 1.0},
                    {sensor3, 1.0},
                    {sensor4, 1.0},
                    {sensor5, 1.0},
                    {sensor6, 1.0},
                    {sensor7, 1.0},
                };

                // Same inputs as before; the Ignore settings above are what change the expected
                // count.
                var creator = new SensorPLLine1Creator(location.SensorData, dictionaryWaterLevels);
                var pl1 = creator.CreatePLLine();

                const int horizOffsetSegementAtRiverLevel = 1;
                const int waterLevelSegments = 2;

                // With four PL1 sensors this gives 4 + 2 + 1 = 7 points.
                var expected = sensorRepo.Sensors.Count(s => s.PLLineMappings.Contains(PLLineType.PL1)) + waterLevelSegments + horizOffsetSegementAtRiverLevel;
                Assert.AreEqual(expected, pl1.Points.Count);

                // Despite its name, this variable holds sensor2's point; sensor1's point is not
                // looked up in this test.
                var pointSensor1 = pl1.Points.FirstOrDefault(p => p.Name == sensor2.Name);
                Assert.IsNotNull(pointSensor1);
                Assert.AreEqual(sensor2.RelativeLocation, pointSensor1.X);
                var expectedHeight = dictionaryWaterLevels[sensor2];
                Assert.AreEqual(expectedHeight, pointSensor1.Z);

                // This variable holds sensor3's point, checked at X 104 with reading 1.0.
                var segmentSensor2 = pl1.Points.FirstOrDefault(p => p.Name == sensor3.Name);
                Assert.IsNotNull(segmentSensor2);
                Assert.AreEqual(sensor3.RelativeLocation, segmentSensor2.X);
                expectedHeight = dictionaryWaterLevels[sensor3];
                Assert.AreEqual(expectedHeight, segmentSensor2.Z);

                // This variable holds sensor4's point, checked at X 123.3 with reading 1.0.
                var segmentSensor3 = pl1.Points.FirstOrDefault(p => p.Name == sensor4.Name);
                Assert.IsNotNull(segmentSensor3);
                Assert.AreEqual(sensor4.RelativeLocation, segmentSensor3.X);
                expectedHeight = dictionaryWaterLevels[sensor4];
                Assert.AreEqual(expectedHeight, segmentSensor3.Z);
            }   
        }

        /// <summary>
        /// Adds a ditch past DikeToeAtRiver and moves sensor4 to X 128. Every reading is 3.0, above
        /// both location levels of 1.0, and the expected count is the PL1 sensors plus 2.
        /// </summary>
        [Test]
        public void CreatePLLinePL1_DikeHasDitch_ResultsAreAsExpected()
        {
            using (var surfaceLine = new SurfaceLine2
            {
                CharacteristicPoints =
                {
                    GeometryMustContainPoint = true
                },
                Geometry = new LocalizedGeometryPointString()
            })
            using (var location = new Location("test")
            {
                RiverLevel = 1.0,
                PolderLevel = 1.0
            })
            {
                // Source settings match the previous test: offsets ignored, water levels from the
                // location.
                location.AddNewSensorData();
                location.SensorData.PL1PLLineOffsetBelowDikeToeAtPolder = DataSourceTypeSensors.Ignore;
                location.SensorData.PL1PLLineOffsetBelowDikeTopAtPolder = DataSourceTypeSensors.Ignore;
                location.SensorData.PL1PLLineOffsetBelowDikeTopAtRiver = DataSourceTypeSensors.Ignore;
                location.SensorData.PL1PLLineOffsetBelowShoulderBaseInside = DataSourceTypeSensors.Ignore;

                location.SensorData.PL1WaterLevelAtRiver = DataSourceTypeSensors.Location;
                location.SensorData.PL1WaterLevelAtPolder = DataSourceTypeSensors.Location;

                // Validity is checked once more, since the same sources are reused with a
                // different geometry.
                Assert.IsTrue(location.SensorData.IsValid());

                surfaceLine.EnsurePointOfType(0, 0, CharacteristicPointType.SurfaceLevelInside);
                surfaceLine.EnsurePointOfType(50, 0, CharacteristicPointType.DikeToeAtPolder);
                surfaceLine.EnsurePointOfType(80, 5, CharacteristicPointType.DikeTopAtPolder);
                surfaceLine.EnsurePointOfType(125, 5, CharacteristicPointType.DikeTopAtRiver);
                surfaceLine.EnsurePointOfType(140, 0, CharacteristicPointType.DikeToeAtRiver);
                // Ditch from DitchDikeSide (148, 0.5) down to a flat bottom at -4 between 150 and
                // 154, then back up to DitchPolderSide (158, 0).
                surfaceLine.EnsurePointOfType(148, 0.5, CharacteristicPointType.DitchDikeSide);
                surfaceLine.EnsurePointOfType(150, -4, CharacteristicPointType.BottomDitchDikeSide);
                surfaceLine.EnsurePointOfType(154, -4, CharacteristicPointType.BottomDitchPolderSide);
                surfaceLine.EnsurePointOfType(158, 0, CharacteristicPointType.DitchPolderSide);
                surfaceLine.EnsurePointOfType(190, 0, CharacteristicPointType.SurfaceLevelOutside);

                location.SurfaceLine2 = surfaceLine;

                var sensor1 = new Sensor
                {
                    ID = 1,
                    Name = "Test1",
                    Depth = 2.0,
                    RelativeLocation = 50.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                    Type = SensorType.WaterLevel
                };

                var sensor2 = new Sensor
                {
                    ID = 2,
                    Name = "Test2",
                    Depth = 2.0,
                    RelativeLocation = 90.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                };
                var sensor3 = new Sensor
                {
                    ID = 3,
                    Name = "Test3",
                    Depth = 2.0,
                    RelativeLocation = 104.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                };
                // Sensor4 is at X 128 here, between DikeTopAtRiver (125) and DikeToeAtRiver (140),
                // instead of 123.3.
                var sensor4 = new Sensor
                {
                    ID = 4,
                    Name = "Test4",
                    Depth = 2.0,
                    RelativeLocation = 128.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                };
                
                var sensorRepo = new SensorRepository(location);
                sensorRepo.Add(sensor1);
                sensorRepo.Add(sensor2);
                sensorRepo.Add(sensor3);
                sensorRepo.Add(sensor4);

                // All four readings are 3.0, which is two above the location's river and polder
                // levels.
                var dictionaryWaterLevels = new Dictionary<Sensor, double>
                {
                    {sensor1, 3.0},
                    {sensor2, 3.0},
                    {sensor3, 3.0},
                    {sensor4, 3.0}
                };

                var creator = new SensorPLLine1Creator(location.SensorData, dictionaryWaterLevels);
                var pl1 = creator.CreatePLLine();
                
                // Four PL1 sensors give 4 + 2 = 6 expected points. That is one fewer than the 7
                // expected with the same sources on the ditch-free profile.
                var numberOfSensors = sensorRepo.Sensors.Count(s => s.PLLineMappings.Contains(PLLineType.PL1));
                Assert.AreEqual(numberOfSensors + 2, pl1.Points.Count);

                // Sensor1's point is not looked up here; only sensors 2 to 4 are checked by name,
                // X and reading.
                var segmentSensor2 = pl1.Points.FirstOrDefault(p => p.Name == sensor2.Name);
                Assert.IsNotNull(segmentSensor2);
                Assert.AreEqual(sensor2.RelativeLocation, segmentSensor2.X);
                var expectedHeight = dictionaryWaterLevels[sensor2];
                Assert.AreEqual(expectedHeight, segmentSensor2.Z);

                var segmentSensor3 = pl1.Points.FirstOrDefault(p => p.Name == sensor3.Name);
                Assert.IsNotNull(segmentSensor3);
                Assert.AreEqual(sensor3.RelativeLocation, segmentSensor3.X);
                expectedHeight = dictionaryWaterLevels[sensor3];
                Assert.AreEqual(expectedHeight, segmentSensor3.Z);

                var segmentSensor4 = pl1.Points.FirstOrDefault(p => p.Name == sensor4.Name);
                Assert.IsNotNull(segmentSensor4);
                Assert.AreEqual(sensor4.RelativeLocation, segmentSensor4.X);
                expectedHeight = dictionaryWaterLevels[sensor4];
                Assert.AreEqual(expectedHeight, segmentSensor4.Z);
            }   
        }

        /// <summary>
        /// Takes both PL1 water levels from sensors and adds sensor5, typed PolderLevel, on the
        /// ditch bottom. The line must meet both ditch slopes at the same height as sensor5's
        /// reading point and keep that height to its last point.
        /// </summary>
        [Test]
        public void CreatePLLine_DikeHasDitchAndSensor_DichLevelIsHorizontal()
        {
            using (var surfaceLine = new SurfaceLine2
            {
                CharacteristicPoints =
                {
                    GeometryMustContainPoint = true
                },
                Geometry = new LocalizedGeometryPointString()
            })
            using (var location = new Location("test")
            {
                RiverLevel = 1.0,
                PolderLevel = 0.0
            })
            {
                // Offsets are ignored, as in the previous ditch test; only the water-level sources
                // change below.
                location.AddNewSensorData();
                location.SensorData.PL1PLLineOffsetBelowDikeToeAtPolder = DataSourceTypeSensors.Ignore;
                location.SensorData.PL1PLLineOffsetBelowDikeTopAtPolder = DataSourceTypeSensors.Ignore;
                location.SensorData.PL1PLLineOffsetBelowDikeTopAtRiver = DataSourceTypeSensors.Ignore;
                location.SensorData.PL1PLLineOffsetBelowShoulderBaseInside = DataSourceTypeSensors.Ignore;

                // Both water-level sources switch to Sensor. Sensor1 (WaterLevel) and sensor5
                // (PolderLevel) are the only sensors given a Type.
                location.SensorData.PL1WaterLevelAtRiver = DataSourceTypeSensors.Sensor;
                location.SensorData.PL1WaterLevelAtPolder = DataSourceTypeSensors.Sensor;

                Assert.IsTrue(location.SensorData.IsValid());

                // Same ditch profile as the previous test.
                surfaceLine.EnsurePointOfType(0, 0, CharacteristicPointType.SurfaceLevelInside);
                surfaceLine.EnsurePointOfType(50, 0, CharacteristicPointType.DikeToeAtPolder);
                surfaceLine.EnsurePointOfType(80, 5, CharacteristicPointType.DikeTopAtPolder);
                surfaceLine.EnsurePointOfType(125, 5, CharacteristicPointType.DikeTopAtRiver);
                surfaceLine.EnsurePointOfType(140, 0, CharacteristicPointType.DikeToeAtRiver);
                surfaceLine.EnsurePointOfType(148, 0.5, CharacteristicPointType.DitchDikeSide);
                surfaceLine.EnsurePointOfType(150, -4, CharacteristicPointType.BottomDitchDikeSide);
                surfaceLine.EnsurePointOfType(154, -4, CharacteristicPointType.BottomDitchPolderSide);
                surfaceLine.EnsurePointOfType(158, 0, CharacteristicPointType.DitchPolderSide);
                surfaceLine.EnsurePointOfType(190, 0, CharacteristicPointType.SurfaceLevelOutside);

                location.SurfaceLine2 = surfaceLine;

                var sensor1 = new Sensor()
                {
                    ID = 1,
                    Name = "Test1",
                    Depth = 2.0,
                    RelativeLocation = 50.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                    Type = SensorType.WaterLevel
                };

                var sensor2 = new Sensor()
                {
                    ID = 2,
                    Name = "Test2",
                    Depth = 2.0,
                    RelativeLocation = 90.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                };
                var sensor3 = new Sensor()
                {
                    ID = 3,
                    Name = "Test3",
                    Depth = 2.0,
                    RelativeLocation = 104.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                };
                var sensor4 = new Sensor
                {
                    ID = 4,
                    Name = "Test4",
                    Depth = 2.0,
                    RelativeLocation = 128.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                };

                // Sensor5 at X 152 lies on the flat ditch bottom between 150 and 154. Its reading
                // of -1.5 is above the bottom at -4 and below both ditch edges.
                var sensor5 = new Sensor
                {
                    ID = 5,
                    Name = "Test5",
                    Depth = 2.0,
                    RelativeLocation = 152.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                    Type = SensorType.PolderLevel
                };

                var sensorRepo = new SensorRepository(location);
                sensorRepo.Add(sensor1);
                sensorRepo.Add(sensor2);
                sensorRepo.Add(sensor3);
                sensorRepo.Add(sensor4);
                sensorRepo.Add(sensor5);

                // Sensor1 reads 1.0, equal to RiverLevel; sensors 2 to 4 read -1.0 and sensor5
                // reads -1.5.
                var dictionaryWaterLevels = new Dictionary<Sensor, double>
                {
                    {sensor1, 1.0},
                    {sensor2, -1.0},
                    {sensor3, -1.0},
                    {sensor4, -1.0},
                    {sensor5, -1.5},
                };

                var creator = new SensorPLLine1Creator(location.SensorData, dictionaryWaterLevels);
                var pl1 = creator.CreatePLLine();

                // The crossing X values come from the same creator's methods, fed sensor5's
                // reading. The test therefore checks that CreatePLLine agrees with these methods
                // rather than checking fixed numbers.
                var xDitchDikeSide = creator.GetDitchWaterLevelIntersectionAtXDikeSide(dictionaryWaterLevels[sensor5]);
                var xDitchPolderSide = creator.GetDitchWaterLevelIntersectionAtXPolderSide(dictionaryWaterLevels[sensor5]);

                // Points are matched with exact double equality, so the creator must place its
                // ditch points at exactly the X these methods return. Single throws if no point or
                // more than one point has that X.
                Assert.IsTrue(pl1.Points.Any(p=>p.X == xDitchDikeSide));
                var leveDitchDikeSide = pl1.Points.Single(p => p.X == xDitchDikeSide).Z;
                var levelDitchPolderSide = pl1.Points.Single(p => p.X == xDitchPolderSide).Z;
                Assert.IsTrue(pl1.Points.Any(p => p.X == xDitchPolderSide));
                // Equal Z at both crossings and at the last point shows a flat water surface
                // across the ditch and on to the end of the line.
                Assert.AreEqual(leveDitchDikeSide, levelDitchPolderSide);
                var lastPoint = pl1.Points.Last();
                Assert.AreEqual(lastPoint.Z, leveDitchDikeSide);
            }   
        }

        /// <summary>
        /// Builds PL3 with PL3 sourced from sensors and the PL1 water levels from the location. The
        /// first two points must run level at the location's 1.0 from X 0 to DikeToeAtPolder at 50.
        /// </summary>
        [Test]
        public void CreatePLLine_PL3and4_FirstSegmentShouldBeHorizontalEqualToLocationData()
        {   
            using (var surfaceLine = new SurfaceLine2
            {
                CharacteristicPoints =
                {
                    GeometryMustContainPoint = true
                },
                Geometry = new LocalizedGeometryPointString()
            })
            using (var location = new Location("test")
            {
                RiverLevel = 1,
                PolderLevel = 1
            })
            {
                location.AddNewSensorData();
                // PL3 is switched to sensor data, while the PL1 water levels stay on the location.
                location.SensorData.PL3 = DataSourceTypeSensors.Sensor;
                location.SensorData.PL1WaterLevelAtRiver = DataSourceTypeSensors.Location;
                location.SensorData.PL1WaterLevelAtPolder = DataSourceTypeSensors.Location;

                Assert.IsTrue(location.SensorData.IsValid());

                // Same ditch-free profile as the ignore-all PL1 test, with the crest at height 5
                // from 80 to 125.
                surfaceLine.EnsurePointOfType(0, 0, CharacteristicPointType.SurfaceLevelInside);
                surfaceLine.EnsurePointOfType(50, 0, CharacteristicPointType.DikeToeAtPolder);
                surfaceLine.EnsurePointOfType(80, 5, CharacteristicPointType.DikeTopAtPolder);
                surfaceLine.EnsurePointOfType(125, 5, CharacteristicPointType.DikeTopAtRiver);
                surfaceLine.EnsurePointOfType(140, 0, CharacteristicPointType.DikeToeAtRiver);
                surfaceLine.EnsurePointOfType(145, 0, CharacteristicPointType.ShoulderTopInside);
                surfaceLine.EnsurePointOfType(190, 0, CharacteristicPointType.SurfaceLevelOutside);

                location.SurfaceLine2 = surfaceLine;

                // Sensor1 is the WaterLevel sensor, with Depth 1.0 and a reading of 1.0 that
                // matches the location levels.
                var sensor1 = new Sensor
                {
                    ID = 1,
                    Name = "Test1",
                    Depth = 1.0,
                    RelativeLocation = 50.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                    Type = SensorType.WaterLevel
                };

                // The variables sensor2 to sensor4 carry IDs 5 to 7 and names Test5 to Test7. They
                // map only to PL3 and have Depth -8.0.
                var sensor2 = new Sensor
                {
                    ID = 5,
                    Name = "Test5",
                    Depth = -8.0,
                    RelativeLocation = 90.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL3
                    },
                };
                var sensor3 = new Sensor
                {
                    ID = 6,
                    Name = "Test6",
                    Depth = -8.0,
                    RelativeLocation = 123.3,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL3
                    },
                };
                var sensor4 = new Sensor
                {
                    ID = 7,
                    Name = "Test7",
                    Depth = -8.0,
                    RelativeLocation = 180.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL3
                    },
                };

                var sensorRepo = new SensorRepository(location);
                sensorRepo.Add(sensor1);
                sensorRepo.Add(sensor2);
                sensorRepo.Add(sensor3);
                sensorRepo.Add(sensor4);

                // Every reading is 1.0, so the location level and the sensor readings give the
                // same height here.
                var dictionaryWaterLevels = new Dictionary<Sensor, double>
                {
                    {sensor1, 1.0},
                    {sensor2, 1.0},
                    {sensor3, 1.0},
                    {sensor4, 1.0},
                };

                // The PL3 creator is built from the same inputs as the PL1 creator: sensor data
                // plus readings.
                var creator = new SensorPLLine3Creator(location.SensorData, dictionaryWaterLevels);
                var pl3 = creator.CreatePLLine();

                // A double -0.0 compares equal to 0.0, so this accepts a first point at X 0.
                Assert.AreEqual(-0.0, pl3.Points[0].X);
                Assert.AreEqual(1.0, pl3.Points[0].Z);

                // The second point sits at DikeToeAtPolder (X 50), still at height 1.0, which
                // makes the first segment level.
                Assert.AreEqual(50.0, pl3.Points[1].X);
                Assert.AreEqual(1.0, pl3.Points[1].Z);
            }   
        }

         /// <summary>
         /// Same setup as the previous test, except that both PL1 water levels come from sensors
         /// and sensor1 reads -0.25. The first segment must then follow that reading instead of the
         /// location's 1.
         /// </summary>
         [Test]
        public void CreatePLLine_PL3and4_FirstSegmentShouldBeHorizontalEqualToWaterLevelSensor()
        {   
            using (var surfaceLine = new SurfaceLine2
            {
                CharacteristicPoints =
                {
                    GeometryMustContainPoint = true
                },
                Geometry = new LocalizedGeometryPointString()
            })
            using (var location = new Location("test")
            {
                RiverLevel = 1,
                PolderLevel = 1
            })
            {
                location.AddNewSensorData();
                location.SensorData.PL3 = DataSourceTypeSensors.Sensor;
                // The water-level sources switch to Sensor; this is the only setting that changes
                // from the previous test.
                location.SensorData.PL1WaterLevelAtRiver = DataSourceTypeSensors.Sensor;
                location.SensorData.PL1WaterLevelAtPolder = DataSourceTypeSensors.Sensor;

                Assert.IsTrue(location.SensorData.IsValid());

                surfaceLine.EnsurePointOfType(0, 0, CharacteristicPointType.SurfaceLevelInside);
                surfaceLine.EnsurePointOfType(50, 0, CharacteristicPointType.DikeToeAtPolder);
                surfaceLine.EnsurePointOfType(80, 5, CharacteristicPointType.DikeTopAtPolder);
                surfaceLine.EnsurePointOfType(125, 5, CharacteristicPointType.DikeTopAtRiver);
                surfaceLine.EnsurePointOfType(140, 0, CharacteristicPointType.DikeToeAtRiver);
                surfaceLine.EnsurePointOfType(145, 0, CharacteristicPointType.ShoulderTopInside);
                surfaceLine.EnsurePointOfType(190, 0, CharacteristicPointType.SurfaceLevelOutside);

                location.SurfaceLine2 = surfaceLine;

                // Sensor1 has Depth -0.25 and a reading of -0.25; all other sensors match the
                // previous test.
                var sensor1 = new Sensor
                {
                    ID = 1,
                    Name = "Test1",
                    Depth = -0.25,
                    RelativeLocation = 50.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL1
                    },
                    Type = SensorType.WaterLevel
                };

                var sensor2 = new Sensor
                {
                    ID = 5,
                    Name = "Test5",
                    Depth = -8.0,
                    RelativeLocation = 90.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL3
                    },
                };
                var sensor3 = new Sensor
                {
                    ID = 6,
                    Name = "Test6",
                    Depth = -8.0,
                    RelativeLocation = 123.3,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL3
                    },
                };
                var sensor4 = new Sensor
                {
                    ID = 7,
                    Name = "Test7",
                    Depth = -8.0,
                    RelativeLocation = 180.0,
                    PLLineMappings = new[]
                    {
                        PLLineType.PL3
                    },
                };

                var sensorRepo = new SensorRepository(location);
                sensorRepo.Add(sensor1);
                sensorRepo.Add(sensor2);
                sensorRepo.Add(sensor3);
                sensorRepo.Add(sensor4);

                // Sensor1's reading of -0.25 differs from the location levels of 1, so a Z of
                // -0.25 can only reflect the sensor source.
                var dictionaryWaterLevels = new Dictionary<Sensor, double>
                {
                    {sensor1, -0.25},
                    {sensor2, 1.0},
                    {sensor3, 1.0},
                    {sensor4, 1.0},
                };

                var creator = new SensorPLLine3Creator(location.SensorData, dictionaryWaterLevels);
                var pl3 = creator.CreatePLLine();

                // Both points are expected at -0.25, from X 0 to DikeToeAtPolder at 50, so the
                // first segment stays level at the sensor reading.
                Assert.AreEqual(-0.0, pl3.Points[0].X);
                Assert.AreEqual(-0.25, pl3.Points[0].Z);

                Assert.AreEqual(50.0, pl3.Points[1].X);
                Assert.AreEqual(-0.25, pl3.Points[1].Z);
            }   
        }
    }
}
