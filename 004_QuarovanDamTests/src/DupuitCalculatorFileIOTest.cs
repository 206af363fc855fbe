/*
 * Builds one example Dupuit calculation set once per fixture and writes its input and output files
 * under the base name testfile in the working directory. The tests then check that each expected
 * file extension exists and that reading the output back reproduces the PL-line and safety-factor
 * series. CreateFiles first deletes any testfile.* left over, fills every input property of a
 * shared DupuitCalculatorFileIO from the test factory, and calls WriteInputFiles before
 * WriteOutputFiles. The existence tests only look at disk. The read tests build a fresh reader and
 * compare it entry by entry against the shared writer, so they rely on the fixture setup having
 * run first.
 */
using System;
using System.IO;
using Quarovan.Dam.Data;
using Quarovan.Dam.TestHelper;
using Quarovan.Geotechnics.SurfaceLines;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class DupuitCalculatorFileIOTest
    {
        /// <summary>
        /// Shared writer filled in CreateFiles. The read tests use it as the expected side of every
        /// comparison, so its series must stay unchanged after setup.
        /// </summary>
        private DupuitCalculatorFileIO dupuitCalculatorFileIo;
        private SurfaceLine2 exampleSurfaceLine;
        /// <summary>
        /// Base name without extension. Path.ChangeExtension turns it into names such as
        /// testfile.A, resolved against the current directory.
        /// </summary>
        private string filenameBase = "testfile";
        /// <summary>
        /// Absolute tolerance when comparing safety factors read back from file with those written.
        /// </summary>
        private double cTolerance = 0.0001;
        
        [TestFixtureSetUp]
        public void CreateFiles()
        {
            // Deleting earlier output first means an existence check can only pass on files
            // written by this run.
            var oldFiles = Directory.GetFiles(Directory.GetCurrentDirectory(), filenameBase + ".*");
            foreach (var file in oldFiles)
            {
                File.Delete(file);
            }

            // Kept in a field so TearDown can dispose the same surface line that was handed to the
            // writer.
            exampleSurfaceLine = FactoryForDupuitCalculatorTest.CreateExampleSurfaceLine();
            dupuitCalculatorFileIo = new DupuitCalculatorFileIO();
            dupuitCalculatorFileIo.Geometry2DData = FactoryForDupuitCalculatorTest.CreateExampleGeometry2D();
            dupuitCalculatorFileIo.WaterLevelTimeserie = FactoryForDupuitCalculatorTest.CreateWaterLevelTimeSerie();
            dupuitCalculatorFileIo.SafetyFactorTimeserie = FactoryForDupuitCalculatorTest.CreateSafetyFactorTimeSerie();
            dupuitCalculatorFileIo.PolderLevelTimeserie = FactoryForDupuitCalculatorTest.CreatePolderLevelTimeSerie();
            dupuitCalculatorFileIo.SoilList = FactoryForDupuitCalculatorTest.CreateSoilList();
            dupuitCalculatorFileIo.SurfaceLine = exampleSurfaceLine;
            dupuitCalculatorFileIo.DupuitCalculationOptions = new DupuitCalculationOptions();
            dupuitCalculatorFileIo.DupuitPlLinesTimeSerie = FactoryForDupuitCalculatorTest.CreateDupuitPLLinesTimeSerie();
            // Inputs are written before outputs, and both use the same base name, so all files
            // land side by side.
            dupuitCalculatorFileIo.WriteInputFiles(filenameBase);
            dupuitCalculatorFileIo.WriteOutputFiles(filenameBase);
        }

        [TestFixtureTearDown]
        public void TearDown()
        {
            exampleSurfaceLine.Dispose();
        }
        
        [Test]
        public void CanWriteGeometryFile()
        {

            Assert.IsTrue(File.Exists(Path.ChangeExtension(filenameBase, ".A")), "Expected output file(s) not present");
        }

        [Test]
        public void CanWriteWaterLevels()
        {
            // Reruns the whole setup, which deletes and regenerates every testfile.* file, before
            // checking the .B file.
            CreateFiles();
            Assert.IsTrue(File.Exists(Path.ChangeExtension(filenameBase, ".B")), "Expected output file(s) not present");
        }

        [Test]
        public void CanWritePrecipitation()
        {
            CreateFiles();
            Assert.IsTrue(File.Exists(Path.ChangeExtension(filenameBase, ".E")), "Expected output file(s) not present");
        }

        [Test]
        public void CanWriteMaterials()
        {
            Assert.IsTrue(File.Exists(Path.ChangeExtension(filenameBase, ".G")), "Expected output file(s) not present");
        }

        [Test]
        public void CanWriteCalculationOptions()
        {
            Assert.IsTrue(File.Exists(Path.ChangeExtension(filenameBase, ".P")), "Expected output file(s) not present");
        }

        [Test]
        public void CanWriteSections()
        {
            Assert.IsTrue(File.Exists(Path.ChangeExtension(filenameBase, ".K")), "Expected output file(s) not present");
        }

        [Test]
        public void CanWriteMonitor()
        {
            Assert.IsTrue(File.Exists(Path.ChangeExtension(filenameBase, ".H")), "Expected output file(s) not present");
        }

        [Test]
        public void CanWritePolderWaterlevel()
        {
            Assert.IsTrue(File.Exists(Path.ChangeExtension(filenameBase, ".U")), "Expected output file(s) not present");
        }

        [Test]
        public void CanWriteSafetyFactors()
        {
            Assert.IsTrue(File.Exists(Path.ChangeExtension(filenameBase, ".J")), "Expected output file(s) not present");
        }

        [Test]
        public void CanWritePLLines()
        {
            // One PL-line file is expected per time entry, numbered from zero.
            for (int i = 0; i < dupuitCalculatorFileIo.DupuitPlLinesTimeSerie.Entries.Count; i++)
            {
                // D3 pads the index to three digits, so entry 7 gives extension .C007 and the file
                // testfile.C007.
                string filenameExtension = string.Format("{0}{1}", ".C",
                                                                   i.ToString("D3"));
                Assert.IsTrue(File.Exists(Path.ChangeExtension(filenameBase, filenameExtension)), "Expected output file(s) not present");
            }
        }


        [Test]
        public void CanReadPLLines()
        {
            // This local shadows the field: this.dupuitCalculatorFileIo holds what was written,
            // and the local holds what ReadOutputFiles parsed back.
            var dupuitCalculatorFileIo = new DupuitCalculatorFileIO();
            dupuitCalculatorFileIo.ReadOutputFiles(filenameBase);
            Assert.IsNotNull(dupuitCalculatorFileIo.DupuitPlLinesTimeSerie);
            Assert.AreEqual(this.dupuitCalculatorFileIo.DupuitPlLinesTimeSerie.Entries.Count, dupuitCalculatorFileIo.DupuitPlLinesTimeSerie.Entries.Count);

            for (int idxTimeEntry = 0; idxTimeEntry < this.dupuitCalculatorFileIo.DupuitPlLinesTimeSerie.Entries.Count; idxTimeEntry++)
            {
                DupuitTimeSerieEntry entry1 = this.dupuitCalculatorFileIo.DupuitPlLinesTimeSerie.Entries[idxTimeEntry];
                DupuitTimeSerieEntry entry2 = dupuitCalculatorFileIo.DupuitPlLinesTimeSerie.Entries[idxTimeEntry];

                // Line counts must match per entry. Points are then compared only by location
                // through LocationEquals, walking the point count of the written line.
                Assert.AreEqual(entry1.DupuitPlLines.PLLines.Count, entry2.DupuitPlLines.PLLines.Count);

                for (int idxPLLine = 0; idxPLLine < entry1.DupuitPlLines.PLLines.Count; idxPLLine++)
                {
                    for (int idxPoint = 0; idxPoint < entry1.DupuitPlLines.PLLines[idxPLLine].Points.Count; idxPoint++)
                    {
                        Assert.IsTrue(entry1.DupuitPlLines.PLLines[idxPLLine].Points[idxPoint].LocationEquals(entry2.DupuitPlLines.PLLines[idxPLLine].Points[idxPoint]));
                    }
                }
            }
        }

        [Test]
        public void CanReadSafetyFactors()
        {
            var dupuitCalculatorFileIo = new DupuitCalculatorFileIO();
            dupuitCalculatorFileIo.ReadOutputFiles(filenameBase);
            Assert.IsNotNull(dupuitCalculatorFileIo.SafetyFactorTimeserie);
            Assert.AreEqual(this.dupuitCalculatorFileIo.SafetyFactorTimeserie.Entries.Count, dupuitCalculatorFileIo.SafetyFactorTimeserie.Entries.Count);
            for (int i = 0; i < this.dupuitCalculatorFileIo.SafetyFactorTimeserie.Entries.Count; i++)
            {
                // Compared value by value in entry order within cTolerance, so 1.23456 against
                // 1.23450 still passes.
                Assert.AreEqual(this.dupuitCalculatorFileIo.SafetyFactorTimeserie.Entries[i].Value, dupuitCalculatorFileIo.SafetyFactorTimeserie.Entries[i].Value, cTolerance);
            }
        }
    }
}
