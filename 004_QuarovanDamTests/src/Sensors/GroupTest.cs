/*
 * Checks that a Group holding two sensors survives an XML round trip through Serialize and the
 * static Group.Deserialize, matching group ID and each selected sensor's name, ID and depth.
 */
using System.Linq;
using Quarovan.Dam.Data.Sensors;
using NUnit.Framework;
using Quarovan.Standard.Extensions;


namespace Quarovan.Dam.Tests.Sensors
{
    [TestFixture]
    public class GroupTest
    {
        #region TestFixture setup, teardown

        [TestFixtureSetUp]
        public void FixtureSetup()
        {
            
        }

        [TestFixtureTearDown]
        public void FixtureTearDown()
        {
            
        }

        #endregion

        #region Test setup and teardown

        [SetUp]
        public void TestSetup()
        {
            
        }

        [TearDown]
        public void TestTearDown()
        {
            
        }
        #endregion

        [Test]
        public void Deserialization_ValidXmlString_ShouldResturnValidGroupWithoutException()
        {
            
            var sensor1 = new Sensor
            {
                Name = "Sensor1",
               ID = 1
            };
            var sensor2 = new Sensor
            {
                Name = "Sensor2",
                ID = 2
            };

            var group = new Group
            { 
                ID = 1,
                SensorArray =  new [] {sensor1, sensor2}
            };

            var xml = group.Serialize();

            // The serialized string is passed straight back, so the test covers only this type's
            // own round trip.
            var groupFromSerialization = Group.Deserialize(xml);

            Assert.AreEqual(group.ID, groupFromSerialization.ID);

            // Matching uses Any instead of position, so sensor order after deserialization does
            // not matter; Depth is never set, so default depths are compared, with AlmostEquals
            // instead of exact equality.
            foreach (var sensor in group.Selection)
            {
                Assert.IsTrue(groupFromSerialization.Selection.Any(s => s.Name == sensor.Name && s.ID == sensor.ID && 
                    s.Depth.AlmostEquals(sensor.Depth)));
            }
        }
    }
}
