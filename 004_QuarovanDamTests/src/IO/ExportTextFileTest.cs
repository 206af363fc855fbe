/*
 * TextFileExporter writes its Data string to a file named from the given base name plus a .txt
 * extension in the working directory. The test checks that the file exists and reads back
 * unchanged. All setup and teardown hooks are empty, so the file stays on disk afterwards.
 */
using System.IO;
using Quarovan.Dam.Data.IO;
using NUnit.Framework;

namespace Quarovan.Dam.Tests.IO
{
    [TestFixture]
    public class ExportTextFileTest
    {
        private IExport exporter;

        [TestFixtureSetUp]
        public void FixtureSetup()
        {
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
        }

        [Test]
        public void ExportText_LegalPreconditions_TextFileIsWrittenAndCanBeReadCorrectly()
        {
            // setup
            exporter = new TextFileExporter("testfile") {Data = "test data"};

            // call
            exporter.Export();

            // assert

            Assert.IsTrue(File.Exists("testfile.txt"));
            Assert.AreEqual("test data", File.ReadAllText("testfile.txt"));
        }
    }
}
