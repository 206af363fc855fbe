/*
 * Checks that building a surface line adapter rejects a null surface line, and rejects surface
 * lines whose characteristic points are missing or inconsistent. Each test builds a SurfaceLine2
 * whose characteristic points must lie on its own geometry, adds points, and then constructs a
 * private stub subclass. A test passes only if the exception type named in its attribute escapes
 * that construction. All tests share one Location instance, which is disposed once after the whole
 * fixture has run.
 */
using System;
using Quarovan.Dam.Data;
using Quarovan.Geometry;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.SurfaceLines;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class SurfaceLineAdapterTest
    {
        #region surfaceline test supplements

        /// <summary>
        /// One instance serves every test and is handed to each adapter, so disposal is left to the
        /// fixture teardown rather than to each test.
        /// </summary>
        private readonly Location location = new Location();
        [TestFixtureTearDown]
        public void TestFixtureTearDown()
        {
            // Runs once after all tests have finished, so the shared Location stays usable for
            // every test until then.
            location.Dispose();
        }

        [Test]
        [ExpectedException(typeof(ArgumentNullException))]
        public void ThrowsAnExceptionWhenSurfaceLineIsNull()
        {
            // The constructed object is discarded; only the exception thrown during construction
            // matters to the test.
            new StubSurfaceLineAdapter(null, location);
        }
        [Test]
        [ExpectedException(typeof(SurfaceLineAdapterException))]
        public void ThrowsAnExceptionWhenSurfaceLineHasNoDike()
        {
            using (var surfaceLine = new SurfaceLine2 {CharacteristicPoints = {GeometryMustContainPoint = true}, Geometry = new LocalizedGeometryPointString()})
            {
                // These are plain points at height 0 with no characteristic type, so the line has
                // no dike toe or dike top markers.
                surfaceLine.EnsurePoint(0, 0);
                surfaceLine.EnsurePoint(1, 0);
                surfaceLine.EnsurePoint(2, 0);
                surfaceLine.EnsurePoint(3, 0);
                new StubSurfaceLineAdapter(surfaceLine, location);
            }
        }
        [Test]
        [ExpectedException(typeof(SurfaceLineAdapterException))]
        public void ThrowsAnExceptionWhenSurfaceLineDoesNotComplyToSpecificationUsingZeroCoordValues()
        {
            using (var surfaceLine = new SurfaceLine2 {CharacteristicPoints = {GeometryMustContainPoint = true}, Geometry = new LocalizedGeometryPointString()})
            {
                // All four dike markers are placed on the same point (0,0), which gives a dike
                // with no width and no height.
                surfaceLine.EnsurePointOfType(0, 0, CharacteristicPointType.DikeToeAtRiver);
                surfaceLine.EnsurePointOfType(0, 0, CharacteristicPointType.DikeTopAtRiver);
                surfaceLine.EnsurePointOfType(0, 0, CharacteristicPointType.DikeTopAtPolder);
                surfaceLine.EnsurePointOfType(0, 0, CharacteristicPointType.DikeToeAtPolder);

                new StubSurfaceLineAdapter(surfaceLine, location);
            }
        }

        [Test]
        [ExpectedException(typeof(SurfaceLineAdapterException))]
        public void ThrowsAnExceptionWhenSurfaceLineDoesNotComplyToSpecificationUsingAskewDikeTop()
        {
            using (var surfaceLine = new SurfaceLine2 {CharacteristicPoints = {GeometryMustContainPoint = true}, Geometry = new LocalizedGeometryPointString()})
            {
                var startPoint = new GeometryPoint();
                // The river-side top is at height 10 and the polder-side top is at 15, so the
                // crest slopes instead of being level.
                var dikeTopRiverPoint = new GeometryPoint {X = 10, Z = 10};
                var dikeTopPolderPoint = new GeometryPoint {X = 15, Z = 15};

                surfaceLine.EnsurePointOfType(startPoint.X, startPoint.Z, CharacteristicPointType.DikeToeAtRiver);
                surfaceLine.EnsurePointOfType(dikeTopRiverPoint.X, dikeTopRiverPoint.Z, CharacteristicPointType.DikeTopAtRiver);
                surfaceLine.EnsurePointOfType(dikeTopPolderPoint.X, dikeTopPolderPoint.Z, CharacteristicPointType.DikeTopAtPolder);
                // The polder toe reuses the start point, so both toes sit at (0,0).
                surfaceLine.EnsurePointOfType(startPoint.X, startPoint.Z, CharacteristicPointType.DikeToeAtPolder);

                new StubSurfaceLineAdapter(surfaceLine, location);
            }
        }

        [Test]
        [ExpectedException(typeof(SurfaceLineAdapterException))]
        public void ThrowsAnExceptionWhenSurfaceLineDoesNotComplyToSpecificationUsingAskewTopShoulderInside()
        {
            using (var surfaceLine = new SurfaceLine2 {CharacteristicPoints = {GeometryMustContainPoint = true}, Geometry = new LocalizedGeometryPointString()})
            {
                var startPoint = new GeometryPoint();
                var dikeTopStartRiverPoint = new GeometryPoint {X = 10, Z = 10};
                var dikeTopEndLandPoint = new GeometryPoint {X = 15, Z = 10};
                // The dike points form a level crest at height 10, so the only inconsistency left
                // is the inside shoulder, whose base (Z 8) and top (Z 9) differ in height.
                var shoulderBaseInsidePoint = new GeometryPoint {X = 17, Z = 8};
                var shoulderTopInsidePoint = new GeometryPoint {X = 18, Z = 9};

                surfaceLine.EnsurePointOfType(startPoint.X, startPoint.Z, CharacteristicPointType.DikeToeAtRiver);
                surfaceLine.EnsurePointOfType(dikeTopStartRiverPoint.X, dikeTopStartRiverPoint.Z, CharacteristicPointType.DikeTopAtRiver);
                surfaceLine.EnsurePointOfType(dikeTopEndLandPoint.X, dikeTopEndLandPoint.Z, CharacteristicPointType.DikeTopAtPolder);
                surfaceLine.EnsurePointOfType(shoulderBaseInsidePoint.X, shoulderBaseInsidePoint.Z, CharacteristicPointType.ShoulderBaseInside);
                surfaceLine.EnsurePointOfType(shoulderTopInsidePoint.X, shoulderTopInsidePoint.Z, CharacteristicPointType.ShoulderTopInside);
                surfaceLine.EnsurePointOfType(startPoint.X, startPoint.Z, CharacteristicPointType.DikeToeAtPolder);

                new StubSurfaceLineAdapter(surfaceLine, location);
            }
        }
        #endregion
        /// <summary>
        /// Adds nothing and only forwards to the base constructor, so the tests can construct a
        /// SurfaceLineAdapter through this derived type.
        /// </summary>
        private class StubSurfaceLineAdapter : SurfaceLineAdapter
        {
            public StubSurfaceLineAdapter(SurfaceLine2 surfaceLine, Location location) : base(surfaceLine, location){}
        }
    }
}
