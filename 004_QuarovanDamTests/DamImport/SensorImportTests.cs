/*
 * Tests the import of sensor data from an .xls workbook into the locations of a dike. SetUp builds
 * a workbook with three sheets (sensors, sensor groups and sensor locations) through NPOI, writes
 * it to a temp file and clears the static LogManager, and TearDown deletes the file. The first two
 * tests read that file with SensorImportFromExcelSheet.ReadSensorDataFromExcel and check the
 * sensor data each location gets, the warnings for skipped rows, the project-wide totals, the
 * reload from a saved project and the written log. The third test overwrites the file with plain
 * text to check how a file that is no workbook is reported.
 */
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.Sensors;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Tests.DamImport
{
    /// <summary>
    /// The sensor workbook of a project with sensors (.xls, written here through the same package
    /// that reads it).
    /// </summary>
    [TestFixture]
    public class SensorImportTests
    {
        /// <summary>
        /// Every test uses the same temp path, which SetUp writes again before each test.
        /// </summary>
        private string fileName;

        [SetUp]
        public void SetUp()
        {
            fileName = Path.Combine(Path.GetTempPath(), "DamSensorImportTest.xls");
            var workbook = new HSSFWorkbook();
            // The header row comes first. Sensor 12 repeats the name of sensor 10 and sensor 13
            // has the type "Thermometer", so the tests expect both rows to be skipped with a
            // warning. PLLines holds names separated by ';', and it is empty for water level
            // sensor 0.
            AddSheet(workbook, "Sensors", new object[] { "SensorID", "SensorName", "XRD", "YRD", "RelativeLocation", "Depth", "SensorType", "PLLines" },
                     new object[] { 10, "AS452", 100.5, 200.25, 121.1, -0.63, "PlLine", "PL1" },
                     new object[] { 11, "AS453", 101.0, 200.0, 50.0, -2.5, "PlLine", "PL1;PL3" },
                     new object[] { 0, "WL1", 90.0, 190.0, 0.0, 0.0, "WaterLevel", "" },
                     new object[] { 12, "AS452", 0.0, 0.0, 0.0, 0.0, "PlLine", "PL1" },
                     new object[] { 13, "X1", 0.0, 0.0, 0.0, 0.0, "Thermometer", "PL1" });
            // SensorIDs is a ';' list. Group 2 names 99, which has no sensor row, so only sensor
            // 11 is kept for that group.
            AddSheet(workbook, "SensorGroups", new object[] { "GroupID", "SensorIDs" },
                     new object[] { 1, "0;10;11" }, new object[] { 2, "11;99" });
            // "loc1" has to match LOC1 regardless of case. LOC2 sets the river level source to
            // Ignore, which the test expects to make the location invalid. LOC4 names neither a
            // dike location nor an existing group. Empty cells are expected to read as the
            // Location source.
            AddSheet(workbook, "SensorLocations", new object[] { "LocationID", "GroupID", "PL1WaterLevelAtRiver", "PL1WaterLevelAtPolder", "PL1PLLineOffsetBelowDikeTopAtRiver", "PL3", "PL4" },
                     new object[] { "loc1", 1, "Sensor", "Location", "Ignore", "Sensor", "" },
                     new object[] { "LOC2", 2, "Ignore", "", "", "", "" },
                     new object[] { "LOC3", 2, "Sensor", "", "", "", "" },
                     new object[] { "LOC4", 7, "Sensor", "", "", "", "" });
            // File.Create replaces any file left at this path.
            using (var stream = File.Create(fileName))
            {
                workbook.Write(stream);
            }
            // LogManager.Messages is shared static state. The tests count warnings and call Single
            // on the errors, so messages from an earlier test would break those counts.
            LogManager.Clear();
        }

        [TearDown]
        public void TearDown()
        {
            // The file is deleted whether it holds the workbook or the plain text from the third
            // test.
            File.Delete(fileName);
        }

        private static void AddSheet(IWorkbook workbook, string name, params object[][] rows)
        {
            var sheet = workbook.CreateSheet(name);
            for (int r = 0; r < rows.Length; r++)
            {
                var row = sheet.CreateRow(r);
                for (int c = 0; c < rows[r].Length; c++)
                {
                    var cell = row.CreateCell(c);
                    if (rows[r][c] is string text)
                    {
                        cell.SetCellValue(text);
                    }
                    else
                    {
                        cell.SetCellValue(System.Convert.ToDouble(rows[r][c]));
                    }
                }
            }
        }

        [Test]
        public void SensorWorkbook_GivesTheLocationsTheirSensorsAndSources()
        {
            using (var damProject = new DamProject())
            {
                var dike = new Dike();
                // LOC4 is left out on purpose, so its row in the SensorLocations sheet has no
                // location to go to.
                foreach (var name in new[] { "LOC1", "LOC2", "LOC3" })
                {
                    // These location values are expected to reappear in the sensor data, as
                    // PolderLevel -1.33 and HeadPl3 0.8.
                    dike.Locations.Add(new Location(name) { PolderLevel = -1.33, HeadPl3 = 0.8 });
                }
                damProject.DamProjectData.Dike = dike;

                // The read fills each matched location's SensorData. FillOverallSensorData runs
                // after it, because it builds the project-wide data from those locations.
                SensorImportFromExcelSheet.ReadSensorDataFromExcel(fileName, dike);
                damProject.DamProjectData.FillOverallSensorData();

                // loc1 is LOC1 (no case); group 1 holds sensors 0, 10 and 11.
                var sensorData = dike.Locations[0].SensorData;
                // The order of the IDs follows the group's list "0;10;11".
                Assert.AreEqual(new[] { 0, 10, 11 }, sensorData.Sensors.Select(s => s.ID).ToArray());
                var sensor = sensorData.Sensors.Single(s => s.ID == 10);
                Assert.AreEqual("AS452", sensor.Name);
                Assert.AreEqual(121.1, sensor.RelativeLocation, 1e-9);
                Assert.AreEqual(-0.63, sensor.Depth, 1e-9);
                Assert.AreEqual(100.5, sensor.XRd, 1e-9);
                Assert.AreEqual(SensorType.PlLine, sensor.Type);
                // "PL1;PL3" becomes two mappings, in the order they are listed.
                Assert.AreEqual(new[] { PLLineType.PL1, PLLineType.PL3 }, sensorData.Sensors.Single(s => s.ID == 11).PLLineMappings);
                Assert.AreEqual(DataSourceTypeSensors.Sensor, sensorData.PL1WaterLevelAtRiver);
                Assert.AreEqual(DataSourceTypeSensors.Location, sensorData.PL1WaterLevelAtPolder);
                Assert.AreEqual(DataSourceTypeSensors.Ignore, sensorData.PL1PLLineOffsetBelowDikeTopAtRiver);
                Assert.AreEqual(DataSourceTypeSensors.Sensor, sensorData.PL3);
                // Empty: from the location, whose values the sensor location shows.
                Assert.AreEqual(DataSourceTypeSensors.Location, sensorData.PL4);
                Assert.AreEqual(-1.33, sensorData.PolderLevel, 1e-9);
                Assert.AreEqual(0.8, sensorData.HeadPl3.Value, 1e-9);
                // Along the profile for PL1: 11 at 50, then 10 at 121.1 (0 is not for PL1).
                Assert.AreEqual(new[] { 11, 10 }, sensorData.GetSensorsSortedByRelativeLocationAlongProfile(PLLineType.PL1).Select(p => p.Value.ID).ToArray());

                // LOC2: the river level ignored is not valid; LOC3: group 2 (sensor 11, 99 unknown).
                Assert.IsNull(dike.Locations[1].SensorData);
                // LOC3 uses group 2, and the unknown sensor 99 is dropped from it.
                Assert.AreEqual(new[] { 11 }, dike.Locations[2].SensorData.Sensors.Select(s => s.ID).ToArray());
                // AreSame checks that LOC3 gets the very same sensor object as loc1, not an equal
                // copy.
                Assert.AreSame(sensorData.Sensors.Single(s => s.ID == 11), dike.Locations[2].SensorData.Sensors.Single());

                // Skipped and reported: sensor 12 (name of 10 again), 13 (unknown type), 99 in
                // group 2, LOC2 (not valid) and LOC4 (no such location, nor group 7).
                var warnings = LogManager.Messages.Where(m => m.MessageType == LogMessageType.Warning).Select(m => m.Message).ToList();
                // The five warnings are for sensor 12, sensor 13, sensor 99, LOC2 and LOC4. The
                // joined text is shown if the assertion fails.
                Assert.AreEqual(5, warnings.Count, string.Join("\n", warnings));
                // Warnings quote the offending name in single quotes.
                Assert.IsTrue(warnings.Any(w => w.Contains("'99'")) && warnings.Any(w => w.Contains("'LOC4'")) && warnings.Any(w => w.Contains("'X1'")));

                // The project's sensor data: the two sensor locations, groups 1 and 2, sensors 0, 10, 11.
                var overall = damProject.DamProjectData.SensorData;
                // Only loc1 and LOC3 count: LOC2 is invalid and LOC4 has no location.
                Assert.AreEqual(2, overall.SensorLocations.Count);
                Assert.AreEqual(new[] { 1, 2 }, overall.SensorGroups.Select(g => g.ID).ToArray());
                Assert.AreEqual(new[] { 0, 10, 11 }, overall.Sensors.Select(s => s.ID).ToArray());
                // SensorGroups[1] is group 2. The expected count of 3 matches the three sensors of
                // the project.
                Assert.AreEqual(3, overall.SensorGroups[1].PickSensors.Count);

                // Saved with the project (as the new project command does) and opened again.
                var projectFile = Path.ChangeExtension(fileName, ".damx");
                // The project file sits next to the workbook, with the .damx extension.
                damProject.SaveXMLProject(projectFile, damProject);
                using (var reopened = new DamProject())
                {
                    reopened.OpenXMLProject(projectFile);
                    // As the plug-in does for the project shown.
                    var getGroups = SensorLocation.GetGroups;
                    SensorLocation.GetGroups = reopened.DamProjectData.SensorData.GetGroups;
                    var location = reopened.DamProjectData.Dike.Locations[0];
                    Assert.AreEqual(new[] { 0, 10, 11 }, location.SensorData.Sensors.Select(s => s.ID).ToArray());
                    Assert.AreEqual(DataSourceTypeSensors.Sensor, location.SensorData.PL3);
                    // After reopening, the sensor data refers back to its owning location object.
                    Assert.AreSame(location, location.SensorData.Location);
                    Assert.AreEqual(new[] { 0, 10, 11 }, reopened.DamProjectData.SensorData.Sensors.Select(s => s.ID).ToArray());
                    SensorLocation.GetGroups = getGroups;
                }
                // The project file lies outside TearDown's reach, so it is removed here.
                File.Delete(projectFile);
            }
        }

        /// <summary>
        /// File > New reads the workbook with the project's messages, which are saved beside the
        /// project as its log: the skipped sensors and the unknown sensor of a group are in it, as
        /// in the output.
        /// </summary>
        [Test]
        public void SensorWorkbookWarnings_AreInTheProjectsLog()
        {
            using (var damProject = new DamProject())
            {
                var dike = new Dike();
                dike.Locations.Add(new Location("LOC1"));
                damProject.DamProjectData.Dike = dike;
                // This message list is passed to the reader and then saved as the project's log.
                var messages = damProject.DamProjectData.CalculationMessages;

                SensorImportFromExcelSheet.ReadSensorDataFromExcel(fileName, dike, messages);
                var projectFile = Path.ChangeExtension(fileName, ".damx");
                // The log is written beside the project path. For "DamSensorImportTest.damx",
                // ChangeExtension gives "DamSensorImportTest.log.txt".
                damProject.SaveCalculationLogToTextFile(messages, projectFile);

                var logFile = Path.ChangeExtension(projectFile, ".log.txt");
                var log = File.ReadAllText(logFile);
                File.Delete(logFile);
                // 'AS452' here is sensor 12, whose name repeats sensor 10.
                StringAssert.Contains("sensor 'AS452' is skipped", log);
                StringAssert.Contains("sensor 'X1' is skipped", log);
                StringAssert.Contains("group 2 names unknown sensor '99'", log);
                // The same messages also reach LogManager, in the same order.
                CollectionAssert.AreEqual(messages, LogManager.Messages);
            }
        }

        [Test]
        public void SensorWorkbookThatIsNoWorkbook_IsReportedInTheLog()
        {
            // This replaces the workbook written by SetUp, so the reader gets a file it cannot
            // parse.
            File.WriteAllText(fileName, "no workbook");
            var dike = new Dike();
            dike.Locations.Add(new Location("LOC1"));

            SensorImportFromExcelSheet.ReadSensorDataFromExcel(fileName, dike);

            // The failure is expected to come back as exactly one error message rather than an
            // exception.
            Assert.AreEqual(LogMessageType.Error, LogManager.Messages.Single().MessageType);
            // No sensor data is assigned when the read fails.
            Assert.IsNull(dike.Locations[0].SensorData);
        }
    }
}
