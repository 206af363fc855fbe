/*
 * Tests reading sensor data from .xls spreadsheets into a dike, once directly and once after a
 * full water board import from a data source definition file. Both tests read files under
 * TestData\Sensors relative to the working folder. The second test imports the dike ring ids, then
 * the data for those rings, and attaches the result to a new DamProject. It then reads the sensor
 * sheet named by the definition file into the first dike and checks one location's sensor setup
 * field by field.
 */
using System.IO;
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.DataPlugins.Configuration;
using Quarovan.Dam.Data.Sensors;
using Quarovan.Standard.Logging;
using NUnit.Framework;
using System.Collections.Generic;

namespace Quarovan.Dam.Tests.Sensors
{
    [TestFixture]
    public class SensorImportFromExcelSheetTest
    {
        [Test]
        public void CanImportFromFile()
        {
            Assert.IsTrue(File.Exists(@"TestData\Sensors\Sensordata.xls"));

            // The target is a Dike holding one location named 29_9. Nothing is asserted after the
            // read, so the test passes if the read completes without throwing.
            var waterBoard = new Dike();

            waterBoard.Locations.Add(new Location()
                {Name = "29_9"});

            //reading sensor data from excel sheet
            SensorImportFromExcelSheet.ReadSensorDataFromExcel(@"TestData\Sensors\Sensordata.xls", waterBoard);
        }

        [Test]
        public void CanImportFromFileThroughWaterBoardImporter()
        {
            using (var damProject = new DamProject())
            {
                var dataSourceContainer = DataSourceContainer.Deserialize(@".\TestData\Sensors\Import.defx");
                // The data folder is the directory part of the definition path,
                // .\TestData\Sensors, and the container's map and sensor file names are joined
                // onto it.
                var damFileFolder = Path.GetDirectoryName(@".\TestData\Sensors\Import.defx");
                List<LogMessage> messages;
                // ToList materializes the ring ids from ImportDikeRingIds before they are passed
                // to ImportDataForDikeRings. The log messages returned through the out parameter
                // are collected but not checked.
                var dikeRingNames = WaterBoardImporter.ImportDikeRingIds(damFileFolder, dataSourceContainer, DamType.Primary, DamProjectType.Calamity, out messages).ToList();
                damProject.DamProjectData.WaterBoard =
                    WaterBoardImporter.ImportDataForDikeRings("", damFileFolder, dataSourceContainer, dikeRingNames,
                                                              DamType.Primary,
                                                              DamProjectType.Calamity,
                                                              null);
    
                damProject.AssignGeometry2DMapnameIfNotAssigned(Path.Combine(damFileFolder, dataSourceContainer.MapSoilProfile2D));

                var dike = damProject.DamProjectData.WaterBoard.Dikes.First();
                Assert.AreEqual(7, dike.Locations.Count);

                string sensorDataDikeFilename = Path.Combine(Path.GetDirectoryName(@".\TestData\Sensors\Import.defx"), dataSourceContainer.SensorConfigurationFilename);

                // The sheet is read only if the file named in the definition exists in the data
                // folder.
                if (File.Exists(sensorDataDikeFilename))
                {
                    SensorImportFromExcelSheet.ReadSensorDataFromExcel(sensorDataDikeFilename, dike);
                }

                // Locations[1] is the second of the seven imported locations.
                var sensorData = dike.Locations[1].SensorData;

                Assert.AreEqual(4, sensorData.SensorCount);

                var expectedSensorIds = new List<int> { 0, 10, 11, 12 };
                // Each sensor's ID must be one of 0, 10, 11 and 12.
                foreach (var dikeSensor in sensorData.Sensors)
                {
                    Assert.IsTrue(expectedSensorIds.Contains(dikeSensor.ID), string.Format("Sensor Id {0} not part of expected list", dikeSensor.ID));
                }

                // Each PL line source is compared with its expected DataSourceTypeSensors value,
                // and the polder level and both heads are then checked to five decimals.
                Assert.AreEqual(DataSourceTypeSensors.Ignore, sensorData.PL1PLLineOffsetBelowDikeTopAtPolder);
                Assert.AreEqual(DataSourceTypeSensors.Ignore, sensorData.PL1PLLineOffsetBelowDikeTopAtRiver);
                Assert.AreEqual(DataSourceTypeSensors.Ignore, sensorData.PL1PLLineOffsetBelowShoulderBaseInside);
                Assert.AreEqual(DataSourceTypeSensors.Sensor, sensorData.PL1WaterLevelAtRiver);
                Assert.AreEqual(DataSourceTypeSensors.Location, sensorData.PL1WaterLevelAtPolder);
                Assert.AreEqual(DataSourceTypeSensors.Ignore, sensorData.PL3);
                Assert.AreEqual(DataSourceTypeSensors.Location, sensorData.PL4);
                Assert.AreEqual(-1.33, sensorData.PolderLevel, 0.00001);
                Assert.AreEqual(0.8, sensorData.HeadPl3, 0.00001);
                Assert.AreEqual(0.8, sensorData.HeadPl4, 0.00001);
                var sensor = sensorData.Sensors.FirstOrDefault(s => s.ID.Equals(10));
                Assert.AreEqual("AS452", sensor.Name);
                Assert.AreEqual(121.1, sensor.RelativeLocation, 0.00001);
                Assert.AreEqual(-0.63, sensor.Depth, 0.00001);
                Assert.AreEqual(SensorType.PlLine, sensor.Type);
            }
        }
    }
}
