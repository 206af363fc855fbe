/*
 * Tests that CsvExporter writes rows of three export types (surface line points, characteristic
 * points by type, and design results) as semicolon-separated text. Each test builds a project from
 * DamDataTestFactory inside a using block, wraps part of it in one export row, writes that row to
 * a fixed temp file and reads the file back with File.ReadAllLines to compare the header and the
 * cells. SetUp chooses the path and TearDown removes the file after each test.
 */
using System.Collections.Generic;
using System.IO;
using NUnit.Framework;
using Quarovan.Dam.Data;

namespace Quarovan.Dam.Tests.DamData
{
    [TestFixture]
    public class CsvExportTests
    {
        private string fileName;

        [SetUp]
        public void SetUp()
        {
            // Every test writes to this same fixed file name in the temp folder.
            fileName = Path.Combine(Path.GetTempPath(), "CsvExportTests.csv");
        }

        [TearDown]
        public void TearDown()
        {
            // File.Delete does not throw when the file is missing, so a test that failed before
            // writing still tears down cleanly.
            File.Delete(fileName);
        }

        /// <summary>
        /// The expression body builds a new identifiers object on each access. Its five values fill
        /// the first five columns of both surface-line row types.
        /// </summary>
        private static CsvExportSurfaceLineIdentifiers Identifiers => new CsvExportSurfaceLineIdentifiers
        {
            LocationId = "L1", SoilProfileId = "P1", Scenario = "S1", CalculationMechanism = "Piping", CalculationModel = "Bligh"
        };

        /// <summary>
        /// The local surface line (X along the line, Y 0) has 6 points: 18 coordinate columns
        /// after the 5 identifier columns, in point order.
        /// </summary>
        [Test]
        public void SurfaceLineIsWrittenPointByPoint()
        {
            using (var data = DamDataTestFactory.CreateProject())
            {
                // This is the local XZ line, not the global SurfaceLine2 used in the next test, so
                // its X values run along the line (0 to 60) and every Y is 0.
                var line = data.Locations[0].LocalXZSurfaceLine2;
                var exporter = new CsvExporter<CsvExportSurfaceLine>(fileName, new List<CsvExportSurfaceLine> { new CsvExportSurfaceLine(Identifiers, line) })
                {
                    // With the header switched on, the file should hold one header line and then
                    // one line for each exported row.
                    WriteHeaderInFirstLine = true
                };
                exporter.WriteFile();

                var lines = File.ReadAllLines(fileName);
                Assert.AreEqual(2, lines.Length);
                Assert.AreEqual("LocationId;SoilProfileId;ScenarioId;CalculationMechanism;CalculationModel;X1;Y1;Z1;X2;Y2;Z2;X3;Y3;Z3;X4;Y4;Z4;X5;Y5;Z5;X6;Y6;Z6", lines[0]);
                Assert.AreEqual("L1;P1;S1;Piping;Bligh;0.0;0.0;0.0;10.0;0.0;0.0;20.0;0.0;5.0;25.0;0.0;5.0;35.0;0.0;0.0;60.0;0.0;0.0", lines[1]);
            }
        }

        /// <summary>
        /// Each characteristic point type has X, Y and Z columns; the crest at the river side of
        /// the global line lies 20 m along (0.6, 0.8) from (1000, 2000): (1012, 2016, 5). Types the
        /// line lacks get -1 three times.
        /// </summary>
        [Test]
        public void CharacteristicPointsAreWrittenByTypeWithMinusOneForMissingOnes()
        {
            using (var data = DamDataTestFactory.CreateProject())
            {
                var row = new CsvExportCharacteristicPoints(Identifiers, data.Locations[0].SurfaceLine2);
                new CsvExporter<CsvExportCharacteristicPoints>(fileName, new List<CsvExportCharacteristicPoints> { row }) { WriteHeaderInFirstLine = true }.WriteFile();

                var lines = File.ReadAllLines(fileName);
                var header = lines[0].Split(';');
                var values = lines[1].Split(';');
                // The header and the row must have the same number of cells, so that an index
                // found in the header also points at the matching value.
                Assert.AreEqual(header.Length, values.Length);
                // A type's X, Y and Z columns sit next to each other, so index + 1 and index + 2
                // give its Y and Z.
                var index = System.Array.IndexOf(header, "X_DikeTopAtRiver");
                Assert.AreEqual(new[] { "1012.0", "2016.0", "5.0" }, new[] { values[index], values[index + 1], values[index + 2] });
                Assert.AreEqual("Y_DikeTopAtRiver", header[index + 1]);
                index = System.Array.IndexOf(header, "X_ShoulderBaseInside");
                Assert.AreEqual(new[] { "-1.0", "-1.0", "-1.0" }, new[] { values[index], values[index + 1], values[index + 2] });
            }
        }

        /// <summary>
        /// Without header only the rows are written; a numeric column uses "." whatever the
        /// culture, and a missing value is an empty cell.
        /// </summary>
        [Test]
        public void DesignResultsAreWrittenInColumnOrder()
        {
            using (var data = DamDataTestFactory.CreateProject())
            {
                var scenario = data.Locations[0].Scenarios[0];
                var result = new CsvExportData("ok", data.Dike, data.DamProjectCalculationSpecification.CurrentSpecification, scenario,
                                               data.Dike.SoilProfiles[0], null, AnalysisType.NoAdaption, 0, ProbabilisticType.Deterministic)
                {
                    StabilitySafetyFactor = 1.25
                };
                // WriteHeaderInFirstLine is left unset here, and the expected file holds only the
                // data row.
                new CsvExporter<CsvExportData>(fileName, new List<CsvExportData> { result }).WriteFile();

                // The 1.25 in this row is the StabilitySafetyFactor set above, written with "." as
                // the decimal separator.
                Assert.AreEqual(new[] { "Location 1;1;Dike 1;Profile 1;StabilityInside;UpliftVan;NoRun;1.25;1.1;ok;;;;" }, File.ReadAllLines(fileName));
            }
        }
    }
}
