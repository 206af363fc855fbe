/*
 * Tests for the readers that bring location and map data into a project: a traffic load from a
 * polygon shape file, map geometries from a shape file data source, conversion of single attribute
 * values onto a location, and a time series XML document written and read back. Shape files are
 * written with the exporter into a folder that is made empty before each test and deleted after
 * it, so no test sees another's files. The time series test works in memory and only checks the
 * document against the schema.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.Assemblers;
using Quarovan.Dam.Data.DataPlugins;
using Quarovan.Dam.Data.DataPlugins.Configuration;
using Quarovan.Dam.Data.Importers;
using Quarovan.Dam.Data.IO;
using Quarovan.Maps;
using Location = Quarovan.Dam.Data.Location;

namespace Quarovan.Dam.Tests.DamImporters
{
    [TestFixture]
    public class LocationImportersTests
    {
        private string folder;

        [SetUp]
        public void SetUp()
        {
            // The folder name has no unique part, so a folder left by an earlier run is deleted
            // first; each test then starts with an empty folder.
            folder = Path.Combine(Path.GetTempPath(), "LocationImportersTests");
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            Directory.CreateDirectory(folder);
        }

        [TearDown]
        public void TearDown()
        {
            // Removes the shape files the exporter wrote, along with the folder.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A shape file written by the exporter with the square (0,0)-(10,10), TRAFLOAD 13: a
        /// location at (5,5) lies in it and gets 13; one at (20,5) lies in no polygon, keeps its
        /// value and gives one coverage error.
        /// </summary>
        [Test]
        public void TrafficLoadFromExportedPolygonFile_SetOnCoveredLocation_ErrorForOther()
        {
            var repository = new FeatureRepository();
            // The square (0,0)-(10,10) has area 100, the value the geometry test checks; here
            // TRAFLOAD 13 is the value a covered location should get.
            repository.Add(Feature.Create("POLYGON((0 0, 10 0, 10 10, 0 10, 0 0))", new Dictionary<string, object> { { "TRAFLOAD", 13.0 } }));
            // Writes the shape file named trafficload into the folder that the importer is pointed
            // to through DataFileLocation below.
            new ShapeFileExporter("trafficload", folder, repository).Export();

            using (var inside = new Location("in") { XRd = 5, YRd = 5, TrafficLoad = 0 })
            using (var outside = new Location("out") { XRd = 20, YRd = 5, TrafficLoad = 2 })
            {
                // Inside (5,5) starts at 0 and outside (20,5) at 2, so a change or a kept value
                // can each be seen in the asserts.
                var importer = new LocationPropertyImporter { Targets = new[] { inside, outside }, DataFileLocation = folder };
                importer.RegisterAttributeMapping("TrafficLoad");
                // The location outside every polygon gives no exception here; it ends up as one
                // FeatureCoverageException in ImportErrors and keeps its TrafficLoad of 2.
                importer.Import();

                Assert.AreEqual(13, inside.TrafficLoad);
                Assert.AreEqual(2, outside.TrafficLoad);
                Assert.AreEqual(1, importer.ImportErrors.OfType<FeatureCoverageException>().Count());
            }
        }

        /// <summary>
        /// A shape file source that names a file gives the map geometries: one per feature, with
        /// its attributes.
        /// </summary>
        [Test]
        public void DataPluginImporter_ShapeFileSource_GivesMapGeometries()
        {
            var repository = new FeatureRepository();
            repository.Add(Feature.Create("POLYGON((0 0, 10 0, 10 10, 0 10, 0 0))", new Dictionary<string, object> { { "NAME", "A" } }));
            new ShapeFileExporter("background", folder, repository).Export();
            var importer = new DataPluginImporter();
            // The data location is only a file name, so it is taken relative to the folder given
            // as the first argument.
            importer.SetDataSources(folder, new[] { new DataSource { DataSourceType = DataSourceType.ShapeFile, DataLocation = "background.shp" } });

            // Null is passed for the other two arguments, so this test relies only on the shape
            // file source being read into map geometries.
            importer.ImportDataForDikeRings(null, DamType.Default, null);

            var id = importer.MapGeometryIdList.Single();
            // The 10 by 10 square gives 100; the 1e-9 tolerance allows for floating point rounding
            // in the read back coordinates.
            Assert.AreEqual(100, importer.GetMapGeometry(id).Area, 1e-9);
            Assert.AreEqual("A", importer.GetMapGeometryAttributes(id).Single(p => p.ParameterName == "NAME").ParameterValue);
        }

        /// <summary>
        /// Text values are read in invariant form, yes/no values also from numbers (not 0 is yes),
        /// enum values by name; an unknown id is refused.
        /// </summary>
        [Test]
        public void AttributeMap_ConvertsTextsNumbersAndNames()
        {
            using (var location = new Location())
            {
                // The text -1.25 is parsed in invariant form, so the decimal point is read
                // whatever the current culture is.
                LocationShapeFileAttributeMap.GetAttributeMapping("polderlevel").Action(location, "-1.25");
                // The number 1 is not 0, so it is read as yes.
                LocationShapeFileAttributeMap.GetAttributeMapping("UseNewDitchDefinition").Action(location, 1);
                // The lower case name still matches BishopBruteForce, so enum names are matched
                // without regard to case.
                LocationShapeFileAttributeMap.GetAttributeMapping("ZoneType").Action(location, "bishopbruteforce");

                Assert.AreEqual(-1.25, location.PolderLevel);
                Assert.IsTrue(location.UseNewDitchDefinition);
                Assert.AreEqual(MStabZonesType.BishopBruteForce, location.StabilityZoneType);
            }
            Assert.IsTrue(LocationShapeFileAttributeMap.IsAttributeIdSupported("CROSSECTION"));
            // CROSSECTION is a supported id but not a property attribute, so the two checks answer
            // differently for the same attribute.
            Assert.IsFalse(LocationShapeFileAttributeMap.IsPropertyAttribute("crossection"));
            Assert.Throws<NotSupportedException>(() => LocationShapeFileAttributeMap.GetAttributeMapping("unknown"));
        }

        /// <summary>
        /// A written document validates against the schema and reads back the same series; header
        /// fields not set stay out of the document (and null when read).
        /// </summary>
        [Test]
        public void TimeSeriesDocument_RoundTrip()
        {
            var collection = new TimeSerieCollection { TimeZone = 1.0 };
            var serie = new TimeSerie
            {
                LocationId = "LOC1", ParameterId = "Waterlevel", Units = "m",
                StartDateTime = new DateTime(2009, 6, 17, 8, 0, 0), EndDateTime = new DateTime(2009, 6, 17, 9, 0, 0),
                TimeStep = { Unit = TimeStepUnit.Hour, Multiplier = 1, Divider = 1 }
            };
            serie.Entries.Add(new TimeSerieEntry { DateTime = new DateTime(2009, 6, 17, 8, 0, 0), Value = 2.32, Flag = 1 });
            collection.Series.Add(serie);
            // The same assembler both writes the document and reads it back, so the round trip
            // only uses its own element namespace.
            var assembler = new TimeSeriesAssembler();

            var document = assembler.CreateDataTransferDocument(collection);
            string message;
            Assert.IsTrue(assembler.ValidateSchema(document, out message), message);
            // Region is never set on the serie, so the written document has no region element at
            // all.
            Assert.IsNull(document.Root.Descendants(XName.Get("region", assembler.ElementNamespace)).FirstOrDefault());

            var read = assembler.CreateDomainObject(document).Series.Single();
            Assert.AreEqual("Waterlevel", read.ParameterId);
            Assert.AreEqual(TimeStepUnit.Hour, read.TimeStep.Unit);
            Assert.AreEqual(new DateTime(2009, 6, 17, 9, 0, 0), read.EndDateTime);
            Assert.AreEqual(2.32, read.Entries[0].Value);
            Assert.AreEqual(1, read.Entries[0].Flag);
            Assert.IsNull(read.Region);
            Assert.IsNull(read.CreationDateTime);

            // A document whose event lacks its value is refused.
            document.Root.Descendants(XName.Get("event", assembler.ElementNamespace)).First().Attribute("value").Remove();
            // Without its value attribute the event no longer matches the schema, so validation
            // now fails.
            Assert.IsFalse(assembler.ValidateSchema(document, out message));
        }
    }
}
