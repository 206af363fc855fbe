using System.Linq;
using NUnit.Framework;
using Quarovan.Geometry;
using Quarovan.Geotechnics;

namespace Quarovan.Dam.Tests.Geotechnics
{
    [TestFixture]
    public class SettlementCurveTests
    {
        /// <summary>
        /// Reference line at Z 0 from x 0 to 10, settlement -1 at x 5: the curve dips to -1. With
        /// the profile cleared, the curve is the reference line again.
        /// </summary>
        [Test]
        public void ClearedProfileGivesTheReferenceLine()
        {
            var reference = new GeometryPointString();
            reference.Points.Add(new GeometryPoint(0, 0, 0));
            reference.Points.Add(new GeometryPoint(10, 0, 0));
            var curve = new SettlementCurve(reference);
            try
            {
                curve.SetRelativePoints(new[] { new GeometryPoint(2, 0, 0), new GeometryPoint(5, 0, -1), new GeometryPoint(8, 0, 0) });
                Assert.AreEqual(-1.0, curve.AbsolutePoints.Points.Min(p => p.Z));

                curve.ClearRelativePoints();
                Assert.AreEqual(new[] { 0.0, 10.0 }, curve.AbsolutePoints.Points.Select(p => p.X).ToArray());
                Assert.IsTrue(curve.AbsolutePoints.Points.All(p => p.Z == 0));
            }
            finally
            {
                curve.Dispose();
            }
        }
    }
}
