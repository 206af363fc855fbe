/*
 * NUnit fixture whose setup, teardown and only test all have empty bodies, so the test passes
 * without converting any coordinates.
 */
using NUnit.Framework;
using Quarovan.Geotechnics;
using Quarovan.Dam.Data;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class RdToLatLngConverterTest
    {
        [TestFixtureSetUp]
        public void FixtureSetup()
        {
           
        }

        [Test]
        public void ConvertRdToLatLng()
        {
        }

        [TestFixtureTearDown]              
        public void FixtureTearDown()
        {
            
        }
    }
}
