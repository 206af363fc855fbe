using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.Sensors;
using NUnit.Framework;

namespace Quarovan.Dam.Tests.Sensors
{
    [TestFixture]
    public class SensorTest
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
        public void IsValid_DefaultSensorConstruction_ShouldBeFalse()
        {
            // A sensor built with the default constructor, with no ID, name or mappings set, must
            // report itself invalid.
            var sensor = new Quarovan.Dam.Data.Sensors.Sensor();

            var valid = sensor.IsValid();
            Assert.IsFalse(valid);
        }

        [Test]
        public void IsTransient_DefaultConstructedSensorAndNotSettingIDExplicitly_ShouldBeTrue()
        {
            // A sensor whose ID was never assigned counts as transient, meaning not yet stored.
            var sensor = new Quarovan.Dam.Data.Sensors.Sensor();

            var transient = sensor.IsTransient();
            Assert.IsTrue(transient);
        }

        [Test]
        public void IsTransient_DefaultSensorConstructedWithValidID_ShouldBeFalse()
        {
            // Any explicit ID, here 1, is enough to make the sensor non-transient.
            var sensor = new Quarovan.Dam.Data.Sensors.Sensor() {ID = 1};

            var transient = sensor.IsTransient();
            Assert.IsFalse(transient);
        }

        [Test]
        public void Deserialization_ValidXmlString_ShouldResturnValidSensor()
        {
            // All four line types are mapped so that every mapping value passes through
            // serialization. RelativeLocation is set but is not among the compared fields.
            var original = new Quarovan.Dam.Data.Sensors.Sensor
            {
                ID = 1,
                Name = "Test1",
                Depth = 20,
                RelativeLocation = 10,
                XRd = 1.1,
                YRd = 2.2,
                Type = SensorType.PlLine,
                PLLineMappings = new[]
                {
                    PLLineType.PL1,
                    PLLineType.PL2,
                    PLLineType.PL3,
                    PLLineType.PL4
                }
            };

            var serializedString = original.Serialize();

            var result = Quarovan.Dam.Data.Sensors.Sensor.Deserialize(serializedString);

            // Each field is compared one by one, so the result's own equality rules play no part.
            Assert.AreEqual(original.ID, result.ID);
            Assert.AreEqual(original.Name, result.Name);
            Assert.AreEqual(original.Depth, result.Depth);
            Assert.AreEqual(original.Type, result.Type);
            Assert.AreEqual(original.XRd, result.XRd);
            Assert.AreEqual(original.YRd, result.YRd);
            // The mappings are compared by membership, so the round trip may change their order.
            // Only the original values are looked up in the result.
            foreach (var item in original.PLLineMappings)
            {
                Assert.Contains(item, result.PLLineMappings);
            }

        }
    }
}
