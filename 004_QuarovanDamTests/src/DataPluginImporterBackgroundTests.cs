using System.Collections.Generic;
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.DataPlugins;
using Quarovan.Dam.Data.DataPlugins.Configuration;
using Quarovan.Maps;
using NUnit.Framework;
using Rhino.Mocks;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// Tests metods of the data pluing importer which do not acutally import any data.
    /// </summary>
    [TestFixture]
    public class DataPluginImporterBackgroundTests
    {
        #region Member variables
        private DataPluginImporter importer;
        private MockRepository mocks;
        private IEnumerable<DataSource> dataSources;
        #endregion

        #region Setup and Teardown
        /// <summary>
        /// Fixture setup.
        /// </summary>
        [TestFixtureSetUp]
        public void FixtureSetup()
        {
            mocks = new MockRepository();

            // Real shapefile on disk relative to the test working directory; the assert fails
            // setup early if it is absent.
            var shapeFileLocation = new ShapeFileLocation(@"..\..\..\Data\ShapeFiles\Gemeenten.shp");
            Assert.IsTrue(shapeFileLocation.IsValid);
            dataSources = new List<DataSource>
                              {
                                  new DataSource
                                      {
                                          DataSourceType = DataSourceType.ShapeFile,
                                          DataLocation = shapeFileLocation.FullPath
                                      }
                              };
        }

        /// <summary>
        /// Fixture teardown. Called after all tests are ran.
        /// </summary>
        [TestFixtureTearDown]
        public void FixtureTearDown()
        {
        }

        /// <summary>
        /// Test setup. Called once for each test.
        /// </summary>
        [SetUp]
        public void TestSetup()
        {
            // The returned mock is not kept; no expectations are set on it.
            mocks.DynamicMock<IFeatureRepository>();

            importer = new DataPluginImporter();
            // Data sources are reset before every test so each starts from a fresh importer.
            importer.SetDataSources("", dataSources);
        }

        /// <summary>
        /// Test teardown. Called once for each test after all test assertions.
        /// </summary>
        [TearDown]
        public void TestTearDown()
        {
            importer = null;
        }
        #endregion

        #region Tests
        /// <summary>
        /// Test that makes sure we get an idlist when we invoke the importer
        /// </summary>
        [Test]
        public void ImporterGetIdList_InvokedOnClient_ReturnsNonEmptyList()
        {
            // Null dike rings and callback are accepted here; the import loads the shapefile's
            // geometries.
            importer.ImportDataForDikeRings(null, DamType.Default, null);
            // The id list is populated only after ImportDataForDikeRings has run.
            var idlist = importer.MapGeometryIdList;
            Assert.IsNotNull(idlist);
            Assert.IsTrue(idlist.Any());
        }

        /// <summary>
        /// Test that makes sure we can retrieve a geometry.
        /// </summary>
        [Test]
        public void ImporterGetGeometry_InvokedOnClient_ReturnsGeometry()
        {
            importer.ImportDataForDikeRings(null, DamType.Default, null);
            var idlist = importer.MapGeometryIdList;
            // Uses the first id, so it relies on the list being non-empty as checked in the
            // previous test.
            Assert.IsNotNull(importer.GetMapGeometry(idlist.ElementAt<string>(0)));
        }

        /// <summary>
        /// Test that we can retrieve a list of attributes from a geometry.
        /// </summary>
        [Test]
        public void ImporterGetGeometryAttributes_InvokedOnClient_ReturnsAttributeList()
        {
            importer.ImportDataForDikeRings(null, DamType.Default, null);
            var idlist = importer.MapGeometryIdList;
            // Attributes are looked up by the same first id as the geometry.
            Assert.IsNotNull(importer.GetMapGeometryAttributes(idlist.ElementAt<string>(0)));
        }
        #endregion
    }
}
