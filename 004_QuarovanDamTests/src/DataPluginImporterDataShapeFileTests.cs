/*
 * NUnit fixture that checks a DataPluginImporter reading location attributes from a spreadsheet
 * source combined with a shape file source. Fixture setup builds one importer over the two sources
 * and configures it with the TrafficLoad and PenetrationLength attribute ids. Every test follows
 * the same order: take the first dike ring id reported for macrostability, import that ring, then
 * read one location's name/value details and compare a single parameter's string value. The
 * importer is shared by all tests in the fixture, and each test runs its own import before
 * querying.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.DataPlugins;
using Quarovan.Dam.Data.DataPlugins.Configuration;
using Quarovan.Standard;
using Quarovan.Standard.Language;
using NUnit.Framework;
using DataAttribute = Quarovan.Dam.Data.DataPlugins.Configuration.DataAttribute;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// Unit tests for plugin DataImporting DataShapefile's
    /// </summary>
    [TestFixture]
    public class DataPluginImporterDataShapeFileTests
    {
        /// <summary>
        /// Both paths are relative to the test run's working directory, three levels up, and the
        /// shape file directory sits inside the spreadsheet directory.
        /// </summary>
        private const string DirectoryWithCsvFiles = @"..\..\..\data\Dam\Waterboards\Noorderveld\Binnenwaarts\";
        private const string DirectoryWithDataShapeFiles = @"..\..\..\data\Dam\Waterboards\Noorderveld\Binnenwaarts\GWS\gis-customdata\ShapeFiles\";
        /// <summary>
        /// Built once in fixture setup and handed to the importer; no test changes it afterwards.
        /// </summary>
        private List<DataSource> srcDataSources;
        private DataPluginImporter dataPluginImporter;
        /// <summary>
        /// Location ids passed to GetLocationDetails together with the selected dike ring id.
        /// </summary>
        private const string Location186Id = @"dwp18_6";
        private const string Location275Id = @"dwp27_5";
        private const string Location475Id = @"dwp47_5";

        /// <summary>
        /// Initialize the tests.
        /// In this case: sets the different data sources that will be used in the tests. 
        /// </summary>
        [TestFixtureSetUp]
        public void TestFixtureSetup()
        {
            // The spreadsheet source is listed first, then the shape file source; both go to the
            // importer in one SetDataSources call.
            srcDataSources = new List<DataSource>
                                   {
                                       new DataSource
                                           {
                                               DataSourceType = DataSourceType.MSExcel,
                                               DataLocation = DirectoryWithCsvFiles
                                           },
                                       new DataSource
                                           {
                                               DataSourceType = DataSourceType.ShapeFile,
                                               DataLocation =
                                                   DirectoryWithDataShapeFiles
                                           }
                                   };
            
            // The attribute ids given here match the parameter names the tests look up in the
            // location details.
            dataPluginImporter = new DataPluginImporter
                                     {
                                         Attributes = new []{
                                                            new DataAttribute
                                                                {AttributeId = "TrafficLoad"},
                                                            new DataAttribute
                                                                {AttributeId = "PenetrationLength"}
                                                        }
                                     };
            // Sources have to be set before any import or query; the importer test fixture shows
            // that reading data without sources throws DataPluginImporterException.
            dataPluginImporter.SetDataSources(string.Empty, srcDataSources);
        }

        [Test]
        public void CanRetrieveTrafficLoadFromDataShapeFile()
        {
            // Despite its name this holds a single id; FirstOrDefault gives null when no dike ring
            // is reported, and the list below would then contain one null entry.
            var dikeRingIdList = dataPluginImporter.GetDikeRingIdList(DamType.Macrostability).FirstOrDefault();

            // The import has to run before GetLocationDetails so the location data for this ring
            // is available; the third argument is passed as null.
            dataPluginImporter.ImportDataForDikeRings(new List<string> { dikeRingIdList }, DamType.Macrostability, null);

            var locationDetailsDataLocation275 = dataPluginImporter.GetLocationDetails(dikeRingIdList, Location275Id);
            // Reuses the result when it is already an array and otherwise materialises it once, so
            // Count and FirstOrDefault below do not enumerate the sequence twice.
            var dataLocation275 = locationDetailsDataLocation275 as NameValueParameter[] ??
                                  locationDetailsDataLocation275.ToArray();
            
            // Count() > 0 confirms the location has at least one detail before a specific
            // parameter is looked up.
            Assert.IsTrue(dataLocation275.Count() > 0);

            // FirstOrDefault yields null when no TrafficLoad entry exists, so a missing entry ends
            // in a NullReferenceException rather than an assertion message; the value is compared
            // as the text "13".
            Assert.AreEqual("13", dataLocation275.FirstOrDefault(x => x.ParameterName.Equals(@"TrafficLoad")).ParameterValue);
        }

        /// <summary>
        ///   In het bestand ShiftCurvePenetrationLength is onderstaande info aanwezig:
        ///   * LOCATIONID  EXITPOINT
        ///   * DWP27_5     -1.5
        ///   * DWP47_5     -1
        /// </summary>
        [Test]
        [Category("Slow")]
        public void CanRetrievePenetrationLengthFromDataShapeFile()
        {
            var dikeRingIdList = dataPluginImporter.GetDikeRingIdList(DamType.Macrostability).FirstOrDefault();

            dataPluginImporter.ImportDataForDikeRings(new List<string> { dikeRingIdList }, DamType.Macrostability, null);

            var locationDetailsDataLocation275 = dataPluginImporter.GetLocationDetails(dikeRingIdList, Location275Id);
            // First throws InvalidOperationException when PenetrationLength is absent; values are
            // compared as text, so a stored "-1.50" would not match "-1.5".
            Assert.AreEqual("-1.5", locationDetailsDataLocation275.First(x => x.ParameterName.Equals(@"PenetrationLength")).ParameterValue);
            
            // Same lookup for a second location, checking that values are kept per location rather
            // than one value for the whole ring.
            var locationDetailsDataLocation475 = dataPluginImporter.GetLocationDetails(dikeRingIdList, Location475Id);
            Assert.AreEqual("-1", locationDetailsDataLocation475.First(x => x.ParameterName.Equals(@"PenetrationLength")).ParameterValue);
        }

        /// <summary>
        ///   In het bestand FailureProbabilityParameters is onderstaande info aanwezig:
        ///   * LOCATIONID  PFAILUREHEAVE
        ///   * DWP27_5     1.05
        ///   * DWP47_5     1.07
        /// </summary>
        [Test]
        [Ignore("Waiting on proper test file")]
        public void CanRetrieveDetrimentFactorFromDataShapeFile()
        {
            // Same import-then-query order as the other tests, here reading a DetrimentFactor
            // parameter; the Ignore attribute keeps NUnit from running it.
            var dikeRingIdList = dataPluginImporter.GetDikeRingIdList(DamType.Macrostability).FirstOrDefault();

            dataPluginImporter.ImportDataForDikeRings(new List<string> { dikeRingIdList }, DamType.Macrostability, null);

            var locationDetailsDataLocation275 = dataPluginImporter.GetLocationDetails(dikeRingIdList, Location275Id);
            // Expected values are compared as exact strings, so "1.05" must appear with that
            // formatting.
            Assert.AreEqual("1.05", locationDetailsDataLocation275.First(x => x.ParameterName.Equals(@"DetrimentFactor")).ParameterValue);

            var locationDetailsDataLocation475 = dataPluginImporter.GetLocationDetails(dikeRingIdList, Location475Id);
            Assert.AreEqual("1.07", locationDetailsDataLocation475.First(x => x.ParameterName.Equals(@"DetrimentFactor")).ParameterValue);
        }
    }
}
