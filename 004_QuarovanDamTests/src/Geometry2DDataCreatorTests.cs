/*
 * Reads the soil geometry file TestData\bm4-3a.sti through Geometry2DDataCreator. It checks the
 * resulting layer count and the soil name and boundary-line points of two layers.
 */
using Quarovan.Dam.Data;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class Geometry2DDataCreatorTests
    {
        private string soilGeometry2DName = @"TestData\bm4-3a.sti";
        private const double cTolerance = 0.00001;

        [Test]
        public void CanCreateGeometry2DDataFromGeometry2D()
        {
            Geometry2DData geometry2DData = Geometry2DDataCreator.CreateGeometry2DDataFromGeometry2D(soilGeometry2DName);
            Assert.IsNotNull(geometry2DData);
            // Expects 11 layers. GetLayer(1) is then checked as Sand with a flat three-point
            // boundary at Z -10.2, running from X -50 through 13.17 to 100.
            Assert.AreEqual(11, geometry2DData.LayerCount);
            Geometry2DLayer layer = geometry2DData.GetLayer(1);
            Assert.AreEqual("Sand", layer.soilName);
            Assert.IsNotNull(layer.boundaryLine);
            Assert.AreEqual(3, layer.boundaryLine.Points.Count);
            Assert.AreEqual(-50, layer.boundaryLine.Points[0].X, cTolerance);
            Assert.AreEqual(-10.2, layer.boundaryLine.Points[0].Z, cTolerance);
            Assert.AreEqual(13.17, layer.boundaryLine.Points[1].X, cTolerance);
            Assert.AreEqual(-10.2, layer.boundaryLine.Points[1].Z, cTolerance);
            Assert.AreEqual(100, layer.boundaryLine.Points[2].X, cTolerance);
            Assert.AreEqual(-10.2, layer.boundaryLine.Points[2].Z, cTolerance);

            // Layer 10 is matched by its soil name exactly as spelled in the data. Only its first
            // and last of 19 points are checked, which span the same X range of -50 to 100.
            layer = geometry2DData.GetLayer(10);
            Assert.AreEqual("Surchage", layer.soilName);
            Assert.IsNotNull(layer.boundaryLine);
            Assert.AreEqual(19, layer.boundaryLine.Points.Count);
            Assert.AreEqual(-50, layer.boundaryLine.Points[ 0].X, cTolerance);
            Assert.AreEqual(-5.97, layer.boundaryLine.Points[0].Z, cTolerance);
            Assert.AreEqual(100, layer.boundaryLine.Points[18].X, cTolerance);
            Assert.AreEqual(-0.86, layer.boundaryLine.Points[18].Z, cTolerance);

        }
    }
}
