/*
 * Checks basic DataPluginImporter behaviour with a spreadsheet source. It covers three cases:
 * SetDataSources exposes the sources it was given, reading WaterBoardInfo before any sources are
 * set raises DataPluginImporterException, and after an import WaterBoardInfo carries the expected
 * name and description. Each test builds its own importer, so no state is shared between tests.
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
    /// Unit tests for plugin DataImporting Excel's
    /// </summary>
    [TestFixture]
    public class DataPluginImporterTests
    {
        private const string directoryWithCsvFiles = @"..\..\..\data\Dam\Waterboards\Noorderveld\Binnenwaarts\";

        [Test]
        public void CanDefineDataSources()
        {
            var lstDataSources = new List<DataSource>();
            var dataPluginImporter = new DataPluginImporter();

            lstDataSources.Add(new DataSource
            {
                DataSourceType = DataSourceType.MSExcel,
                DataLocation = directoryWithCsvFiles
            });

            dataPluginImporter.SetDataSources(string.Empty, lstDataSources);

            // ToList materialises the exposed sources so they can be counted and compared with the
            // list that was passed in.
            var validationDataSources = dataPluginImporter.DataSources.ToList();

            Assert.AreEqual(lstDataSources.Count, validationDataSources.Count());
            // The single stored entry must equal the DataSource instance that was passed to
            // SetDataSources.
            Assert.IsTrue(lstDataSources[0].Equals(validationDataSources.FirstOrDefault()));
        }

        [Test]
        [ExpectedException(typeof(DataPluginImporterException))]
        public void ThrowsExceptionWhenRequestingDataWhenDataSourcesNotDefined()
        {
            var dataPluginImporter = new DataPluginImporter();
            // The exception has to come from the WaterBoardInfo getter; when the test passes, the
            // assertion below is never reached.
            var info = dataPluginImporter.WaterBoardInfo;
            Assert.IsNotNull(info);
        }

        [Test]
        [Category("Slow")]
        public void CanRetrieveWaterboardInfo()
        {
            var lstDataSources = new List<DataSource>
                                     {
                                         new DataSource
                                             {
                                                 DataSourceType = DataSourceType.MSExcel,
                                                 DataLocation = directoryWithCsvFiles
                                             }
                                     };

            var dataPluginImporter = new DataPluginImporter();
            dataPluginImporter.SetDataSources(string.Empty, lstDataSources);
            // Passing null as the dike ring list runs the import without naming any ring.
            dataPluginImporter.ImportDataForDikeRings(null, DamType.Macrostability, null);

            var info = dataPluginImporter.WaterBoardInfo;
            // The expected Name depends on the current language: Dutch gives "Waterschap", any
            // other language "WaterBoard", while Description is "Waterschap" in both cases.
            if (LocalizationManager.CurrentLanguage == LanguageType.Dutch)
            {
                Assert.AreEqual(@"Waterschap", info.Name);
            }
            else
            {
                Assert.AreEqual(@"WaterBoard", info.Name);
            }

            Assert.AreEqual(@"Waterschap", info.Description);
        }
    }
}
