/*
 * Round-trips the characteristic points of the tutorial surface line through a CSV file and back.
 * One export row, built from fixed identifiers and the surface line, is written with a header to a
 * file in a TmpImportFiles folder under the current directory. The file is then read back with the
 * characteristic-point importer. Each imported point whose type the surface line also has is
 * compared by location with the original. FixtureSetup runs once before the test, so the folder
 * exists and the file path is set before anything is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.CsvImporters;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.TestUtils;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// This fixture test the Csv export for characteristic points
    /// </summary>
    [TestFixture]
    public class CsvExportCharacteristicPointsTest
    {
        private string importFolder;
        private string fileNameCharacteristicPoints;

        [TestFixtureSetUp]
        public void FixtureSetup()
        {
            // The path is joined with backslashes, so it takes the Windows form; the surface-line
            // fixture uses the same folder with a different file name.
            importFolder = Directory.GetCurrentDirectory() + "\\TmpImportFiles";
            fileNameCharacteristicPoints = importFolder + @"\ExportCharacteristicPoints.csv";
            if (!Directory.Exists(importFolder))
            {
                Directory.CreateDirectory(importFolder);
            }
        }

        [Test]
        public void CanWriteTutorial1CharacteristicPoints()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                var identifiers = new CsvExportSurfaceLineIdentifiers()
                    {
                        LocationId = "Location",
                        SoilProfileId = "SoilProfile",
                        Scenario = "Scenario",
                        CalculationMechanism = "Mechanism",
                        CalculationModel = "Model"
                    };

                // Pairs the identifiers with the surface line to form the single row that will be
                // exported.
                var csvExportData = new CsvExportCharacteristicPoints(identifiers, surfaceLine);

                // Write the characteristic points
                var exporter = new CsvExporter<CsvExportCharacteristicPoints>(fileNameCharacteristicPoints, new List<CsvExportCharacteristicPoints>{csvExportData});
                // The header flag must be set before WriteFile, because the importer below reads
                // this same file.
                exporter.WriteHeaderInFirstLine = true;
                exporter.WriteFile();

                // Import the characteristic points
                var importer = new CsvImporterCharacteristicPoints(fileNameCharacteristicPoints);
                var records = importer.ImportedItems;
                // Only one row was exported, so the first record is the only one to check.
                var record = records[0];

                foreach (CsvImporterCharacteristicPoints.CharPoint ipoint in record.Points)
                {
                    // Retrieve the point from the surface line.
                    var point = surfaceLine.CharacteristicPoints.GetGeometryPoint(ipoint.Type)

                                ;
                    // A null result means the surface line has no point of that type; such points
                    // are skipped rather than failed, so only types present on both sides are
                    // compared.
                    if (point != null)
                    {
                        // Compare the imported characteristic point to the characteristic point from the surface line.
                        Assert.IsTrue(point.LocationEquals(new Quarovan.Geometry.GeometryPoint(ipoint.X, ipoint.Y, ipoint.Z)),
                                      string.Format("Characteristic point '{0}' not equal", ipoint.Type));
                    }
                }
            }
        }
    }
}
