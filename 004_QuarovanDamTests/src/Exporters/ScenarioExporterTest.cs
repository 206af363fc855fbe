/*
 * Drives ScenarioExporter with a Rhino Mocks dynamic mock of ILocationJob that supplies one
 * location and one scenario result with safety factor 1.7. It then checks that Export leaves
 * ScenarioExportTestFile.shp in the working directory. The single test carries Ignore, so the
 * runner skips it. VerifyAll runs after each test.
 */
using System.IO;
using System.Collections.Generic;

using Quarovan.Dam.Data;
using Quarovan.Dam.Data.Exporters;
using Rhino.Mocks;
using NUnit.Framework;

namespace Quarovan.Dam.Tests.Exporters
{
    /// <summary>
    /// Tests for the shape file exporter
    /// </summary>
    [TestFixture]
    public class ScenarioExporterTest
    {
        [TestFixtureSetUp]
        public void FixtureSetup()
        {
            // One repository and one mock job are shared by the whole fixture. TestTearDown calls
            // VerifyAll after each test, so every Expect.Call recorded in a test must be hit.
            mocks = new MockRepository();
            job = mocks.DynamicMock<ILocationJob>();

            // remove existing files
            string[] existingFileNames = Directory.GetFiles(Directory.GetCurrentDirectory(), FileNameWithoutExtension + "*.*");
            foreach (string fileName in existingFileNames)
            {
                File.Delete(fileName);
            }
        }

        [TestFixtureTearDown]
        public void FixtureTearDown()
        {
        }

        [SetUp]
        public void TestSetup()
        {

        }

        [TearDown]
        public void TestTearDown()
        {
            mocks.VerifyAll();
        }

        private const string FileNameWithoutExtension = "ScenarioExportTestFile";
        private const string FileName = FileNameWithoutExtension + ".shp";
        private MockRepository mocks;
        private IScenarioExporter exporter;
        private ILocationJob job;

        [Test, Ignore("Need to fix shape file writing")]
        public void Export2ShapeFile_NormalScenario_ValidShapeFileExists()
        {
            // setup
            List<ILocationJob> jobs = new List<ILocationJob>() { job };
            Location location = new Location() { XRd = 1.9, YRd = 2.5 };

            // The location is disposed when the block ends, after export and assertion.
            using (location)
            {
                // Expect.Call records expectations while the repository is in record mode.
                // ReplayAll then switches it so that the exporter's calls receive these values.
                Expect.Call(job.Location).Return(location);
                Expect.Call(job.HasRWScenarioResults).Return(true);
                Expect.Call(job.RWScenarioResults).Return(new[] { new RWScenarioResult() { SafetyFactor = 1.7 } });

                mocks.ReplayAll();

                FileInfo fileInfo = new FileInfo(FileName);

                exporter = new ScenarioExporter(jobs, fileInfo);

                // Act!
                exporter.Export();

                // assert
                Assert.IsTrue(File.Exists(FileName));
            }
        }
    }
}
