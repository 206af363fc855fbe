using System;
using Quarovan.Dam.Data;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// Test methods for the class GaugePLLine
    /// </summary>
    [TestFixture]
    public class GaugePLLineTest
    {
        /// <summary>
        /// TestFixture Setup method
        /// </summary>
        [TestFixtureSetUp]
        public void TestFixtureSetup()
        {
        }

        /// <summary>
        /// Setup method: For every test this method will be executed before
        /// executing the test
        /// </summary>
        [SetUp]
        public void TestSetup()
        {
        }

        /// <summary>
        /// Test method for the constructor
        /// </summary>
        [Test]
        public void TestCreate()
        {
            // Only checks that the constructor returns an object for a given line type.
            GaugePLLine gaugePLLine = new GaugePLLine(PLLineType.PL2);
            Assert.IsNotNull(gaugePLLine);
        }

        /// <summary>
        /// Test method for the points of the line
        /// </summary>
        [Test]
        public void TestIntegrity()
        {
            // Checks that a line keeps its type and that each point keeps the two gauge names it
            // was given.
            GaugePLLine line = new GaugePLLine(PLLineType.Validation);
            Gauge gauge1 = new Gauge { Name = "Gauge 1" };
            Gauge gauge2 = new Gauge { Name = "Gauge 2" };
            Gauge gauge3 = new Gauge { Name = "Gauge 3" };
            Gauge gauge4 = new Gauge { Name = "Gauge 4" };

            line.Points.Add(new GaugePLLinePoint(1.1, 2.1, gauge1.Name, gauge2.Name));
            // The z value differs from the first point by only 0.000001, which the check below
            // expects LocationEquals to treat as the same location.
            line.Points.Add(new GaugePLLinePoint(1.1, 2.100001, gauge3.Name, gauge4.Name));

            Assert.AreEqual(PLLineType.Validation, line.PLLineType);
            Assert.AreEqual(2, line.Points.Count);
            Assert.IsTrue(line.Points[1].LocationEquals(line.Points[0]));
            // The two names given to the point constructor come back in order as GaugeIDX and
            // GaugeIDZ.
            Assert.AreEqual(gauge1.Name, line.Points[0].GaugeIDX);
            Assert.AreEqual(gauge2.Name, line.Points[0].GaugeIDZ);
            Assert.AreEqual(gauge3.Name, line.Points[1].GaugeIDX);
            Assert.AreEqual(gauge4.Name, line.Points[1].GaugeIDZ);
        }
    }
}
