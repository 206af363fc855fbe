/*
 * Imports locations from a shape file with three attribute mappings and checks that 5547 locations
 * come back.
 */
using System.Collections.Generic;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.DataPlugins.Configuration;
using Quarovan.Dam.Data.Importers;
using NUnit.Framework;
using DataAttribute = Quarovan.Dam.Data.DataPlugins.Configuration.DataAttribute;

namespace Quarovan.Dam.Tests.Importers
{
    [TestFixture]
    public class LocationShapeFileImporterDotSpatialTests
    {
        [Test]
        public void CanReadLoactions()
        {
            // Three mappings are passed, for location id, dam type and dike ring id. Each pairs an
            // AttributeId with an AttributeName and leaves DataSource empty.
            var dataAttributes = new List<DataAttribute>();
            dataAttributes.Add(new DataAttribute()
                {
                    AttributeId = "location_id",
                    AttributeName = "LOCATIONID",
                    DataSource = ""
                });
            dataAttributes.Add(new DataAttribute()
                {
                    AttributeId = "damtype",
                    AttributeName = "DAMTYPE",
                    DataSource = ""
                });
            dataAttributes.Add(new DataAttribute()
                {
                    AttributeId = "dikering_id",
                    AttributeName = "DIKERINGID",
                    DataSource = ""
                });

            // The relative path is resolved from the current directory, three folders up.
            List<Location> locations = LocationShapeFileImporterDotSpatial.ImportLocations(@"..\..\..\data\Dam\Waterboards\LANVOTRA\shapefiles\LocationID.shp", DamType.Primary, dataAttributes);
            // The count is read before the loop and asserted after it, so every location is
            // disposed before the check can fail.
            int locationsCount = locations.Count;
            foreach (Location location in locations)
            {
                location.Dispose();
            }
            Assert.AreEqual(5547, locationsCount);
        }
    }
}
