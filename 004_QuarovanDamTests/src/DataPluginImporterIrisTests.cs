/*
 * NUnit fixture for a DataPluginImporter that combines a spreadsheet directory with an IRIS
 * directory. Setup registers both sources once on a shared importer. The single test, marked
 * Ignore, imports the first macrostability dike ring and then checks the first and last surface
 * line points and one characteristic point against known coordinates within a tolerance of 0.001.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.DataPlugins;
using Quarovan.Dam.Data.DataPlugins.Configuration;
using Quarovan.Standard;
using Quarovan.Standard.Language;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// Unit test for plugin DataImporting IRIS'
    /// </summary>
    [TestFixture]
    public class DataPluginImporterIrisTests
    {
        /// <summary>
        /// Relative paths into a demo data set, resolved against the test run's working directory.
        /// </summary>
        private const string directoryWithCsvFiles = @"..\..\..\data\Dam\Waterboards\Noorderveld\Demo\csvfiles\";
        private const string directoryWithIris = @"..\..\..\data\Dam\Waterboards\Noorderveld\Demo\iris\";

        private List<DataSource> srcDataSources;
        private DataPluginImporter dataPluginImporter;

        /// <summary>
        /// location02_4Id and surfaceline02_4Id hold the same text; one is used for location
        /// details, the other for surface line queries.
        /// </summary>
        private const string location02_4Id = @"dwp02_4";
        private const string surfaceline02_4Id = @"dwp02_4";
        private const string location06_6d = @"dwp06_6";
        private const string location13_0Id = @"dwp13_0";

        /// <summary>
        /// Initialize the tests.
        /// In this case: sets the different data sources that will be used in the tests. 
        /// </summary>
        [TestFixtureSetUp]
        public void TestFixtureSetup()
        {
            // Spreadsheet source first, then the IRIS source, both passed to the importer in one
            // call.
            srcDataSources = new List<DataSource>();
            srcDataSources.Add(new DataSource
                                   {
                                       DataSourceType = DataSourceType.MSExcel,
                                       DataLocation = directoryWithCsvFiles
                                   });
            srcDataSources.Add(new DataSource
                                   {
                                       DataSourceType = DataSourceType.IRIS,
                                       DataLocation = directoryWithIris
                                   });


            // No Attributes are assigned on this importer, unlike the shape file fixture.
            dataPluginImporter = new DataPluginImporter();
            dataPluginImporter.SetDataSources(string.Empty, srcDataSources);
        }

        /// <summary>
        /// Test retrieving CPoints and surfacelines from IRIS
        ///
        /// Tests for input of: IRnnnn_XXXX_Pnnnn where 'XXXX' represents a specific DIKERING number and 'nnnn' an incremental number
        /// </summary>
        [Test]
        [Ignore("Some problem with 'location.dbf used by other process'; enable this test if new implementation of code is made in Net Topoly Suite or Dotspatial.Topology")]
        public void CanRetrieveCharacteristicPointsFromIris()
        {
            // FirstOrDefault gives a single id, or null when no ring is reported; the import must
            // run before any of the queries below.
            var dikeRingIdList = dataPluginImporter.GetDikeRingIdList(DamType.Macrostability).FirstOrDefault();
            dataPluginImporter.ImportDataForDikeRings(new List<string> { dikeRingIdList }, DamType.Macrostability, null);

            var locationDetailsLocation02_4 = dataPluginImporter.GetLocationDetails(dikeRingIdList, location02_4Id);

            // The result is indexed with [0] and [lastIndex], so the Count() > 0 check guards the
            // index access.
            var surfacelines = dataPluginImporter.GetSurfaceLinePoints(dikeRingIdList, surfaceline02_4Id);
            Assert.IsTrue(surfacelines.Count() > 0);
            // The third argument is the allowed delta: an X between 198341.354 and 198341.356
            // passes.
            Assert.AreEqual(198341.355, surfacelines[0].X, 0.001);
            Assert.AreEqual(503761.972, surfacelines[0].Y, 0.001);
            Assert.AreEqual(0.92, surfacelines[0].Z, 0.001);
            
            // Count() - 1 is the index of the final point; with 5 points it is 4.
            var lastIndex = surfacelines.Count()-1;
            Assert.AreEqual(198419.699, surfacelines[lastIndex].X, 0.001);
            Assert.AreEqual(503781.658, surfacelines[lastIndex].Y, 0.001);
            Assert.AreEqual(2.54, surfacelines[lastIndex].Z, 0.001);

            // Characteristic points are looked up with the same id as the surface line points.
            var cpPoints = dataPluginImporter.GetSurfaceLineCharacteristicPoints(dikeRingIdList, surfaceline02_4Id);
            Assert.IsTrue(cpPoints.Count() > 0);
            // FirstOrDefault yields null when no DikeTopAtPolder point exists, and the X access
            // below would then throw NullReferenceException.
            var selectedCpPoint = cpPoints.Where(x => x.Id.Equals(@"DikeTopAtPolder")).FirstOrDefault();
            Assert.AreEqual(198390.4194, selectedCpPoint.X, 0.001);
            Assert.AreEqual(503774.3007, selectedCpPoint.Y, 0.001);
            Assert.AreEqual(5.36, selectedCpPoint.Z, 0.001);
        }
    }
}
