/*
 * Checks the colour bands that LocationJobSymbol.GetColor returns for a numeric value, with empty
 * fixture and per-test setup and teardown hooks.
 */
using System.Drawing;
using Quarovan.Dam.Forms;
using NUnit.Framework;

namespace Quarovan.Dam.Tests.Forms
{
    [TestFixture]
    public class LocationJobSymbolTest
    {
        /// <summary>
        /// All four hooks are empty; NUnit still calls them around the fixture and around each
        /// test.
        /// </summary>
        [TestFixtureSetUp]
        public void FixtureSetup()
        {
        }

        [TestFixtureTearDown]
        public void FixtureTearDown()
        {
        }

        [SetUp]
        public void TestSetup()
        {
        }

        [TearDown]
        public void TestTearDown()
        {
        }

        [Test]
        public void GetColor_GivenAnyValue_ReturnsCorrectColor()
        {
            var locationJobSymbol = new LocationJobSymbol();
            // NaN and a negative value both map to white.
            Assert.AreEqual(Color.White, locationJobSymbol.GetColor(double.NaN));
            Assert.AreEqual(Color.White, locationJobSymbol.GetColor(-1));

            // Tested bands: 0.1 and 1.00 red, 1.01 and 1.05 orange, 1.06 to 1.16 yellow, 1.17 and
            // 1.18 lime, 99.1 gray; values between the tested points, such as 1.005, are not
            // covered.
            Assert.AreEqual(Color.Red, locationJobSymbol.GetColor(0.1));
            Assert.AreEqual(Color.Red, locationJobSymbol.GetColor(1.00));
            
            Assert.AreEqual(Color.Orange, locationJobSymbol.GetColor(1.01));
            Assert.AreEqual(Color.Orange, locationJobSymbol.GetColor(1.05));
            
            Assert.AreEqual(Color.Yellow, locationJobSymbol.GetColor(1.06));
            Assert.AreEqual(Color.Yellow, locationJobSymbol.GetColor(1.10));
            Assert.AreEqual(Color.Yellow, locationJobSymbol.GetColor(1.16));
            
            Assert.AreEqual(Color.Lime, locationJobSymbol.GetColor(1.17));
            Assert.AreEqual(Color.Lime, locationJobSymbol.GetColor(1.18));
            
            Assert.AreEqual(Color.Gray, locationJobSymbol.GetColor(99.1));
        }
    }
}
