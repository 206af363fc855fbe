using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.Sensors;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Tests.DamData
{
    [TestFixture]
    public class SensorPLLineCreatorTests
    {
        /// <summary>
        /// Dike from the river (x 0) to the polder (x 50): toes at 10 and 35, crest at 5 from 20 to
        /// 25. River level 4, heads PL3 2 and PL4 1; one PL3 sensor reads 3 and one PL4 sensor
        /// 2.5, both at x 30. By hand: river level from 0 to the outer toe, then the reading, then
        /// the head (source Location) or the last reading (source Sensor) at the end.
        /// </summary>
        [Test]
        public void PL3AndPL4_RiverLevelToTheOuterToeThenReadingsThenHead()
        {
            using (var surfaceLine = new SurfaceLine2 { CharacteristicPoints = { GeometryMustContainPoint = true }, Geometry = new LocalizedGeometryPointString() })
            using (var location = new Location("test") { RiverLevel = 4, PolderLevel = 0, HeadPl3 = 2, HeadPl4 = 1 })
            {
                surfaceLine.EnsurePointOfType(0, 0, CharacteristicPointType.SurfaceLevelOutside);
                surfaceLine.EnsurePointOfType(10, 0, CharacteristicPointType.DikeToeAtRiver);
                surfaceLine.EnsurePointOfType(20, 5, CharacteristicPointType.DikeTopAtRiver);
                surfaceLine.EnsurePointOfType(25, 5, CharacteristicPointType.DikeTopAtPolder);
                surfaceLine.EnsurePointOfType(35, 0, CharacteristicPointType.DikeToeAtPolder);
                surfaceLine.EnsurePointOfType(50, 0, CharacteristicPointType.SurfaceLevelInside);
                location.SurfaceLine2 = surfaceLine;
                var pl3Sensor = new Sensor { ID = 1, Name = "S3", RelativeLocation = 30, PLLineMappings = new[] { PLLineType.PL3 } };
                var pl4Sensor = new Sensor { ID = 2, Name = "S4", RelativeLocation = 30, PLLineMappings = new[] { PLLineType.PL4 } };
                new SensorRepository(location).Add(new[] { pl3Sensor, pl4Sensor });
                var readings = new Dictionary<Sensor, double> { { pl3Sensor, 3 }, { pl4Sensor, 2.5 } };
                var creator = SensorPLLineCreator.CreateInstance(location.SensorData, readings);

                Assert.AreEqual("(0, 4) (10, 4) (30, 3) (50, 2)", Points(creator.CreatePLLine(PLLineType.PL3)));
                Assert.AreEqual("(0, 4) (10, 4) (30, 2.5) (50, 1)", Points(creator.CreatePLLine(PLLineType.PL4)));

                location.SensorData.PL3 = DataSourceTypeSensors.Sensor;
                Assert.AreEqual("(0, 4) (10, 4) (30, 3) (50, 3)", Points(creator.CreatePLLine(PLLineType.PL3)));

                // A mapped sensor without a reading
                readings.Remove(pl3Sensor);
                Assert.Throws<SensorPLLineCreatorException>(() => creator.CreatePLLine(PLLineType.PL3));
            }
        }

        private static string Points(PLLine line)
        {
            return string.Join(" ", line.Points.Select(p => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0}, {1})", p.X, p.Z)));
        }
    }
}
