/*
 * NUnit fixture that reads soils and 1D soil profiles from a single database file through a
 * DataPluginImporter. Setup registers one MGeoBase source on a shared importer. Each test imports
 * the dike ring id "AutoCreate" for macrostability and then queries with that same id, so the
 * import must come first. Expected counts, names and values are tied to the contents of that
 * database file.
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
    /// Unit tests for plugin DataImporting MGeobase's
    /// </summary>
    [TestFixture]
    public class DataPluginImporterMGeobaseTests
    {
        /// <summary>
        /// Points to a single database file, unlike the other fixtures, which point to directories.
        /// </summary>
        private const string MGeobaseDatabase = @"..\..\..\data\Dam\Waterboards\Noorderveld\Binnenwaarts\Vb.mdb";
        private List<DataSource> srcMGBDataSources;
        private DataPluginImporter dataMGBPluginImporter;

        /// <summary>
        /// Initialize the tests.
        /// In this case: sets the different data sources that will be used in the tests. 
        /// </summary>
        [TestFixtureSetUp]
        public void TestFixtureSetup()
        {
            srcMGBDataSources = new List<DataSource>();
            srcMGBDataSources.Add(new DataSource
                                      {
                                          DataSourceType = DataSourceType.MGeoBase,
                                          DataLocation = MGeobaseDatabase
                                      });

            // No Attributes are set on this importer.
            dataMGBPluginImporter = new DataPluginImporter();
            dataMGBPluginImporter.SetDataSources(string.Empty, srcMGBDataSources);
        }

        [Test]
        public void CanRetrieveSoilMaterials()
        {
            // The literal "AutoCreate" is used as the dike ring id for the import and for every
            // later lookup.
            var dikeRingIdList = "AutoCreate";
            var lstDikeRingId = new List<string> {dikeRingIdList};

            // Both tests import into the same shared importer, so this call repeats for each test.
            dataMGBPluginImporter.ImportDataForDikeRings(lstDikeRingId, DamType.Macrostability, null);
            var dpSoilList = dataMGBPluginImporter.GetSoilIdList(dikeRingIdList); 
            // The database is expected to yield exactly 27 soil ids.
            Assert.AreEqual(27, dpSoilList.Count());

            //grab clay material and check values
            var dpSoilDetails = dataMGBPluginImporter.GetSoilDetails(dikeRingIdList, @"Clay, clean, stiff");
            Assert.IsTrue(dpSoilDetails.Count()>0);
            
            // Values come back as text, so the colour is compared as the string of a signed
            // integer; FirstOrDefault returning null would throw on .ParameterValue.
            Assert.AreEqual("-6168145", dpSoilDetails.Where(x => x.ParameterName.Equals("SoilColor")).FirstOrDefault().ParameterValue);
            Assert.AreEqual("0.001", dpSoilDetails.Where(x => x.ParameterName.Equals("SoilPermeabKx")).FirstOrDefault().ParameterValue);
            Assert.AreEqual("20", dpSoilDetails.Where(x => x.ParameterName.Equals("SoilGamDry")).FirstOrDefault().ParameterValue);
            Assert.AreEqual("20", dpSoilDetails.Where(x => x.ParameterName.Equals("SoilGamWet")).FirstOrDefault().ParameterValue);
        }

        [Test]
        public void CanRetrieveProfiles()
        {
            var dikeRingIdList = "AutoCreate";
            var lstDikeRingId = new List<string> { dikeRingIdList };

            dataMGBPluginImporter.ImportDataForDikeRings(lstDikeRingId, DamType.Macrostability, null);

            // The database is expected to yield exactly 3 profile ids.
            var profileList = dataMGBPluginImporter.GetSoilProfile1DIdList(dikeRingIdList);
            Assert.AreEqual(3, profileList.Count());

            // ElementAt(0) takes the first of the returned ids; that profile must have 17 layers.
            var profileDetails = dataMGBPluginImporter.GetSoilProfile1DDetails(dikeRingIdList, profileList.ElementAt(0));
            Assert.AreEqual(17, profileDetails.Layers.Count);

            var layer = profileDetails.Layers[0];
            // No delta is given for this double, so TopLevel must equal 5.11 exactly.
            Assert.AreEqual(5.11, layer.TopLevel);
            Assert.AreEqual("Loam, ve san, stiff", layer.SoilName);
        }
    }
}
