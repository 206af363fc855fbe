/*
 * Tests that a SensorRepository tied to a Location hands out persisted sensors, rejects a second
 * sensor that shares an ID or a name with ArgumentException, and keeps its sensor count through a
 * serialize and deserialize round trip. Each test builds its own Location and repository inside a
 * using block, so no state is shared between tests.
 */
using System;
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.Sensors;
using NUnit.Framework;

namespace Quarovan.Dam.Tests.Sensors
{
    [TestFixture]
    public class SensorRepositoryTest
    {
        #region Setup/TearDown

        // This method will be invoked for each individual test once
        [SetUp]
        public void TestSetup()
        {
        }

        // This method will be invoked after each individual test
        [TearDown]
        public void TestTearDown()
        {
        }

        // This method will be invoked for all tests once just before the first test in this class executes.
        [TestFixtureSetUp]
        public void FixtureSetup()
        {
        }

        // This method will be invoked for all tests just after the last test in this class has executed.
        [TestFixtureTearDown]
        public void FixtureTearDown()
        {
        }

        #endregion Setup/TearDown

        [Test]
        public void AddNew_TransientSensor_SensorIsAddedToRepositoryAndIsNotTransient()
        {
            // The Location is disposed at the end of the block, and the fixture setup methods are
            // empty, so every test starts from an empty repository.
            using (var location = new Location("test"))
            {
                var repository = new SensorRepository(location);

                // AddNew takes no sensor; the repository must create one and give it an ID, which
                // is what makes IsTransient false.
                var created = repository.AddNew();

                Assert.IsNotNull(created);
                Assert.IsFalse(created.IsTransient(), "The sensor ID is transient. This should not be the case when added to the repository");
                // A count of 1 shows that AddNew stores the sensor as well as returning it.
                Assert.AreEqual(1, repository.Sensors.Count());
            }
        }

        [Test]
        [ExpectedException(typeof(ArgumentException))]
        public void Add_SensorWithSameID_Throws()
        {
            using (var location = new Location("test"))
                {
                var repository = new SensorRepository(location);

                var sensor1 = new Quarovan.Dam.Data.Sensors.Sensor()
                {
                    ID = 1,
                    Name = "test1"
                };
                
                var sensor2 = new Quarovan.Dam.Data.Sensors.Sensor()
                {
                    ID = 1,
                    Name = "test2"
                };

                repository.Add(sensor1);
                // Both sensors carry ID 1 but different names, so this second Add is the call
                // expected to throw; with ExpectedException the test would also pass if the first
                // Add threw.
                repository.Add(sensor2);
            }
        }

        [Test]
        [ExpectedException(typeof(ArgumentException))]
        public void Add_SensorWithSameName_Throws()
        {
            using (var location = new Location("test"))
            {
                var repository = new SensorRepository(location);

                var sensor1 = new Quarovan.Dam.Data.Sensors.Sensor()
                {
                    ID = 1,
                    Name = "test1"
                };

                var sensor2 = new Quarovan.Dam.Data.Sensors.Sensor()
                {
                    ID = 2,
                    Name = "test1"
                };

                repository.Add(sensor1);
                // Here the IDs differ (1 and 2) but both names are "test1", so the name check
                // alone must raise ArgumentException.
                repository.Add(sensor2);
            }
        }

        [Test]
        public void SerializeDeserialize_ValidRepository_ShouldWorkWithoutExceptions()
        {
            using (var location = new Location("test_location_xyz"))
            {
                var original = new SensorRepository(location);
                
                var sensor = new Quarovan.Dam.Data.Sensors.Sensor()
                {
                    ID = 1,
                    Name = "test_sensor_xyz"
                };
                sensor.Add(PLLineType.PL1);

                original.Add(sensor);
                // The repository now holds two sensors, one built by hand with a PL1 mapping and
                // one from AddNew.
                original.AddNew();

                var serialized = original.Serialize();
                
                // Deserialize is static and takes only the serialized string, without the
                // Location.
                var result = SensorRepository.Deserialize(serialized);
                
                Assert.IsNotEmpty(serialized);
                // Equal counts, 2 here, show that the round trip neither loses nor duplicates a
                // sensor.
                Assert.AreEqual(original.Sensors.Count(), result.Sensors.Count());
                Assert.IsTrue(original.Sensors.Any(s => s.Name == "test_sensor_xyz" && s.ID == 1 && s.PLLineMappings.Any(p => p == PLLineType.PL1)));
            }
        }
    }
}
