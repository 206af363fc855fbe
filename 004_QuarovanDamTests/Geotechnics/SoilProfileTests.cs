using System.Linq;
using NUnit.Framework;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Tests.Geotechnics
{
    [TestFixture]
    public class SoilProfileTests
    {
        private readonly Soil clay = new Soil { Name = "Clay" };
        private readonly Soil sand = new Soil { Name = "Sand" };

        /// <summary>
        /// Clay with top 0, sand with top -5, profile bottom -20.
        /// </summary>
        private SoilProfile1D CreateClayOnSand()
        {
            var profile = new SoilProfile1D { Name = "ClayOnSand" };
            profile.Layers.Add(new SoilLayer1D(clay, 0));
            profile.Layers.Add(new SoilLayer1D(sand, -5) { IsAquifer = true });
            profile.BottomLevel = -20;
            return profile;
        }

        /// <summary>
        /// A layer's bottom is the top of the layer below; the last one ends at the profile bottom.
        /// Heights: 0 - -5 = 5 and -5 - -20 = 15.
        /// </summary>
        [Test]
        public void LayerBottomIsTopOfLayerBelow()
        {
            var profile = CreateClayOnSand();
            Assert.AreEqual(0.0, profile.TopLevel);
            Assert.AreEqual(-5.0, profile.Layers[0].BottomLevel);
            Assert.AreEqual(-20.0, profile.Layers[1].BottomLevel);
            Assert.AreEqual(5.0, profile.Layers[0].Height, 1e-9);
            Assert.AreEqual(15.0, profile.Layers[1].Height, 1e-9);
            Assert.IsTrue(profile.AreLayersOrderedByDescending());
        }

        /// <summary>
        /// Moving the clay's bottom to -8 moves the sand's top with it: sand is then 12 thick.
        /// </summary>
        [Test]
        public void SettingBottomMovesLayerBelow()
        {
            var profile = CreateClayOnSand();
            profile.Layers[0].BottomLevel = -8;
            Assert.AreEqual(-8.0, profile.Layers[1].TopLevel);
            Assert.AreEqual(12.0, profile.Layers[1].Height, 1e-9);
        }

        /// <summary>
        /// A clone of a hydrostatic layer is hydrostatic too.
        /// </summary>
        [Test]
        public void CloneKeepsWaterpressureInterpolationModel()
        {
            var layer = new SoilLayer1D(clay, 0) { WaterpressureInterpolationModel = WaterpressureInterpolationModel.Hydrostatic };
            var clone = (SoilLayer1D) layer.Clone();
            Assert.AreEqual(WaterpressureInterpolationModel.Hydrostatic, clone.WaterpressureInterpolationModel);
        }

        /// <summary>
        /// The 1D profile under a flat surface line at 2 (x 0 to 40), as a 2D profile: the strip
        /// from 0 to 2 is filled with the dike material (peat), so at x = 20 the layers from the
        /// top are peat (2), clay (0) and sand (-5), bottom -20. At the ends too the 1D profile is
        /// the same.
        /// </summary>
        [Test]
        public void TwoDimensionalProfileGivesOneDimensionalProfileAtX()
        {
            var peat = new Soil { Name = "Peat" };
            var line = new SurfaceLine2 { Name = "Flat" };
            line.AddCharacteristicPoint(new GeometryPoint(0, 0, 2), CharacteristicPointType.SurfaceLevelOutside);
            line.AddCharacteristicPoint(new GeometryPoint(40, 0, 2), CharacteristicPointType.SurfaceLevelInside);

            var surfaceProfile = new SoilSurfaceProfile { SoilProfile = CreateClayOnSand(), SurfaceLine2 = line, DikeEmbankmentMaterial = peat, Name = "P2D" };
            var profile2D = surfaceProfile.ConvertToSoilProfile2D();
            surfaceProfile.Dispose();

            Assert.AreEqual("P2D", profile2D.Name);
            Assert.AreEqual(3, profile2D.Surfaces.Count);
            foreach (var x in new[] { 20.0, 1.0, 39.0 })
            {
                var profile1D = profile2D.GetSoilProfile1D(x);
                Assert.AreEqual(new[] { "Peat", "Clay", "Sand" }, profile1D.Layers.Select(l => l.Soil.Name).ToArray(), "x = " + x);
                Assert.AreEqual(new[] { 2.0, 0.0, -5.0 }, profile1D.Layers.Select(l => l.TopLevel).ToArray(), "x = " + x);
                Assert.AreEqual(-20.0, profile1D.BottomLevel, 1e-6);
                Assert.IsTrue(profile1D.Layers[2].IsAquifer);
            }
        }

        /// <summary>
        /// Two layers (0 to -5 and -5 to -10, x 0 to 10) each with its own points and clockwise
        /// loop, as read from a database: their boundary at -5 runs one way in the upper loop and
        /// the other way in the lower one, and the geometry holds it as one curve, 7 in all.
        /// </summary>
        [Test]
        public void SharedBoundaryOfTwoLayersIsOneCurve()
        {
            var profile = new SoilProfile2D();
            foreach (var (top, bottom) in new[] { (0.0, -5.0), (-5.0, -10.0) })
            {
                var p = new[] { new GeometryPoint(0, 0, top), new GeometryPoint(10, 0, top), new GeometryPoint(10, 0, bottom), new GeometryPoint(0, 0, bottom) };
                var loop = new GeometryLoop();
                for (var i = 0; i < 4; i++)
                {
                    loop.CurveList.Add(new GeometryCurve(p[i], p[(i + 1) % 4]));
                }
                profile.Surfaces.Add(new SoilLayer2D { GeometrySurface = new GeometrySurface(loop), Soil = clay });
            }
            profile.CreateGeometryData();
            Assert.AreEqual(7, profile.Geometry.Curves.Count);
        }
    }
}
