using System.Linq;
using NUnit.Framework;
using Quarovan.Geographic;
using Quarovan.Geometry;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.Validation;

namespace Quarovan.Dam.Tests.Geotechnics
{
    [TestFixture]
    public class SurfaceLineTests
    {
        /// <summary>
        /// A dike: ground at 0 from x 0 to 10, river toe (10,0), river crest (14,4), polder crest
        /// (17,4), polder toe (23,0), ground to 30.
        /// </summary>
        private static SurfaceLine2 CreateDike()
        {
            var line = new SurfaceLine2 { Name = "Dike" };
            line.AddCharacteristicPoint(new GeometryPoint(0, 0, 0), CharacteristicPointType.SurfaceLevelOutside);
            line.AddCharacteristicPoint(new GeometryPoint(10, 0, 0), CharacteristicPointType.DikeToeAtRiver);
            line.AddCharacteristicPoint(new GeometryPoint(14, 0, 4), CharacteristicPointType.DikeTopAtRiver);
            line.AddCharacteristicPoint(new GeometryPoint(17, 0, 4), CharacteristicPointType.DikeTopAtPolder);
            line.AddCharacteristicPoint(new GeometryPoint(23, 0, 0), CharacteristicPointType.DikeToeAtPolder);
            line.AddCharacteristicPoint(new GeometryPoint(30, 0, 0), CharacteristicPointType.SurfaceLevelInside);
            return line;
        }

        /// <summary>
        /// The points enter the geometry of the line and are found by type. Dike height: the river
        /// crest's Z, 4. Inner slope cotangent: |23 - 17| / |4 - 0| = 1.5.
        /// </summary>
        [Test]
        public void CharacteristicPointsAreFoundByTypeAndDescribeTheDike()
        {
            using (var line = CreateDike())
            {
                Assert.AreEqual(6, line.Geometry.Points.Count);
                Assert.AreEqual(14.0, line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver).X);
                Assert.IsNull(line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide));
                Assert.IsTrue(line.HasDike());
                Assert.IsFalse(line.HasDitch());
                Assert.AreEqual(4.0, line.GetDikeHeight());
                Assert.AreEqual(1.5, line.GetCotangentOfInnerSlope(), 1e-9);
            }
        }

        /// <summary>
        /// A type belongs to one point: annotating another point with DikeToeAtRiver takes it from
        /// the first, which becomes None.
        /// </summary>
        [Test]
        public void TypeMovesToTheLastAnnotatedPoint()
        {
            using (var line = CreateDike())
            {
                var index = line.CharacteristicPoints.IndexOf(line.CharacteristicPoints.First(cp => cp.X == 0));
                line.CharacteristicPoints.Annotate(index, CharacteristicPointType.DikeToeAtRiver);
                Assert.AreEqual(0.0, line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver).X);
                Assert.AreEqual(CharacteristicPointType.None, line.CharacteristicPoints.First(cp => cp.X == 10).CharacteristicPointType);
            }
        }

        /// <summary>
        /// Order rule: the points must lie along X in the order of their types. With the river
        /// crest moved from x 14 to x 9 it lies before the river toe (x 10), so the order fails and
        /// the validator reports one error. Shape rule: a crest not above its toe fails.
        /// </summary>
        [Test]
        public void OrderAndShapeOfTheCharacteristicPointsAreValidated()
        {
            using (var line = CreateDike())
            {
                var validator = new SurfaceLine2Validator();
                Assert.IsTrue(SurfaceLine2Validator.AreAllCharacteristicPointsXCoordinatesAscending(line));
                Assert.IsTrue(SurfaceLine2Validator.AreAllCharacteristicPointsInCorrectShape(line));
                Assert.IsEmpty(validator.ValidateCharacteristicPointsAreOrdered(line).ToArray());

                line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver).X = 9;
                Assert.IsFalse(SurfaceLine2Validator.AreAllCharacteristicPointsXCoordinatesAscending(line));
                Assert.AreEqual(1, validator.ValidateCharacteristicPointsAreOrdered(line).Count());

                line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver).X = 14;
                line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).Z = 0;
                Assert.IsFalse(SurfaceLine2Validator.AreAllCharacteristicPointsInCorrectShape(line));
            }
        }

        /// <summary>
        /// Groups of points come complete or not at all: one traffic load point fails, two pass.
        /// </summary>
        [Test]
        public void TrafficLoadNeedsBothPoints()
        {
            using (var line = CreateDike())
            {
                line.AddCharacteristicPoint(new GeometryPoint(14.5, 0, 4), CharacteristicPointType.TrafficLoadOutside);
                Assert.IsFalse(SurfaceLine2Validator.AreAllCombinationsAsRequired(line));
                line.AddCharacteristicPoint(new GeometryPoint(16.5, 0, 4), CharacteristicPointType.TrafficLoadInside);
                Assert.IsTrue(SurfaceLine2Validator.AreAllCombinationsAsRequired(line));
            }
        }

        /// <summary>
        /// A global line from (100, 50) to (110, 50), its origin read before the conversion (then
        /// (0, 0)): after the conversion the origin is the line's start, so the map point
        /// (105, 50) lies at local X 5.
        /// </summary>
        [Test]
        public void ConversionToLocalMovesTheOrigin()
        {
            var line = new LocalizedGeometryPointString();
            line.Points.Add(new GeometryPoint(100, 50, 1));
            line.Points.Add(new GeometryPoint(110, 50, 2));
            Assert.AreEqual(0.0, line.Origin.X);
            line.ConvertGlobalToLocalXZSurfaceLine();
            Assert.AreEqual(100.0, line.Origin.X, 1e-9);
            Assert.AreEqual(5.0, line.GetGeometryPoint(new GeographicPoint(105, 50)).X, 1e-9);
        }

        /// <summary>
        /// After the geometry drops a point, the characteristic point on it goes too.
        /// </summary>
        [Test]
        public void SynchronizingAfterCleanupDropsPointsThatLeftTheGeometry()
        {
            using (var line = CreateDike())
            {
                var crest = line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
                line.Geometry.Points.Remove(crest);
                line.SynchronizeCharacteristicPointsAfterGeometryCleanup();
                Assert.IsNull(line.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder));
                Assert.AreEqual(5, line.CharacteristicPoints.Count);
            }
        }
    }
}
