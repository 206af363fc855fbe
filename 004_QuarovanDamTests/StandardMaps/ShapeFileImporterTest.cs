/*
 * Tests ShapeFileImporter by writing shapefiles with NetTopologySuite into a fresh temporary
 * directory and importing them into plain target classes through a FieldPropertyMap. KeyedFactory
 * keeps one object per key, so the objects the importer fills are read back from its dictionary,
 * keyed by the NAME values. The cases cover points with attributes and a multi-part line merged
 * into one target. They also cover a mapped field that the file lacks, and a point file aimed at a
 * line target. Two more tests check the string and feature extensions for WKT: a round trip that
 * keeps whole numbers intact, and the area of a parsed polygon.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using NUnit.Framework;
using Quarovan.Geographic;
using Quarovan.Standard;
using Quarovan.Standard.IO;
using Quarovan.Standard.Maps;

namespace Quarovan.Dam.Tests.StandardMaps
{
    [TestFixture]
    public class ShapeFileImporterTest
    {
        private string directory;

        [SetUp]
        public void SetUp()
        {
            // A GUID without hyphens makes the directory unique to each test.
            directory = Path.Combine(Path.GetTempPath(), "StandardMapsTest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
        }

        [TearDown]
        public void TearDown()
        {
            // Deletes the directory recursively, removing the shapefile and its companion files.
            Directory.Delete(directory, true);
        }

        /// <summary>
        /// The point geometry fills X and Y, and the mapped attributes fill Name and Height.
        /// </summary>
        public class Location : IGeographicPoint
        {
            public double X { get; set; }
            public double Y { get; set; }
            public string Name { get; set; }
            public double Height { get; set; }
        }

        /// <summary>
        /// The importer fills the inherited Points with the line's coordinates.
        /// </summary>
        public class DikeLine : GeographicString
        {
            public string Name { get; set; }
        }

        /// <summary>
        /// Keeps one object a key, as the program's own factories do, so the importer's targets can be read back.
        /// </summary>
        private class KeyedFactory : IDataFactory
        {
            /// <summary>
            /// Maps each key to the single object created for it.
            /// </summary>
            public readonly Dictionary<string, object> Objects = new Dictionary<string, object>();

            /// <summary>
            /// Returns the object already stored for the key, or creates and stores a new one. The
            /// subType argument is ignored.
            /// </summary>
            public object GetObject(string key, Type type, Enum subType)
            {
                if (!Objects.TryGetValue(key, out var result))
                {
                    // Activator.CreateInstance needs a public parameterless constructor on the
                    // target type.
                    result = Activator.CreateInstance(type);
                    Objects.Add(key, result);
                }
                return result;
            }

            public T GetObject<T>(string key, Enum subType) => (T)GetObject(key, typeof(T), subType);
            /// <summary>
            /// Returns null for an unknown key and never creates an object.
            /// </summary>
            public object GetExistingObject(string key, Type type, Enum subType) => Objects.TryGetValue(key, out var result) ? result : null;
            public T GetExistingObject<T>(string key, Enum subType) => (T)GetExistingObject(key, typeof(T), subType);
            /// <summary>
            /// Every imported item is registered.
            /// </summary>
            public bool ShouldRegister(RegisteredItem registeredItem) => true;
            public void ProcessImportedItems(ImporterProgressDelegate progress) { }
        }

        private string Write(string name, params NetTopologySuite.Features.Feature[] features)
        {
            string fileName = Path.Combine(directory, name + ".shp");
            // Writes the .shp together with its companion files, so the importer can read the
            // attributes.
            Shapefile.WriteAllFeatures(features, fileName);
            return fileName;
        }

        /// <summary>
        /// Builds a map from the given definitions, in the order they are given.
        /// </summary>
        private static FieldPropertyMap Map(params FieldDefinition[] definitions)
        {
            var map = new FieldPropertyMap();
            map.Definitions.AddRange(definitions);
            return map;
        }

        [Test]
        public void Import_WrittenPoints_TargetsWithAttributesAndCoordinates()
        {
            string fileName = Write("locations",
                new NetTopologySuite.Features.Feature(new Point(155000, 463000), new AttributesTable { { "NAME", "Amersfoort" }, { "HEIGHT", 4.5 } }),
                new NetTopologySuite.Features.Feature(new Point(120700.7, 487525.5), new AttributesTable { { "NAME", "Amsterdam" }, { "HEIGHT", -1.25 } }));
            var factory = new KeyedFactory();
            // The NAME definition carries true, and its values come out as the factory's keys
            // below.
            var importer = new ShapeFileImporter(fileName, typeof(Location), factory,
                Map(new FieldDefinition("NAME", "Name", true), new FieldDefinition("HEIGHT", "Height")));

            importer.Import();

            // One object per distinct NAME value.
            CollectionAssert.AreEquivalent(new[] { "Amersfoort", "Amsterdam" }, factory.Objects.Keys);
            var amsterdam = (Location)factory.Objects["Amsterdam"];
            Assert.AreEqual("Amsterdam", amsterdam.Name);
            Assert.AreEqual(-1.25, amsterdam.Height, 1e-9);
            // The coordinates come from the point geometry, not from the attributes.
            Assert.AreEqual(120700.7, amsterdam.X, 1e-6);
            Assert.AreEqual(487525.5, amsterdam.Y, 1e-6);
            Assert.AreEqual(4.5, ((Location)factory.Objects["Amersfoort"]).Height, 1e-9);
        }

        [Test]
        public void Import_MultiLineString_PartsGoToTheTargetOfTheSharedKey()
        {
            // Two parts, (0,0)-(1,1) and (5,5)-(6,7): split into two features with the same row, so the
            // one target named "D1" receives both parts' points in order: 4 points.
            var lines = new MultiLineString(new[]
            {
                new LineString(new[] { new Coordinate(0, 0), new Coordinate(1, 1) }),
                new LineString(new[] { new Coordinate(5, 5), new Coordinate(6, 7) })
            });
            // One feature with a two-part geometry and a single attribute row.
            string fileName = Write("dikes", new NetTopologySuite.Features.Feature(lines, new AttributesTable { { "NAME", "D1" } }));
            var factory = new KeyedFactory();

            new ShapeFileImporter(fileName, typeof(DikeLine), factory, Map(new FieldDefinition("NAME", "Name", true))).Import();

            // Single() proves that both parts reached the same target.
            var dike = (DikeLine)factory.Objects.Values.Single();
            Assert.AreEqual("D1", dike.Name);
            // The points of the first part come before those of the second.
            CollectionAssert.AreEqual(new[] { 0.0, 1, 5, 6 }, dike.Points.Select(p => p.X).ToArray());
            CollectionAssert.AreEqual(new[] { 0.0, 1, 5, 7 }, dike.Points.Select(p => p.Y).ToArray());
        }

        [Test]
        public void Import_FieldNotInFile_MappingExceptionNamesTheColumnsAndCreatesNothing()
        {
            string fileName = Write("locations",
                new NetTopologySuite.Features.Feature(new Point(1, 2), new AttributesTable { { "NAME", "A" } }));
            var factory = new KeyedFactory();
            // WIDTH is mapped to Height, but the file has no WIDTH column.
            var importer = new ShapeFileImporter(fileName, typeof(Location), factory,
                Map(new FieldDefinition("NAME", "Name", true), new FieldDefinition("WIDTH", "Height")));

            var exception = Assert.Throws<MappingIsNotCorrectException>(importer.Import);

            // The exception lists the columns the file does have, not the one that is missing.
            CollectionAssert.AreEqual(new[] { "NAME" }, exception.AttributeNames.ToArray());
            // The mapping is checked before any object is requested from the factory.
            CollectionAssert.IsEmpty(factory.Objects);
        }

        [Test]
        public void Import_PointsIntoLineTarget_NoConverterAcceptsIt()
        {
            // The point converter needs an IGeographicPoint target; a line object is refused.
            string fileName = Write("locations",
                new NetTopologySuite.Features.Feature(new Point(1, 2), new AttributesTable { { "NAME", "A" } }));

            // DikeLine is not an IGeographicPoint.
            var importer = new ShapeFileImporter(fileName, typeof(DikeLine), new KeyedFactory(), Map(new FieldDefinition("NAME", "Name", true)));

            // The refusal surfaces as ArgumentException when Import runs.
            Assert.Throws<ArgumentException>(importer.Import);
        }

        [Test]
        public void GetWktAndGetFeature_Line_RoundTripKeepsCoordinates()
        {
            // GetFeature parses WKT text into a DotSpatial feature.
            DotSpatial.Data.IFeature feature = "LINESTRING (1.50 2, 10 20.25)".GetFeature();
            // 10 and 2 are whole numbers: stripping trailing zeros must not turn 10 into 1.
            DotSpatial.Data.IFeature copy = feature.GetWKT().GetFeature();

            // The round trip keeps the line feature type.
            Assert.AreEqual(DotSpatial.Topology.FeatureType.Line, copy.FeatureType);
            // 1.50 reads back as 1.5 and 10 stays 10.
            CollectionAssert.AreEqual(new[] { 1.5, 10 }, copy.BasicGeometry.Coordinates.Select(c => c.X).ToArray());
            CollectionAssert.AreEqual(new[] { 2, 20.25 }, copy.BasicGeometry.Coordinates.Select(c => c.Y).ToArray());
        }

        [Test]
        public void GetFeature_Polygon_AreaOfTheRing()
        {
            // The ring is closed because the first and last points are both (0 0).
            DotSpatial.Data.IFeature feature = "POLYGON ((0 0, 4 0, 4 3.5, 0 0))".GetFeature();

            // Half the 4 by 3.5 rectangle: 4 * 3.5 / 2 = 7.
            Assert.AreEqual(7.0, ((DotSpatial.Topology.IPolygon)feature.BasicGeometry).Area, 1e-9);
        }
    }
}
