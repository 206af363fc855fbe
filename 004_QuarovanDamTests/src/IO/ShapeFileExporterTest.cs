/*
 * Round-trips one point feature through ShapeFileExporter. It writes a repository holding a single
 * feature whose SAFETYFACT attribute is 1.7. It then reads the files back through a
 * ShapeFileLocation with the same directory and base name, and compares the attribute value. The
 * setup and teardown hooks do nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.Dam.Data.IO;
using Quarovan.Maps;
using NUnit.Framework;

namespace Quarovan.Dam.Tests.IO
{
    [TestFixture]
    public class ShapeFileExporterTest
    {

        #region setup stuff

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
        #endregion

        [Test]
        [Ignore("ShapeFile writing bug needs to be solved to make this test succeed")]
        public void Export_UsingValidDataAndPreCondionsAreMet_FilesAreWrittenAnCanBeRead()
        {
            // delete files if they exist already
            var filesToDelete = Directory.GetFiles(".", "SafetyFactor.*");
            // Earlier SafetyFactor.* output in the working directory is deleted first, so the
            // read-back cannot pass on files left by a previous run.
            foreach (var fileToDelete in filesToDelete)
            {
                File.Delete(fileToDelete);
            }
            // setup

            var featureRepository = new FeatureRepository();
            // The attribute name has ten characters, the most that a dBase field name in a
            // shapefile can hold.
            featureRepository.Add(Feature.Create("POINT(1 1)", new Dictionary<string, object> { { "SAFETYFACT", 1.7 } }));

            var shapeFileExporter = new ShapeFileExporter("SafetyFactor", @".", featureRepository);

            // call
            shapeFileExporter.Export();
            
            // assert
            var shapeFileLocation = new ShapeFileLocation(@".", "SafetyFactor");
            IFeatureRepository repository = FeatureRepository.CreateFromShapeFile(shapeFileLocation);

            Assert.IsNotNull(repository);
            var firstFeature = repository.Features.ElementAt(0);
            Assert.AreEqual(1.7, firstFeature.Attributes["SAFETYFACT"]);
            
        }

        
    }
}
