using System.Linq;
using NUnit.Framework;
using Quarovan.Geographic;

namespace Quarovan.Dam.Tests.Geometry
{
    [TestFixture]
    public class GeographicTests
    {
        /// <summary>
        /// LINESTRING(0 0,3 4,3 10) reads as three points; its length is 5 (3-4-5 triangle) + 6 = 11,
        /// and writing it gives the same text back. POINT(1.5 -2) is a one-point list.
        /// </summary>
        [Test]
        public void WktReadAndWritten()
        {
            var line = new GeographicString { PointsWKT = "LINESTRING(0 0,3 4,3 10)" };
            Assert.AreEqual(3, line.Points.Count);
            Assert.AreEqual(11.0, line.Length, 1e-9);
            Assert.AreEqual("LINESTRING(0 0,3 4,3 10)", line.PointsWKT);

            var point = WKTSupport.GetGeographic("POINT (1.5 -2)").Single();
            Assert.AreEqual(1.5, point.X);
            Assert.AreEqual(-2.0, point.Y);
        }

        /// <summary>
        /// From (0,0), the points (3,4), (1,1) and (-6,8) lie at 5, 1.414 and 10: the nearest is
        /// (1,1), the two nearest are (1,1) then (3,4). The distance to the string (10,0)-(10,10)
        /// through its points is the one to (10,0): 10.
        /// </summary>
        [Test]
        public void NearestPointsAndDistances()
        {
            var origin = new GeographicPoint(0, 0);
            var points = new[] { new GeographicPoint(3, 4), new GeographicPoint(1, 1), new GeographicPoint(-6, 8) }.ToList();
            Assert.AreSame(points[1], GeographicUtils.GetNearestPoint(origin, points));
            CollectionAssert.AreEqual(new[] { points[1], points[0] }, GeographicUtils.GetNNearestGeographicPoints(origin, points, 2));
            Assert.AreEqual(5.0, GeographicUtils.GetDistance(0, 0, 3, 4), 1e-9);
            var line = new GeographicString(new IGeographicPoint[] { new GeographicPoint(10, 0), new GeographicPoint(10, 10) });
            Assert.AreEqual(10.0, GeographicUtils.GetMinimumDistanceToPointInGeoString(0, 0, line), 1e-9);
        }

        /// <summary>
        /// Unknown feature types are refused.
        /// </summary>
        [Test]
        public void UnsupportedWktThrows()
        {
            Assert.Throws<System.Exception>(() => WKTSupport.GetGeographic("POLYGON((0 0,1 0,1 1,0 0))"));
        }
    }
}
