/*
 * Checks that a DataSourceContainer survives being written to an XML file and read back, and that
 * validation returns nothing when the container's only attribute name is in the allowed list. The
 * round-trip test fills the scalar settings, two data sources and one attribute, then compares the
 * reloaded copy field by field.
 */
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.DataPlugins.Configuration;
using Quarovan.Geotechnics.SurfaceLines;
using NUnit.Framework;
using DataAttribute = Quarovan.Dam.Data.DataPlugins.Configuration.DataAttribute;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class DataPluginDataSourceXmlSerializerTests
    {
        /// <summary>
        /// Relative path, so the file is written to the current working directory and each run
        /// overwrites it.
        /// </summary>
        private const string cXmlFilename = "datasource.xml";

        [TestFixtureSetUp]
        public void TestFixtureSetup()
        {
        }

        [Test]
        public void ReadAfterWriteReturnsSameData()
        {
            var originalContainer = new DataSourceContainer();
            originalContainer.DataSourceList.Add(new DataSource{DataSourceType = DataSourceType.MDBFile, DataLocation = "Soilbase.mdb"});
            originalContainer.DataSourceList.Add(new DataSource {DataSourceType = DataSourceType.CSVFile, DataLocation = @".\CSVFiles\"});
            originalContainer.Add(new DataAttribute{AttributeName = "testAttribute", DataSource = "testfile.shp"});
            originalContainer.MapSoilProfile2D = @".\Geometries";
            originalContainer.SensorConfigurationFilename = @".\SensorData.xls";
            originalContainer.DataSourceEsriProjection = "GDSKFJSDALKFKS";
            originalContainer.IsImportAsRelativeProfiles = true;
            originalContainer.SoilProfileCharacteristicPointReference = CharacteristicPointType.DikeToeAtPolder;

            // Order matters: Deserialize reads the file that Serialize has just written under the
            // same name.
            DataSourceContainer.Serialize(originalContainer, cXmlFilename);
            var result = DataSourceContainer.Deserialize(cXmlFilename);
            Assert.AreEqual(originalContainer.MapSoilProfile2D, result.MapSoilProfile2D);
            Assert.AreEqual(originalContainer.SensorConfigurationFilename, result.SensorConfigurationFilename);
            Assert.AreEqual(originalContainer.DataSourceEsriProjection, result.DataSourceEsriProjection);
            Assert.AreEqual(originalContainer.IsImportAsRelativeProfiles, result.IsImportAsRelativeProfiles);
            Assert.AreEqual(originalContainer.SoilProfileCharacteristicPointReference, result.SoilProfileCharacteristicPointReference);
            // Equal counts mean the reloaded list also has two entries, so index 1 on the next
            // lines is in range.
            Assert.AreEqual(originalContainer.DataSourceList.Count, result.DataSourceList.Count);
            // Only the second source, the CSV folder, is compared in detail; the MDB entry is
            // covered by the count alone.
            Assert.AreEqual(originalContainer.DataSourceList[1].DataSourceType, result.DataSourceList[1].DataSourceType);
            Assert.AreEqual(originalContainer.DataSourceList[1].DataLocation, result.DataSourceList[1].DataLocation);
            Assert.IsNotNull(result.DataAttributes);
            Assert.IsTrue(result.DataAttributes.Count() == 1);
            // ElementAt(0) is safe here because the line above asserts exactly one attribute came
            // back.
            Assert.AreEqual(originalContainer.DataAttributes.ElementAt(0).AttributeName, result.DataAttributes.ElementAt(0).AttributeName);
        }

        [Test]
        public void ContainerIsValid_ContainsUnsupportedAttributes_ReturnsFalse()
        {
            var originalContainer = new DataSourceContainer();
            originalContainer.Add(new DataAttribute { AttributeName = "testattribute"});

            // Validate takes the container and the names it accepts; "testattribute" is listed, so
            // an empty result is expected.
            Assert.IsTrue(DataSourceContainer.Validate(originalContainer, new[] {"testattribute"}).Count() == 0);
        }
    }
}
