/*
 * Tests a converter that cuts a one-dimensional soil profile out of a 2D geometry file at a given
 * x along a tutorial surface line, using soils loaded from a soil database. The surface line and a
 * dike material soil named "OA" are built once per fixture, and the surface line is disposed at
 * the end. One case puts the surface line below the geometry surface, so the top layer DKN5 comes
 * from the geometry. A second reaches that same point with an extra constructor argument of 10.0
 * and x 54.0. A third puts the surface line above the geometry surface, where OA becomes the top
 * layer. The last two tests rerun inputs that once failed.
 */
using Quarovan.Dam.Data;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.TestUtils;
using Quarovan.Soilbase;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class Geometry2DTo1DConverterTest
    {
        private SurfaceLine2 surfaceLine;
        private Soil dikeEmbankmentMaterial;
        /// <summary>
        /// Absolute tolerance for the level and soil-value comparisons below.
        /// </summary>
        private const double cTolerance = 0.00001;
        /// <summary>
        /// Both paths are relative with Windows separators, so the tests depend on TestData being
        /// under the working directory.
        /// </summary>
        private string soilGeometry2DName = @"TestData\1D1.sti";
        private string soilDatabaseName = @"TestData\soilmaterials.mdb";
        private string cDikeMaterial = "OA";

        /// <summary>
        /// Runs once for the fixture, so every test shares this surface line and soil.
        /// </summary>
        [TestFixtureSetUp]
        public void FixtureSetup()
        {
            surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false);
            // Only the name is set; the tests compare layer names against cDikeMaterial.
            dikeEmbankmentMaterial = new Soil {Name = cDikeMaterial};
        }

        [SetUp]
        public void Setup()
        {
        }

        [TestFixtureTearDown]
        public void FixtureTearDown()
        {
            // The shared surface line is disposed only after all tests have run.
            surfaceLine.Dispose();
        }

        [Test]
        public void CanCreateSoilProfileIfSurfaceLinePointBelowGeometrySurface()
        {
            SoilbaseDB soilbaseDB = SoilbaseDB.Create(soilDatabaseName);
            // This overload takes only the soil list, whereas the offset test also passes the
            // database itself.
            Geometry2DTo1DConverter converter = new Geometry2DTo1DConverter(soilGeometry2DName, surfaceLine, dikeEmbankmentMaterial, soilbaseDB.CreateSoilList());
            SoilProfile1D profile = converter.Convert(64.0);
            Assert.AreEqual(6, profile.Layers.Count);
            Assert.AreEqual("DKN5", profile.Layers[0].Name);
            Assert.AreEqual("DKN5", profile.Layers[0].Soil.Name);
            // The expected values for DKN5 are repeated exactly in the next test.
            Assert.AreEqual(1.31640522876, profile.Layers[0].TopLevel, cTolerance);
            Assert.AreEqual(17.5, profile.Layers[0].Soil.AbovePhreaticLevel, cTolerance);
            Assert.AreEqual(17.5, profile.Layers[0].Soil.BelowPhreaticLevel, cTolerance);
        }

        [Test]
        public void CanCreateSoilProfileWithOriginOffsetIfSurfaceLinePointBelowGeometrySurface()
        {
            SoilbaseDB soilbaseDB = SoilbaseDB.Create(soilDatabaseName);
            SoilList soilList = soilbaseDB.CreateSoilList();
            Geometry2DTo1DConverter converter = new Geometry2DTo1DConverter(soilGeometry2DName, surfaceLine, dikeEmbankmentMaterial, soilbaseDB,
                                                                            soilList, 10.0);
            // Expects exactly the results at 64.0, and 54.0 plus the 10.0 passed above is 64.0.
            SoilProfile1D profile = converter.Convert(54.0);
            Assert.AreEqual(6, profile.Layers.Count);
            Assert.AreEqual("DKN5", profile.Layers[0].Name);
            Assert.AreEqual("DKN5", profile.Layers[0].Soil.Name);
            Assert.AreEqual(1.31640522876, profile.Layers[0].TopLevel, cTolerance);
            Assert.AreEqual(17.5, profile.Layers[0].Soil.AbovePhreaticLevel, cTolerance);
            Assert.AreEqual(17.5, profile.Layers[0].Soil.BelowPhreaticLevel, cTolerance);
        }

        [Test]
        public void CanCreateSoilProfileIfSurfaceLinePointAboveGeometrySurface()
        {
            SoilbaseDB soilbaseDB = SoilbaseDB.Create(soilDatabaseName);
            Geometry2DTo1DConverter converter = new Geometry2DTo1DConverter(soilGeometry2DName, surfaceLine, dikeEmbankmentMaterial, soilbaseDB.CreateSoilList());
            // At x 73.0 the layer count is still six, but OA is on top and DKN4 comes second.
            SoilProfile1D profile = converter.Convert(73.0);
            Assert.AreEqual(6, profile.Layers.Count);
            Assert.AreEqual(cDikeMaterial, profile.Layers[0].Name);
            Assert.AreEqual(cDikeMaterial, profile.Layers[0].Soil.Name);
            Assert.AreEqual(18.0, profile.Layers[0].Soil.AbovePhreaticLevel, cTolerance);
            Assert.AreEqual(20.0, profile.Layers[0].Soil.BelowPhreaticLevel, cTolerance);
            Assert.AreEqual("DKN4", profile.Layers[1].Name);
            Assert.AreEqual("DKN4", profile.Layers[1].Soil.Name);
            Assert.AreEqual(17.160000000000000, profile.Layers[1].Soil.AbovePhreaticLevel,
                            cTolerance);
            Assert.AreEqual(17.160000000000000, profile.Layers[1].Soil.BelowPhreaticLevel,
                            cTolerance);
        }

        [Test]
        public void SpecialFailingCase()
        {
            SoilbaseDB soilbaseDB = SoilbaseDB.Create(soilDatabaseName);
            string geometryFileName = @"TestData\1D1.sti";
            Geometry2DTo1DConverter converter = new Geometry2DTo1DConverter(geometryFileName, surfaceLine, dikeEmbankmentMaterial,
                                                                            soilbaseDB.CreateSoilList());
            // There is no assertion, so this test passes as long as Convert does not throw for
            // this file and x.
            converter.Convert(73.0);
        }

        [Test]
        public void RandomFailingCase()
        {
            // Uses a different soil database and geometry file from the rest of the fixture.
            SoilbaseDB soilbaseDB = SoilbaseDB.Create(@"TestData\Soilmaterials - 18_4_94.mdb");
            string geometryFileName = @"TestData\\18_4_94.sti";
            Geometry2DTo1DConverter converter = new Geometry2DTo1DConverter(geometryFileName, surfaceLine, dikeEmbankmentMaterial,
                                                                            soilbaseDB.CreateSoilList());
            // Converts the same x ten times on one converter; each run must give a bottom level of
            // -16.43, and the printed index shows which run failed.
            for (int i = 0; i < 10; i++)
            {
                System.Console.WriteLine(string.Format("Index = {0}", i));
                SoilProfile1D profile = converter.Convert(110.0);
                // This overload has no tolerance, so BottomLevel must be exactly -16.43 on every
                // run.
                Assert.AreEqual(-16.43, profile.BottomLevel,
                                string.Format("Random fail on index = {0}", i));
            }
        }
    }
}
