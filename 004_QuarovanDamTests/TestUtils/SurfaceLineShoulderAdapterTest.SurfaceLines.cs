using System.Linq;
using NUnit.Framework;
using Quarovan.Geometry;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.TestUtils;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// The surface line and the check of the first commit's SurfaceLineShoulderAdapterTest
    /// (src/SurfaceLineShoulderAdapterTest*.cs) for a polder side that slopes down (skewed).
    /// </summary>
    public partial class SurfaceLineShoulderAdapterTest
    {
        /// <summary>
        /// The smallest coordinate difference the tests tell apart; as a base slope (tangent) it is
        /// far too shallow for a shoulder to reach the ground within the line.
        /// </summary>
        private const double pointCoordinateTolerance = 0.001;

        /// <summary>
        /// Outside (0, 0), toe at river (1, 0), crest (4, 2.8) to (7, 2.8), an inner slope of 0.9
        /// per metre, and a polder side that slopes down to inside (20, -1). The tests add the
        /// shoulder base (9, 1), shoulder top (11, 0.9) and the toe at polder (13, 0).
        /// </summary>
        private static SurfaceLine2 CreateSurfaceLineWithSkewedSurfaceLevelInside()
        {
            var line = FactoryForSurfaceLineTests.CreateLine("SkewedSurfaceLevelInside");
            FactoryForSurfaceLineTests.Add(line, 0, 0, CharacteristicPointType.SurfaceLevelOutside);
            FactoryForSurfaceLineTests.Add(line, 1, 0, CharacteristicPointType.DikeToeAtRiver);
            FactoryForSurfaceLineTests.Add(line, 4, 2.8, CharacteristicPointType.DikeTopAtRiver);
            FactoryForSurfaceLineTests.Add(line, 7, 2.8, CharacteristicPointType.DikeTopAtPolder);
            FactoryForSurfaceLineTests.Add(line, 20, -1, CharacteristicPointType.SurfaceLevelInside);
            return line;
        }

        /// <summary>
        /// The new shoulder stands on the old inner slope, is level, shoulderWidth wide and
        /// shoulderHeight above the old toe at polder; its new toe lies on the old (skewed) polder
        /// surface, which the adapted line keeps from there on, as it keeps the line up to the
        /// shoulder base.
        /// </summary>
        private static void EvaluateAdaptedSurfaceLineWithSkewedSurfaceLevelInside(SurfaceLine2 original, SurfaceLine2 adapted,
                                                                                  double shoulderHeight, double shoulderWidth)
        {
            const double tolerance = 0.001;
            var oldToe = original.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
            var shoulderBase = adapted.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside);
            var shoulderTop = adapted.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderTopInside);
            var newToe = adapted.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
            Assert.IsNotNull(shoulderBase);
            Assert.IsNotNull(shoulderTop);
            Assert.IsNotNull(newToe);

            Assert.AreEqual(oldToe.Z + shoulderHeight, shoulderBase.Z, tolerance);
            Assert.AreEqual(shoulderBase.Z, shoulderTop.Z, tolerance);
            Assert.AreEqual(shoulderBase.X + shoulderWidth, shoulderTop.X, tolerance);
            Assert.AreEqual(original.Geometry.GetZAtX(shoulderBase.X), shoulderBase.Z, tolerance);
            Assert.AreEqual(original.Geometry.GetZAtX(newToe.X), newToe.Z, tolerance);
            Assert.Greater(newToe.X, shoulderTop.X);

            foreach (var point in original.Geometry.Points.Where(p => p.X < shoulderBase.X - tolerance || p.X > newToe.X + tolerance))
            {
                Assert.IsTrue(adapted.Geometry.Points.Any(p => p.LocationEquals(point)),
                              string.Format("Point ({0}, {1}) of the old line is missing", point.X, point.Z));
            }
        }
    }
}
