/*
 * Exercises a sensor location's validation, its lookup of one value per data source setting, the
 * ordering of sensors along a profile, and its serialization round trip. Most tests get a sensor
 * location from CreateValidSensorLocation, which builds it through the sensor factory around the
 * fixture's shared location field and asserts that it starts out valid. Each of those tests then
 * changes a single data source setting and checks what IsValid or GetValue returns. Tests that
 * read location data first write a value onto the shared location and expect GetValue to return
 * it, so the sensor location and the field must refer to the same object. TestTearDown disposes
 * the shared location after each test.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.Sensors;
using Quarovan.Geotechnics.SurfaceLines;
using NUnit.Framework;

namespace Quarovan.Dam.Tests.Sensors
{
    /// <summary>
    /// NUnit fixture whose location field is shared by its tests; every test that reads a location
    /// value writes the value it needs just before calling GetValue instead of relying on what an
    /// earlier test left behind.
    /// </summary>
    [TestFixture]
    public class SensorLocationTest
    {
        /// <summary>
        /// Single location used by every test that calls CreateValidSensorLocation; the GetValue
        /// tests write levels and offsets on it and then read them back through the sensor
        /// location. Being readonly it is never replaced, only disposed in TestTearDown.
        /// </summary>
        private readonly Location location = new Location();

        /// <summary>
        /// Empty; no fixture-wide preparation is done because the location field is built by its
        /// own initializer.
        /// </summary>
        [TestFixtureSetUp]
        public void FixtureSetup() {}

        /// <summary>
        /// Empty; the only cleanup is done per test in TestTearDown.
        /// </summary>
        [TestFixtureTearDown]
        public void FixtureTearDown() {}

        /// <summary>
        /// Empty; each test builds its own sensor location through CreateValidSensorLocation or an
        /// object initializer instead of sharing one prepared here.
        /// </summary>
        [SetUp]
        public void TestSetup() {}

        /// <summary>
        /// Runs after every test, including those that never touch the shared location, such as the
        /// sorting test, which uses its own disposable objects.
        /// </summary>
        [TearDown]
        public void TestTearDown()
        {
            // Disposes the shared location; the next test's CreateValidSensorLocation passes this
            // same object to the factory again.
            location.Dispose();
        }

        #region IsValid

        /// <summary>
        /// Most IsValid tests start from a sensor location the helper has confirmed valid and
        /// change exactly one setting, so a change in the result comes from that setting. For the
        /// river water level, Ignore is rejected.
        /// </summary>
        [Test]
        public void IsValid_InputOuterWaterLevelIsSetToIgnore_ShouldReturnFalse()
        {
            var sensorLocation = CreateValidSensorLocation();

            // Ignore leaves the river water level with no source, which this test expects to fail
            // validation, while Location and Sensor below pass.
            sensorLocation.PL1WaterLevelAtRiver = DataSourceTypeSensors.Ignore;
            
            var result = sensorLocation.IsValid();

            Assert.IsFalse(result);
        }

        /// <summary>
        /// Location data as the source for the river water level keeps the sensor location valid.
        /// </summary>
        [Test]
        public void IsValid_InputOuterWaterLevelIsSetToLocationData_ShouldReturnTrue()
        {
            var sensorLocation = CreateValidSensorLocation();

            sensorLocation.PL1WaterLevelAtRiver = DataSourceTypeSensors.Location;

            var result = sensorLocation.IsValid();

            Assert.IsTrue(result);
        }

        /// <summary>
        /// Sensor is accepted as a source for the river water level just like Location.
        /// </summary>
        [Test]
        public void IsValid_InputOuterWaterLevelIsSetToSensor_ShouldReturnTrue()
        {
            var sensorLocation = CreateValidSensorLocation();

            sensorLocation.PL1WaterLevelAtRiver = DataSourceTypeSensors.Sensor;

            var result = sensorLocation.IsValid();

            Assert.IsTrue(result);
        }

        /// <summary>
        /// The polder water level follows the same rule as the river level: Ignore fails, while
        /// Location and Sensor pass.
        /// </summary>
        [Test]
        public void IsValid_InputPL1PolderLevelIsSetToIgnore_ShouldReturnFalse()
        {
            var sensorLocation = CreateValidSensorLocation();

            // Only the polder setting is changed; the river level and the other settings keep the
            // values the factory gave them.
            sensorLocation.PL1WaterLevelAtPolder = DataSourceTypeSensors.Ignore;
            
            var result = sensorLocation.IsValid();

            Assert.IsFalse(result);
        }

        /// <summary>
        /// Location data as the polder water level source keeps the sensor location valid.
        /// </summary>
        [Test]
        public void IsValid_InputPL1PolderLevelIsSetToLocationData_ShouldReturnTrue()
        {
            var sensorLocation = CreateValidSensorLocation();

            sensorLocation.PL1WaterLevelAtPolder = DataSourceTypeSensors.Location;

            var result = sensorLocation.IsValid();

            Assert.IsTrue(result);
        }

        /// <summary>
        /// Sensor as the polder water level source keeps the sensor location valid.
        /// </summary>
        [Test]
        public void IsValid_InputPL1PolderLevelIsSetToSensor_ShouldReturnTrue()
        {
            var sensorLocation = CreateValidSensorLocation();

            sensorLocation.PL1WaterLevelAtPolder = DataSourceTypeSensors.Sensor;

            var result = sensorLocation.IsValid();

            Assert.IsTrue(result);
        }

        /// <summary>
        /// PL3 follows the water level rule: with Ignore the sensor location is invalid.
        /// </summary>
        [Test]
        public void IsValid_InputPL3IsSetToIgnore_ShouldReturnFalse()
        {
            var sensorLocation = CreateValidSensorLocation();

            sensorLocation.PL3 = DataSourceTypeSensors.Ignore;
            
            var result = sensorLocation.IsValid();

            Assert.IsFalse(result);
        }

        /// <summary>
        /// Location data as the PL3 source is accepted.
        /// </summary>
        [Test]
        public void IsValid_InputPL3IsSetToLocationData_ShouldReturnTrue()
        {
            var sensorLocation = CreateValidSensorLocation();

            sensorLocation.PL3 = DataSourceTypeSensors.Location;

            var result = sensorLocation.IsValid();

            Assert.IsTrue(result);
        }

        [Test]
        public void IsValid_InputPL3IsSetToSensor_ShouldReturnTrue()
        {
            var sensorLocation = CreateValidSensorLocation();

            // Sensor as the polder water level source leaves the sensor location valid.
            sensorLocation.PL1WaterLevelAtPolder = DataSourceTypeSensors.Sensor;

            var result = sensorLocation.IsValid();

            Assert.IsTrue(result);
        }

        /// <summary>
        /// PL4 follows the same rule as PL3: Ignore is rejected.
        /// </summary>
        [Test]
        public void IsValid_InputPL4IsSetToIgnore_ShouldReturnFalse()
        {
            var sensorLocation = CreateValidSensorLocation();

            sensorLocation.PL4 = DataSourceTypeSensors.Ignore;
            
            var result = sensorLocation.IsValid();

            Assert.IsFalse(result);
        }

        /// <summary>
        /// Location data as the PL4 source is accepted.
        /// </summary>
        [Test]
        public void IsValid_InputPL4IsSetToLocationData_ShouldReturnTrue()
        {
            var sensorLocation = CreateValidSensorLocation();

            sensorLocation.PL4 = DataSourceTypeSensors.Location;

            var result = sensorLocation.IsValid();

            Assert.IsTrue(result);
        }

        /// <summary>
        /// Sensor as the PL4 source is accepted.
        /// </summary>
        [Test]
        public void IsValid_InputPL4IsSetToSensor_ShouldReturnTrue()
        {
            var sensorLocation = CreateValidSensorLocation();

            sensorLocation.PL4 = DataSourceTypeSensors.Sensor;

            var result = sensorLocation.IsValid();

            Assert.IsTrue(result);
        }

        /// <summary>
        /// The four PL1 offset settings follow the reverse rule from the water levels and heads.
        /// Ignore and Location keep the sensor location valid, while Sensor is rejected, which
        /// matches GetValue further down returning null for these offsets when their source is
        /// Sensor.
        /// </summary>
        [Test]
        public void IsValid_InputPL1PLLineOffsetBelowDikeToeAtPolderIsSetToIgnore_ShouldReturnTrue()
        {
            // Setup
            var sensorLocation = CreateValidSensorLocation();
            // Ignoring this offset does not make the sensor location invalid, unlike ignoring a
            // water level.
            sensorLocation.PL1PLLineOffsetBelowDikeToeAtPolder = DataSourceTypeSensors.Ignore;

            // Call
            var result = sensorLocation.IsValid();

            // Test
            Assert.IsTrue(result);
        }

        [Test]
        public void IsValid_InputPL1PLLineOffsetBelowDikeToeAtPolderIsSetToLocationData_ShouldReturnTrue()
        {
            // Setup
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1PLLineOffsetBelowDikeToeAtPolder = DataSourceTypeSensors.Location;

            // Call
            var result = sensorLocation.IsValid();

            // Test
            Assert.IsTrue(result);
        }

        /// <summary>
        /// Sensor is not an accepted source for the offset below the dike toe at the polder, so
        /// validation fails.
        /// </summary>
        [Test]
        public void IsValid_InputPL1PLLineOffsetBelowDikeToeAtPolderIsSetToSensor_ShouldReturnFalse()
        {
            // Setup
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1PLLineOffsetBelowDikeToeAtPolder = DataSourceTypeSensors.Sensor;

            // Call
            var result = sensorLocation.IsValid();

            // Test
            Assert.IsFalse(result);
        }

        /// <summary>
        /// The offset below the dike top at the polder accepts Ignore.
        /// </summary>
        [Test]
        public void IsValid_InputPL1PLLineOffsetBelowDikeTopAtPolderIsSetToIgnore_ShouldReturnTrue()
        {
            // Setup
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1PLLineOffsetBelowDikeTopAtPolder = DataSourceTypeSensors.Ignore;

            // Call
            var result = sensorLocation.IsValid();

            // Test
            Assert.IsTrue(result);
        }

        [Test]
        public void IsValid_InputPL1PLLineOffsetBelowDikeTopAtPolderIsSetToLocationData_ShouldReturnTrue()
        {
            // Setup
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1PLLineOffsetBelowDikeTopAtPolder = DataSourceTypeSensors.Location;

            // Call
            var result = sensorLocation.IsValid();

            // Test
            Assert.IsTrue(result);
        }

        /// <summary>
        /// Sensor is rejected for the offset below the dike top at the polder, the same as for the
        /// dike toe offset.
        /// </summary>
        [Test]
        public void IsValid_InputPL1PLLineOffsetBelowDikeTopAtPolderIsSetToSensor_ShouldReturnFalse()
        {
            // Setup
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1PLLineOffsetBelowDikeTopAtPolder = DataSourceTypeSensors.Sensor;

            // Call
            var result = sensorLocation.IsValid();

            // Test
            Assert.IsFalse(result);
        }

        /// <summary>
        /// The offset below the dike top at the river accepts Ignore.
        /// </summary>
        [Test]
        public void IsValid_InputPL1PLLineOffsetBelowDikeTopAtRiverIsSetToIgnore_ShouldReturnTrue()
        {
            // Setup
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1PLLineOffsetBelowDikeTopAtRiver = DataSourceTypeSensors.Ignore;

            // Call
            var result = sensorLocation.IsValid();

            // Test
            Assert.IsTrue(result);
        }

        [Test]
        public void IsValid_InputPL1PLLineOffsetBelowDikeTopAtRiverIsSetToLocationData_ShouldReturnTrue()
        {
            // Setup
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1PLLineOffsetBelowDikeTopAtRiver = DataSourceTypeSensors.Location;

            // Call
            var result = sensorLocation.IsValid();

            // Test
            Assert.IsTrue(result);
        }

        /// <summary>
        /// Sensor is rejected for the offset below the dike top at the river.
        /// </summary>
        [Test]
        public void IsValid_InputPL1PLLineOffsetBelowDikeTopAtRiverIsSetToSensor_ShouldReturnFalse()
        {
            // Setup
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1PLLineOffsetBelowDikeTopAtRiver = DataSourceTypeSensors.Sensor;

            // Call
            var result = sensorLocation.IsValid();

            // Test
            Assert.IsFalse(result);
        }

        /// <summary>
        /// The offset below the inner shoulder base accepts Ignore.
        /// </summary>
        [Test]
        public void IsValid_InputPL1PLLineOffsetBelowShoulderBaseInsideIsSetToIgnore_ShouldReturnTrue()
        {
            // Setup
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1PLLineOffsetBelowShoulderBaseInside = DataSourceTypeSensors.Ignore;

            // Call
            var result = sensorLocation.IsValid();

            // Test
            Assert.IsTrue(result);
        }

        [Test]
        public void IsValid_InputPL1PLLineOffsetBelowShoulderBaseInsideIsSetToLocationData_ShouldReturnTrue()
        {
            // Setup
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1PLLineOffsetBelowShoulderBaseInside = DataSourceTypeSensors.Location;

            // Call
            var result = sensorLocation.IsValid();

            // Test
            Assert.IsTrue(result);
        }

        /// <summary>
        /// Sensor is rejected for the offset below the inner shoulder base, completing the rule for
        /// all four offsets.
        /// </summary>
        [Test]
        public void IsValid_InputPL1PLLineOffsetBelowShoulderBaseInsideIsSetToSensor_ShouldReturnFalse()
        {
            // Setup
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1PLLineOffsetBelowShoulderBaseInside = DataSourceTypeSensors.Sensor;

            // Call
            var result = sensorLocation.IsValid();

            // Test
            Assert.IsFalse(result);
        }

        /// <summary>
        /// A missing group makes the sensor location invalid even when every data source setting is
        /// one the tests above accept.
        /// </summary>
        [Test]
        public void IsValid_GroupIsSetToNull_ShouldReturnFalse()
        {
            // A separate location, disposed when the using block ends, so this test neither reads
            // nor changes the shared field.
            using (var myTestLocation = new Location())
            {
                // Built with an object initializer instead of the factory so that Group can start
                // out null. Every data source is Location, which the tests above accept, and
                // Location is a real object, so the null Group is the setting this test checks.
                var sensorLocation = new SensorLocation
                    {
                        Group = null,
                        Location = myTestLocation,
                        PL1WaterLevelAtRiver = DataSourceTypeSensors.Location,
                        PL1PLLineOffsetBelowDikeToeAtPolder = DataSourceTypeSensors.Location,
                        PL1PLLineOffsetBelowDikeTopAtPolder = DataSourceTypeSensors.Location,
                        PL1PLLineOffsetBelowDikeTopAtRiver = DataSourceTypeSensors.Location,
                        PL1PLLineOffsetBelowShoulderBaseInside = DataSourceTypeSensors.Location,
                        PL1WaterLevelAtPolder = DataSourceTypeSensors.Location,
                        PL3 = DataSourceTypeSensors.Location,
                        PL4 = DataSourceTypeSensors.Location
                    };

                var result = sensorLocation.IsValid();

                Assert.IsFalse(result);
            }
        }

        /// <summary>
        /// A missing location makes an otherwise valid sensor location invalid.
        /// </summary>
        [Test]
        public void IsValid_LocationIsSetToNull_ShouldReturnFalse()
        {
            var sensorLocation = CreateValidSensorLocation();

            // Only the reference held by the sensor location is cleared; the shared location is
            // still disposed by TestTearDown.
            sensorLocation.Location = null;

            var result = sensorLocation.IsValid();

            Assert.IsFalse(result);
        }
        #endregion 

        /// <summary>
        /// Three PL1 sensors are added with RelativeLocation 10, 5 and 12 in that order, so a
        /// passing result has to reorder them rather than keep the order they were added in.
        /// </summary>
        [Test]
        public void GetSensorsSortedByRelativeLocationAlongProfile_3SensorsForPL1_PointsAreSortedAsExpected()
        {
            // IDs and names differ per sensor, so the three are distinct entries; each maps only
            // to PL1, the line type queried below.
            var sensor1 = new Sensor
            {
                RelativeLocation = 10,
                ID = 1,
                Name = "1",
                PLLineMappings = new[] {PLLineType.PL1}
            };
                
            var sensor2 = new Sensor
            {
                RelativeLocation = 5,
                ID = 2,
                Name = "2",
                PLLineMappings = new[] {PLLineType.PL1}
            };

            var sensor3 = new Sensor
            {
                RelativeLocation = 12,
                ID = 3,
                Name = "3",
                PLLineMappings = new[] {PLLineType.PL1}
            };

            // Surface line that starts with an empty geometry and has GeometryMustContainPoint
            // set; the location built next takes it as its surface line, and the two using blocks
            // dispose the location first and the surface line last.
            using (var surfaceLine = new SurfaceLine2
            {
                CharacteristicPoints =
                {
                    GeometryMustContainPoint = true
                },
                Geometry = new Quarovan.Geotechnics.GeotechnicalGeometry.LocalizedGeometryPointString()
            })

            using (var location = new Location("testLocation")
                {
                    SurfaceLine2 = surfaceLine,
                })
            {
                // Called before the repository is created and before SensorData is read below.
                location.AddNewSensorData();

                // Repository working on this test's own location; the three sensors are added in
                // one call.
                var sensors = new SensorRepository(location);
                sensors.Add(new[]
                    {
                        sensor1,
                        sensor2,
                        sensor3
                    });

                // Places a surface-level-outside characteristic point at the origin of the sensor
                // data's surface line before the sorted sensors are requested.
                location.SensorData.SurfaceLine.EnsurePointOfType(0, 0, 0, CharacteristicPointType.SurfaceLevelOutside);

                // Each element carries a relative location as Key and a sensor as Value. ToList
                // materializes the sequence so it can be indexed more than once. Traced: the
                // inputs 10, 5 and 12 come back as 5, 10 and 12.
                var sortedPoints = location.SensorData.GetSensorsSortedByRelativeLocationAlongProfile(PLLineType.PL1).ToList();

                // Read by position with ElementAt on the materialized list.
                Assert.AreEqual(5, sortedPoints.ElementAt(0).Key);
                Assert.AreEqual(10, sortedPoints.ElementAt(1).Key);
                Assert.AreEqual(12, sortedPoints.ElementAt(2).Key);

                // The same three checks made through the list indexer.
                Assert.AreEqual(5, sortedPoints[0].Key);
                Assert.AreEqual(10, sortedPoints[1].Key);
                Assert.AreEqual(12, sortedPoints[2].Key);

                // Queried again and projected to the sensors, so the Values are checked to follow
                // the same order as the Keys: sensor2 at 5, sensor1 at 10 and sensor3 at 12.
                var sortedSensors = location.SensorData.GetSensorsSortedByRelativeLocationAlongProfile(PLLineType.PL1).Select(s => s.Value).ToList();

                Assert.AreEqual(5, sortedSensors[0].RelativeLocation);
                Assert.AreEqual(10, sortedSensors[1].RelativeLocation);
                Assert.AreEqual(12, sortedSensors[2].RelativeLocation);
            }
        }

        #region GetValue

        #region PL1PLLineOffsetBelowDikeToeAtPolder


        /// <summary>
        /// Each GetValue test picks one setting with a selector lambda, passes a dictionary that
        /// holds 1.1 for the sensor, and checks what that setting's data source yields. With Ignore
        /// nothing is read, so the result is null even though a reading exists.
        /// </summary>
        [Test]
        public void GetValue_PL1PLLineOffsetBelowDikeToeAtPolderAndDataSourceTypeIgnore_ShouldReturnNull()
        {
            // Setup
            var sensor = new Sensor();
            // Sensor readings keyed by sensor. Every GetValue test puts 1.1 in the dictionary for
            // its sensor, so a null result comes from the data source setting and not from a
            // missing entry.
            var dictionaryWithSensorValues = new Dictionary<Sensor, double>{{sensor, 1.1}};

            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1PLLineOffsetBelowDikeToeAtPolder = DataSourceTypeSensors.Ignore;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL1PLLineOffsetBelowDikeToeAtPolder, dictionaryWithSensorValues,
                                                      sensor);

            // Test
            Assert.IsNull(returnValue);
        }

        /// <summary>
        /// With Location as the source, the value stored on the location is returned.
        /// </summary>
        [Test]
        public void GetValue_PL1PLLineOffsetBelowDikeToeAtPolderAndDataSourceTypeLocationData_ShouldReturnValue()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double>{{sensor, 1.1}};

            var sensorLocation = CreateValidSensorLocation();
            // Written on the shared location after the helper has built the sensor location from
            // it, so the expected 1.1 has to come from that location when GetValue runs.
            location.PlLineOffsetBelowDikeToeAtPolder = 1.1;
            sensorLocation.PL1PLLineOffsetBelowDikeToeAtPolder = DataSourceTypeSensors.Location;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL1PLLineOffsetBelowDikeToeAtPolder, dictionaryWithSensorValues,
                                                      sensor);

            // Test
            Assert.AreEqual(1.1, returnValue);
        }

        /// <summary>
        /// For this offset, Sensor yields null even though the dictionary holds 1.1 for the sensor,
        /// which matches IsValid rejecting Sensor here.
        /// </summary>
        [Test]
        public void GetValue_PL1PLLineOffsetBelowDikeToeAtPolderAndDataSourceTypeSensor_ShouldReturnNull()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double>{{sensor, 1.1}};

            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1PLLineOffsetBelowDikeToeAtPolder = DataSourceTypeSensors.Sensor;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL1PLLineOffsetBelowDikeToeAtPolder, dictionaryWithSensorValues,
                                                      sensor);

            // Test
            Assert.IsNull(returnValue);
        }

        #endregion 

        #region PL1PLLineOffsetBelowDikeTopAtPolder

        /// <summary>
        /// Ignore yields null for the offset below the dike top at the polder.
        /// </summary>
        [Test]
        public void GetValue_PL1PLLineOffsetBelowDikeTopAtPolderAndDataSourceTypeIgnore_ShouldReturnNull()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double> { { sensor, 1.1 } };
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1PLLineOffsetBelowDikeTopAtPolder = DataSourceTypeSensors.Ignore;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL1PLLineOffsetBelowDikeTopAtPolder, dictionaryWithSensorValues, sensor);

            // Test
            Assert.IsNull(returnValue);
        }

        [Test]
        public void GetValue_PL1PLLineOffsetBelowDikeTopAtPolderAndDataSourceTypeLocationData_ShouldReturnValue()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double> { { sensor, 1.1 } };
            var sensorLocation = CreateValidSensorLocation();
            // Written on the shared location after the sensor location was created, and read back
            // through GetValue.
            location.PlLineOffsetBelowDikeTopAtPolder = 1.1;
            sensorLocation.PL1PLLineOffsetBelowDikeTopAtPolder = DataSourceTypeSensors.Location;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL1PLLineOffsetBelowDikeTopAtPolder, dictionaryWithSensorValues, sensor);

            // Test
            Assert.AreEqual(1.1, returnValue);
        }

        /// <summary>
        /// Sensor yields null for this offset despite the reading of 1.1 in the dictionary.
        /// </summary>
        [Test]
        public void GetValue_PL1PLLineOffsetBelowDikeTopAtPolderAndDataSourceTypeSensor_ShouldReturnNull()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double> { { sensor, 1.1 } };
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1PLLineOffsetBelowDikeTopAtPolder = DataSourceTypeSensors.Sensor;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL1PLLineOffsetBelowDikeTopAtPolder, dictionaryWithSensorValues, sensor);

            // Test
            Assert.IsNull(returnValue);
        }

        #endregion 

        #region PL1PLLineOffsetBelowDikeTopAtRiver

        /// <summary>
        /// Ignore yields null for the offset below the dike top at the river.
        /// </summary>
        [Test]
        public void GetValue_PL1PLLineOffsetBelowDikeTopAtRiverAndDataSourceTypeIgnore_ShouldReturnNull()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double> { { sensor, 1.1 } };
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1PLLineOffsetBelowDikeTopAtRiver = DataSourceTypeSensors.Ignore;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL1PLLineOffsetBelowDikeTopAtRiver, dictionaryWithSensorValues, sensor);

            // Test
            Assert.IsNull(returnValue);
        }

        [Test]
        public void GetValue_PL1PLLineOffsetBelowDikeTopAtRiverAndDataSourceTypeLocationData_ShouldReturnValue()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double> { { sensor, 1.1 } };
            var sensorLocation = CreateValidSensorLocation();
            // The river-side dike top offset is read from this location property when its source
            // is Location.
            location.PlLineOffsetBelowDikeTopAtRiver = 1.1;
            sensorLocation.PL1PLLineOffsetBelowDikeTopAtRiver = DataSourceTypeSensors.Location;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL1PLLineOffsetBelowDikeTopAtRiver, dictionaryWithSensorValues, sensor);

            // Test
            Assert.AreEqual(1.1, returnValue);
        }

        /// <summary>
        /// Sensor yields null for the river-side dike top offset, as it does for the other offsets.
        /// </summary>
        [Test]
        public void GetValue_PL1PLLineOffsetBelowDikeTopAtRiverAndDataSourceTypeSensor_ShouldReturnNull()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double> { { sensor, 1.1 } };
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1PLLineOffsetBelowDikeTopAtRiver = DataSourceTypeSensors.Sensor;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL1PLLineOffsetBelowDikeTopAtRiver, dictionaryWithSensorValues, sensor);

            // Test
            Assert.IsNull(returnValue);
        }

        #endregion
        
        #region PL1PLLineOffsetBelowShoulderBaseInside

        /// <summary>
        /// Ignore yields null for the offset below the inner shoulder base.
        /// </summary>
        [Test]
        public void GetValue_PL1PLLineOffsetBelowShoulderBaseInsideAndDataSourceTypeIgnore_ShouldReturnNull()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double> { { sensor, 1.1 } };
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1PLLineOffsetBelowShoulderBaseInside = DataSourceTypeSensors.Ignore;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL1PLLineOffsetBelowShoulderBaseInside, dictionaryWithSensorValues, sensor);

            // Test
            Assert.IsNull(returnValue);
        }

        [Test]
        public void GetValue_PL1PLLineOffsetBelowShoulderBaseInsideAndDataSourceTypeLocationData_ShouldReturnValue()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double> { { sensor, 1.1 } };
            var sensorLocation = CreateValidSensorLocation();
            // The shoulder base offset is read from this location property when its source is
            // Location.
            location.PlLineOffsetBelowShoulderBaseInside = 1.1;
            sensorLocation.PL1PLLineOffsetBelowShoulderBaseInside = DataSourceTypeSensors.Location;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL1PLLineOffsetBelowShoulderBaseInside, dictionaryWithSensorValues, sensor);

            // Test
            Assert.AreEqual(1.1, returnValue);
        }

        /// <summary>
        /// Sensor yields null for the shoulder base offset, the last of the four offsets with this
        /// behaviour.
        /// </summary>
        [Test]
        public void GetValue_PL1PLLineOffsetBelowShoulderBaseInsideAndDataSourceTypeSensor_ShouldReturnNull()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double> { { sensor, 1.1 } };
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1PLLineOffsetBelowShoulderBaseInside = DataSourceTypeSensors.Sensor;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL1PLLineOffsetBelowShoulderBaseInside, dictionaryWithSensorValues, sensor);

            // Test
            Assert.IsNull(returnValue);
        }

        #endregion

        #region OuterWaterLevel

        /// <summary>
        /// Unlike the offsets, the polder water level takes Sensor as a source; with Ignore it
        /// still yields null.
        /// </summary>
        [Test]
        public void GetValue_WaterLevelAtPolderAndDataSourceTypeIgnore_ShouldReturnNull()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double> {{sensor, 1.1}};
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1WaterLevelAtPolder = DataSourceTypeSensors.Ignore;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL1WaterLevelAtPolder, dictionaryWithSensorValues, sensor);

            // Test
            Assert.IsNull(returnValue);
        }

        [Test]
        public void GetValue_WaterLevelAtPolderAndDataSourceTypeLocationData_ShouldReturnValue()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double> {{sensor, 1.1}};
            var sensorLocation = CreateValidSensorLocation();
            // PolderLevel is the location property behind the polder water level when its source
            // is Location.
            location.PolderLevel = 1.1;
            sensorLocation.PL1WaterLevelAtPolder = DataSourceTypeSensors.Location;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL1WaterLevelAtPolder, dictionaryWithSensorValues, sensor);

            // Test
            Assert.AreEqual(1.1, returnValue);
        }

        /// <summary>
        /// With Sensor as the source, the reading stored for the given sensor is returned, here 1.1
        /// from the dictionary.
        /// </summary>
        [Test]
        public void GetValue_WaterLevelAtPolderAndDataSourceTypeSensor_ShouldReturnValue()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double> {{sensor, 1.1}};
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1WaterLevelAtPolder = DataSourceTypeSensors.Sensor;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL1WaterLevelAtPolder, dictionaryWithSensorValues, sensor);

            // Test
            Assert.AreEqual(1.1, returnValue);
        }

        #endregion

        #region InnerWaterLevelAtRiver

        /// <summary>
        /// Ignore yields null for the river water level.
        /// </summary>
        [Test]
        public void GetValue_WaterLevelAtRiverAndDataSourceTypeIgnore_ShouldReturnNull()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double> { { sensor, 1.1 } };
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1WaterLevelAtRiver = DataSourceTypeSensors.Ignore;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL1WaterLevelAtRiver, dictionaryWithSensorValues, sensor);

            // Test
            Assert.IsNull(returnValue);
        }

        [Test]
        public void GetValue_WaterLevelAtRiverAndDataSourceTypeLocationData_ShouldReturnValue()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double> { { sensor, 1.1 } };
            var sensorLocation = CreateValidSensorLocation();
            // RiverLevel is the location property behind the river water level when its source is
            // Location.
            location.RiverLevel = 1.1;
            
            // Confirms the setter kept the value before the sensor location is asked for it, so a
            // later failure points at GetValue and not at Location.
            Assert.AreEqual(1.1, location.RiverLevel);

            sensorLocation.PL1WaterLevelAtRiver = DataSourceTypeSensors.Location;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL1WaterLevelAtRiver, dictionaryWithSensorValues, sensor);

            // Test
            Assert.AreEqual(1.1, returnValue);
        }

        /// <summary>
        /// With Sensor as the source, the river water level is the dictionary reading for the
        /// sensor.
        /// </summary>
        [Test]
        public void GetValue_WaterLevelAtRiverAndDataSourceTypeSensor_ShouldReturnValue()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double> { { sensor, 1.1 } };
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL1WaterLevelAtRiver = DataSourceTypeSensors.Sensor;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL1WaterLevelAtRiver, dictionaryWithSensorValues, sensor);

            // Test
            Assert.AreEqual(1.1, returnValue);
        }

        #endregion

        #region PL3

        /// <summary>
        /// Ignore yields null for PL3.
        /// </summary>
        [Test]
        public void GetValue_PL3AndDataSourceTypeIgnore_ShouldReturnNull()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double> { { sensor, 1.1 } };
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL3 = DataSourceTypeSensors.Ignore;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL3, dictionaryWithSensorValues, sensor);

            // Test
            Assert.IsNull(returnValue);
        }

        [Test]
        public void GetValue_PL3AndDataSourceTypeLocationData_ShouldReturnValue()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double> { { sensor, 1.1 } };
            var sensorLocation = CreateValidSensorLocation();
            // HeadPl3 is the location property behind PL3 when its source is Location.
            location.HeadPl3 = 1.1;
            sensorLocation.PL3 = DataSourceTypeSensors.Location;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL3, dictionaryWithSensorValues, sensor);

            // Test
            Assert.AreEqual(1.1, returnValue);
        }

        /// <summary>
        /// With Sensor as the source, PL3 is the dictionary reading for the sensor, as it is for
        /// the water levels.
        /// </summary>
        [Test]
        public void GetValue_PL3AndDataSourceTypeSensor_ShouldReturnValue()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double> { { sensor, 1.1 } };
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL3 = DataSourceTypeSensors.Sensor;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL3, dictionaryWithSensorValues, sensor);

            // Test
            Assert.AreEqual(1.1, returnValue);
        }

        #endregion

        #region PL4

        /// <summary>
        /// Ignore yields null for PL4.
        /// </summary>
        [Test]
        public void GetValue_PL4AndDataSourceTypeIgnore_ShouldReturnNull()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double> { { sensor, 1.1 } };
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL4 = DataSourceTypeSensors.Ignore;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL4, dictionaryWithSensorValues, sensor);

            // Test
            Assert.IsNull(returnValue);
        }

        [Test]
        public void GetValue_PL4AndDataSourceTypeLocationData_ShouldReturnValue()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double> { { sensor, 1.1 } };
            var sensorLocation = CreateValidSensorLocation();
            // HeadPl4 is the location property behind PL4 when its source is Location.
            location.HeadPl4 = 1.1;
            sensorLocation.PL4 = DataSourceTypeSensors.Location;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL4, dictionaryWithSensorValues, sensor);

            // Test
            Assert.AreEqual(1.1, returnValue);
        }

        /// <summary>
        /// With Sensor as the source, PL4 is the dictionary reading for the sensor.
        /// </summary>
        [Test]
        public void GetValue_PL4AndDataSourceTypeSensor_ShouldReturnValue()
        {
            // Setup
            var sensor = new Sensor();
            var dictionaryWithSensorValues = new Dictionary<Sensor, double> { { sensor, 1.1 } };
            var sensorLocation = CreateValidSensorLocation();
            sensorLocation.PL4 = DataSourceTypeSensors.Sensor;

            // Call
            var returnValue = sensorLocation.GetValue(x => x.PL4, dictionaryWithSensorValues, sensor);

            // Test
            Assert.AreEqual(1.1, returnValue);
        }

        #endregion

        #endregion

        #region Serializable

        /// <summary>
        /// Round trip through Serialize and Deserialize; only GroupID is compared afterwards, so no
        /// other field is checked by this test.
        /// </summary>
        [Test]
        public void SerializeDeserialize_ValidSensorLocation_ShouldBePersitable()
        {
            // Setup
            var testSensorLocation = CreateValidSensorLocation();
            // Serialized from a factory-built sensor location that wraps the shared location
            // field.
            var serializedSensorLocation = testSensorLocation.Serialize();

            // Call
            var deserializedSensorLocation = SensorLocation.Deserialize(serializedSensorLocation);

            // Test
            Assert.AreEqual(testSensorLocation.GroupID, deserializedSensorLocation.GroupID);
        }

        #endregion

        /// <summary>
        /// Builds a sensor location around the shared location field through SensorFactory. It
        /// fails the calling test at once if the result is not valid, so each caller starts from a
        /// state in which every data source setting it leaves unchanged is acceptable to IsValid.
        /// </summary>
        private SensorLocation CreateValidSensorLocation()
        {
            var sensorFactory = new SensorFactory();
            // Built around the fixture's location field, which is why values written on that field
            // later are visible through the sensor location in the GetValue tests.
            var sensorLocation = sensorFactory.CreateSensorLocation(location);

            // If the factory ever produced an invalid sensor location, the tests expecting false
            // would pass without checking the setting they name; this assert stops every caller
            // first, and its message tells where the problem lies.
            Assert.IsTrue(sensorLocation.IsValid(), "The initialized test sensor location is not valid");

            return sensorLocation;
        }

    }
}
