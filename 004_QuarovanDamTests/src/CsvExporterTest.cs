/*
 * Tests for the generic CSV exporter, which takes a file name and a list of rows and writes them
 * when WriteFile is called. The constructor tests expect a CsvExporterException for a null, empty
 * or blank file name. The other tests write to the shared relative path test.csv and read it back
 * right after their own WriteFile call. Two stub row types carry CsvExportColumn attributes that
 * give each property a header text and a column index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.Soils;
using NUnit.Framework;
using Quarovan.Geometry;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class CsvExporterTest
    {
        /// <summary>
        /// Indexes 1, 2 and 3 are distinct, and the header test expects ID and Naam next to each
        /// other, separated by a semicolon.
        /// </summary>
        private class DataStub
        {
            [CsvExportColumn("ID", 1)]
            public int ID { get; set; }

            [CsvExportColumn("Naam", 2)]
            public string Name { get; set; }

            [CsvExportColumn("Gemiddelde", 3)]
            public double Average { get; set; }
        }

        /// <summary>
        /// Both properties claim column index 1, the duplicate that
        /// ThrowsIndexAlreadyExistsWhenDeclaredMultipleTimes expects the exporter to reject.
        /// </summary>
        private class DataStubWithWrongMetaData
        {
            [CsvExportColumn("ID", 1)]
            public int ID { get; set; }

            [CsvExportColumn("Naam", 1)]
            public string Name { get; set; }
        }

        /// <summary>
        /// The path is relative, so the file lands in the working directory of the test run. Every
        /// test that writes reuses and overwrites this same file.
        /// </summary>
        private const string FileName = "test.csv";

        /// <summary>
        /// ExpectedException makes the test pass only when a CsvExporterException escapes. Both
        /// constructor arguments are null here.
        /// </summary>
        [Test, ExpectedException(typeof(CsvExporterException))]
        public void ThrowWhenFileNameIsNull()
        {
            new CsvExporter<CsvExportData>(null, null);
        }

        [Test, ExpectedException(typeof(CsvExporterException))]
        public void ThrowWhenFileNameIsNullOrEmpty()
        {
            new CsvExporter<CsvExportData>("", null);
        }

        [Test, ExpectedException(typeof(CsvExporterException))]
        public void ThrowWhenFileNameOnlyContainsWhitespaces()
        {
            new CsvExporter<CsvExportData>(" ", null);
        }

        [Test]
        public void OverwriteExistingFileShouldWorkWithoutException()
        {
            // Seeds the file with a marker line. Close releases the handle so the exporter can
            // open the same path.
            var data = File.CreateText(FileName);
            data.WriteLine("something");
            data.Close();

            // Builds a minimal object graph: an empty surface line, and a dike whose single
            // location links to it and to a new segment. Both are disposed when the block ends.
            using (SurfaceLine2 surfaceLine = new SurfaceLine2
            {
                Geometry = new LocalizedGeometryPointString(),
                CharacteristicPoints = { GeometryMustContainPoint = true }
            })
            using (Dike dike = new Dike())
            {
                dike.Locations.Add(new Location
                {
                    SurfaceLine2 = surfaceLine,
                    Segment = new Segment()
                });

                Scenario scenario = new Scenario
                {
                    Location = dike.Locations[0]
                };

                // The one row is built from the dike and scenario above, with empty or default
                // values for the other arguments.
                CsvExportData exportData = new CsvExportData(
                    "Test",
                    dike,
                    null,
                    scenario,
                    new SoilProfile1D(), "", AnalysisType.Deterministic, 0, ProbabilisticType.None);

                var serializer = new CsvExporter<CsvExportData>(
                    FileName,
                    new List<CsvExportData> { exportData });
                // If the exporter appended to the existing file instead of replacing it, the
                // marker line would survive and the assertion below would fail.
                serializer.WriteFile();

                using (var reader = File.OpenText(FileName))
                {
                    var content = reader.ReadToEnd();
                    Assert.IsFalse(content.Contains("something"));
                }
            }
        }

        /// <summary>
        /// WriteFile is also inside the expected-exception scope, so the test passes whether the
        /// duplicate index is rejected at construction or while writing.
        /// </summary>
        [Test, ExpectedException(typeof(CsvExporterException))]
        public void ThrowsIndexAlreadyExistsWhenDeclaredMultipleTimes()
        {
            var serializer = new CsvExporter<DataStubWithWrongMetaData>(
                FileName,
                new List<DataStubWithWrongMetaData> { new DataStubWithWrongMetaData() });
            serializer.WriteFile();
        }

        [Test]
        public void ColumnHeaderIsWrittenCorrectly()
        {
            List<DataStub> data = new List<DataStub>
            {
                new DataStub { ID = 1, Name = "Anna", Average = 95.4 },
                new DataStub { ID = 2, Name = "Bram", Average = 97.3 },
                new DataStub { ID = 3, Name = "Carla", Average = 92.2 }
            };

            // The flag is set in the object initializer, so it is already in place when WriteFile
            // runs.
            var serializer = new CsvExporter<DataStub>(FileName, data) { WriteHeaderInFirstLine = true };
            serializer.WriteFile();

            using (var reader = File.OpenText(FileName))
            {
                var content = reader.ReadToEnd();
                // Checks only that the first two headers appear joined by a semicolon, in index
                // order 1 then 2. The data rows are not checked.
                Assert.IsTrue(content.Contains("ID;Naam"));
            }
        }
    }
}
