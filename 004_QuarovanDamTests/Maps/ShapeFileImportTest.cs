/*
 * Tests reading and writing shapefiles: the Quarovan.Maps repository and importer against files
 * written with NetTopologySuite, and a DotSpatial feature set saved and opened again. SetUp gives
 * each test its own new temporary directory and TearDown deletes it with all that was written
 * there, so tests never see each other's files. The aliases keep the DotSpatial FeatureSet and the
 * Quarovan.Maps IFeature apart from the NetTopologySuite types of the same names.
 */
using System;
using System.IO;
using System.Linq;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using NUnit.Framework;
using Quarovan.Maps;
using DotSpatialFeatureSet = DotSpatial.Data.FeatureSet;
using IFeature = Quarovan.Maps.IFeature;

namespace Quarovan.Dam.Tests.Maps
{
    [TestFixture]
    public class ShapeFileImportTest
    {
        private string directory;

        [SetUp]
        public void SetUp()
        {
            // The "N" format gives 32 hex digits without hyphens, so each test gets a fresh folder
            // name.
            directory = Path.Combine(Path.GetTempPath(), "MapsTest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
        }

        [TearDown]
        public void TearDown()
        {
            // Recursive, since the shapefile writer leaves index and attribute files beside the
            // .shp.
            Directory.Delete(directory, true);
        }

        /// <summary>
        /// Two dike locations written as points with a name and a height.
        /// </summary>
        private string WriteLocations()
        {
            string fileName = Path.Combine(directory, "locations.shp");
            var features = new[]
            {
                new NetTopologySuite.Features.Feature(new Point(155000, 463000), new AttributesTable { { "NAME", "Amersfoort" }, { "HEIGHT", 4.5 } }),
                new NetTopologySuite.Features.Feature(new Point(120700.7, 487525.5), new AttributesTable { { "NAME", "Amsterdam" }, { "HEIGHT", -1.25 } })
            };
            // Writes the .shp with its companion files; the returned path names the .shp, which
            // the readers open.
            Shapefile.WriteAllFeatures(features, fileName);
            return fileName;
        }

        [Test]
        public void CreateFromShapeFile_WrittenPoints_ReadBackWithAttributes()
        {
            IFeatureRepository repository = FeatureRepository.CreateFromShapeFile(WriteLocations());

            Assert.AreEqual(2, repository.Count);
            CollectionAssert.AreEquivalent(new[] { "NAME", "HEIGHT" }, repository.SupportedAttributes.ToArray());
            IFeature amsterdam = repository.Features.Single(f => (string)f.Attributes["NAME"] == "Amsterdam");
            Assert.AreEqual(-1.25, Convert.ToDouble(amsterdam.Attributes["HEIGHT"]), 1e-9);
            Assert.AreEqual(120700.7, amsterdam.Geometry.Coordinate.X, 1e-6);
            Assert.AreEqual(487525.5, amsterdam.Geometry.Coordinate.Y, 1e-6);

            // The spatial index finds the Amersfoort point only within a box around it.
            IFeature found = repository.Query(new Envelope(154990, 155010, 462990, 463010)).Single();
            // Envelope takes x1, x2, y1, y2, so the query is a 20 m square around (155000,
            // 463000), leaving Amsterdam about 34 km west outside it.
            Assert.AreEqual("Amersfoort", found.Attributes["NAME"]);
        }

        [Test]
        public void ImportFromShapeFile_IgnoreAttributeData_FeaturesWithoutAttributes()
        {
            var repository = new FeatureRepository();
            // With the last argument true, the two geometries arrive but no attribute names are
            // registered.
            FeatureImporter.ImportFromShapeFile(new ShapeFileLocation(WriteLocations()), repository, true);

            Assert.AreEqual(2, repository.Count);
            CollectionAssert.IsEmpty(repository.SupportedAttributes);
        }

        [Test]
        public void CreateFromShapeFile_MissingFile_ThrowsImportErrorNamingTheFile()
        {
            string fileName = Path.Combine(directory, "missing.shp");
            var exception = Assert.Throws<FeatureImportException>(() => FeatureRepository.CreateFromShapeFile(fileName));
            // The message, not only the exception type, must name the file that could not be read.
            StringAssert.Contains("missing.shp", exception.Message);
        }

        [Test]
        public void FeatureSet_SaveAsAndOpen_KeepsGeometryAndPlainAttributes()
        {
            // The map's feature sets carry an object "Tag" column, which a shapefile cannot hold: it is left out.
            var featureSet = new DotSpatialFeatureSet();
            var line = new DotSpatial.Topology.LineString(new[] { new DotSpatial.Topology.Coordinate(0, 0), new DotSpatial.Topology.Coordinate(3, 4) });
            featureSet.AddFeature(line);
            featureSet.DataTable.Columns.Add("Tag", typeof(object));
            featureSet.DataTable.Columns.Add("Name", typeof(string));
            featureSet.Features[0].DataRow["Tag"] = new object();
            featureSet.Features[0].DataRow["Name"] = "dike";
            string fileName = Path.Combine(directory, "lines.shp");
            // The second argument allows an existing file to be overwritten.
            featureSet.SaveAs(fileName, true);

            var read = DotSpatialFeatureSet.Open(fileName);
            // Called so the attribute rows are filled before DataRow and GetColumn are checked.
            read.FillAttributes();

            Assert.AreEqual(DotSpatial.Topology.FeatureType.Line, read.FeatureType);
            Assert.AreEqual(1, read.Features.Count);
            Assert.IsNull(read.GetColumn("Tag"));
            Assert.AreEqual("dike", read.Features[0].DataRow["Name"]);
            // A 3-4-5 triangle: the line from (0,0) to (3,4) is 5 long.
            Assert.AreEqual(5.0, ((DotSpatial.Topology.ILineString)read.Features[0].BasicGeometry).Length, 1e-9);
        }
    }
}
