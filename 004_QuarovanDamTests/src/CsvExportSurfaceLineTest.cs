/*
 * Round-trips the tutorial surface line through a CSV file and checks that nothing is lost. The
 * original ToString text is captured first. The line is exported under fixed identifiers, with a
 * header, to a file in TmpImportFiles. Each imported record is then rebuilt into a fresh
 * SurfaceLine2 from its coordinate lists, renamed to the record's surface line id, and its
 * ToString text must equal the captured original. FixtureSetup runs once first to create the
 * folder and set the file path.
 */
using System.Collections.Generic;
using System.IO;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.CsvImporters;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.TestUtils;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// This fixture test the Csv export for surface lines
    /// </summary>
    [TestFixture]
    public class CsvExportSurfaceLineTest
    {
        private string importFolder;
        private string fileNameSurfaceLines;

        [TestFixtureSetUp]
        public void FixtureSetup()
        {
            importFolder = Directory.GetCurrentDirectory() + "\\TmpImportFiles";
            fileNameSurfaceLines = importFolder + @"\ExportSurfaceLine.csv";
            if (!Directory.Exists(importFolder))
            {
                Directory.CreateDirectory(importFolder);
            }

        }

        [Test]
        public void CanWriteTutorial1SurfaceLine()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                // Captured before the export so the rebuilt line can be compared against the
                // untouched original.
                string orgString = surfaceLine.ToString();

                var identifiers = new CsvExportSurfaceLineIdentifiers()
                    {
                        LocationId = "Tutorial1",
                        SoilProfileId = "SoilProfile",
                        Scenario = "Scenario",
                        CalculationMechanism = "Mechanism",
                        CalculationModel = "Model"
                    };

                var csvExportData = new CsvExportSurfaceLine(identifiers, surfaceLine);

                // Write the surface line
                var exporter = new CsvExporter<CsvExportSurfaceLine>(fileNameSurfaceLines, new List<CsvExportSurfaceLine>{csvExportData});
                exporter.WriteHeaderInFirstLine = true;
                exporter.WriteFile();

                // Import the surface lines
                var importer = new CsvImporterSurfaceLines(fileNameSurfaceLines);
                var records = importer.ImportedItems;

                // One line was exported, so one record is expected; any extra record would also
                // have to match the original text.
                foreach (CsvImporterSurfaceLines.SurfaceLineRecord record in records)
                {
                    var importedsurfaceLine = new SurfaceLine2();
                    importedsurfaceLine.Name = "SL1";
                    // The rebuilt line starts with an empty geometry, so only the points added
                    // from the record end up in it.
                    importedsurfaceLine.Geometry = new LocalizedGeometryPointString();
                    importedsurfaceLine.CharacteristicPoints.GeometryMustContainPoint = true;

                    var s = importedsurfaceLine;

                    using (importedsurfaceLine)
                    {
                        // The X, Y and Z lists are read in step with the same index k, so they are
                        // expected to have equal length.
                        for (int k = 0; k < record.Xcoors.Count; k++)
                        {
                            // A triple is skipped only when X, Y and Z are all -1. A triple with a
                            // single -1, such as (-1, 2.5, 0), is still added.
                            if (record.Xcoors[k] != -1 || record.Ycoors[k] != -1 || record.Zcoors[k] != -1)
                            {
                                s.EnsurePointOfType(record.Xcoors[k], record.Ycoors[k], record.Zcoors[k]);
                            }
                        }
                        // Required to get the same orgString as the ToString method includes the name of the surface line
                        importedsurfaceLine.Name = record.SurfaceLineId;
    
                        // Compare the imported surface line with the original surface line
                        Assert.AreEqual(orgString, importedsurfaceLine.ToString());
                    }
                }
            }
        }
    }
}
