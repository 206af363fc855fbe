using Quarovan.Dam.Data;
using Quarovan.Geometry;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// Test-class for the PPLine class.
    /// </summary>
    [TestFixture]
    public class PPLineTest
    {
        /// <summary>
        /// Test fixture setup.
        /// </summary>
        [TestFixtureSetUp]
        public void FixtureSetup()
        {

        }

        /// <summary>
        /// Test get and sets for a specific PLLine
        /// </summary>
        [Test]
        public void TestSetAndGetPLLine1()
        {
            PLLines pp = new PLLines();
            PLLine pl = new PLLine();
            pl.Points.Add(new PLLinePoint(1, 2));
            // Lines are indexed by PLLineType and can be replaced by assignment.
            pp.Lines[PLLineType.PL1] = pl;
            // LocationEquals compares coordinates, so a new point with the same values matches the
            // stored one.
            Assert.IsTrue(pp.Lines[PLLineType.PL1].Points[0].LocationEquals(new PLLinePoint(1, 2)));
        }

        /// <summary>
        /// Test get and sets for a specific PLLine
        /// </summary>
        [Test]
        public void TestSetAndGetPLLine4()
        {
            PLLines pp = new PLLines();
            PLLine pl = new PLLine();
            pl.Points.Add(new PLLinePoint(3, 4));
            pp.Lines[PLLineType.PL4] = pl;
            Assert.IsTrue(pp.Lines[PLLineType.PL4].Points[0].LocationEquals(new PLLinePoint(3, 4)));
        }

        /// <summary>
        /// Testmethod CheckIfAllLinesExist
        /// </summary>
        [Test]
        public void CheckIfAllLinesExist()
        {
            PLLines pp = new PLLines();
            // A new PLLines must hold a non-null line for every PLLineType value, so adding an
            // enum member needs a matching line.
            foreach (PLLineType t in System.Enum.GetValues(typeof(PLLineType)))
            {
                Assert.IsNotNull(pp.Lines[t]);
            }
        }

        /// <summary>
        /// Test fixture teardown.
        /// </summary>
        [TestFixtureTearDown]
        public void FixtureTearDown()
        {

        }
    }
}
