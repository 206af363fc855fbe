using System;
using System.Linq;
using NUnit.Framework;
using Quarovan.Geometry;
using Quarovan.Mathematics;

namespace Quarovan.Dam.Tests.Geometry
{
    [TestFixture]
    public class GeometryTests
    {
        private static GeometryPointString CreateString(params double[] xz)
        {
            var line = new GeometryPointString();
            for (var i = 0; i < xz.Length; i += 2)
            {
                line.Points.Add(new GeometryPoint(xz[i], 0, xz[i + 1]));
            }
            return line;
        }

        /// <summary>
        /// Line (0,0) (10,5) (20,5) (30,-5).
        /// Z at 4: 0 + 4/10 * 5 = 2. Z at 25: 5 + 5/10 * (-10) = 0. Outside [0, 30]: NaN.
        /// X at level 2.5, searching from 0: first segment, 2.5/5 * 10 = 5; from 10 on: third segment,
        /// 20 + (5 - 2.5)/10 * 10 = 22.5. Level 6 is never reached: NaN.
        /// </summary>
        [Test]
        public void PointStringInterpolatesZAtXAndXAtZ()
        {
            var line = CreateString(0, 0, 10, 5, 20, 5, 30, -5);
            Assert.AreEqual(2.0, line.GetZAtX(4), 1e-9);
            Assert.AreEqual(0.0, line.GetZAtX(25), 1e-9);
            Assert.IsNaN(line.GetZAtX(-1));
            Assert.IsNaN(line.GetZAtX(31));
            Assert.AreEqual(5.0, line.GetXAtZ(2.5, 0), 1e-9);
            Assert.AreEqual(22.5, line.GetXAtZ(2.5, 10), 1e-9);
            Assert.IsNaN(line.GetXAtZ(6, double.MinValue));
            Assert.AreEqual(-5.0, line.GetMinZ());
            Assert.AreEqual(30.0, line.GetMaxX());
        }

        /// <summary>
        /// Points at x 5, 0, 10, 5, 8 sorted give 0, 5, 5, 8, 10 (equal x keep their order); removing
        /// the non-ascending ones drops the second 5, leaving 0, 5, 8, 10.
        /// GetPointAt finds (8, 1) within 0.001 and nothing at (8, 2).
        /// </summary>
        [Test]
        public void PointStringSortsAndDropsNonAscendingPoints()
        {
            var line = CreateString(5, 1, 0, 0, 10, 3, 5, 2, 8, 1);
            var secondFive = line.Points[3];
            line.SortPointsByXAscending();
            CollectionAssert.AreEqual(new[] { 0.0, 5, 5, 8, 10 }, line.Points.Select(p => p.X).ToArray());
            line.RemoveNonAscendingPointsOnSurfaceLine();
            CollectionAssert.AreEqual(new[] { 0.0, 5, 8, 10 }, line.Points.Select(p => p.X).ToArray());
            CollectionAssert.DoesNotContain(line.Points, secondFive);
            Assert.AreSame(line.Points[2], line.GetPointAt(8.0004, 1));
            Assert.IsNull(line.GetPointAt(8, 2));
        }

        /// <summary>
        /// A horizontal line at z = 1 from x -5 to 15 crosses the square (0,0)-(10,0)-(10,10)-(0,10),
        /// closing edge included, at (0,1) and (10,1); a line at z = 20 misses it.
        /// </summary>
        [Test]
        public void PointStringIntersectsClosedPointList()
        {
            var square = CreateString(0, 0, 10, 0, 10, 10, 0, 10).Points;
            var crossings = CreateString(-5, 1, 15, 1).IntersectionXzPointsWithGeometryPointList(square)
                                                      .OrderBy(p => p.X).ToList();
            Assert.AreEqual(2, crossings.Count);
            Assert.AreEqual(0.0, crossings[0].X, 1e-9);
            Assert.AreEqual(1.0, crossings[0].Z, 1e-9);
            Assert.AreEqual(10.0, crossings[1].X, 1e-9);
            Assert.IsEmpty(CreateString(-5, 20, 15, 20).IntersectionXzPointsWithGeometryPointList(square));
        }

        /// <summary>
        /// Segments (0,0)-(4,4) and (0,4)-(4,0) cross at (2,2); (0,0)-(1,1) and (3,0)-(4,1) are
        /// parallel and do not.
        /// </summary>
        [Test]
        public void SegmentIntersection()
        {
            var crossing = new double[2];
            Assert.IsTrue(GeometryData.CheckIfIntersect(new[] { 0.0, 0 }, new[] { 4.0, 4 }, new[] { 0.0, 4 }, new[] { 4.0, 0 }, ref crossing));
            Assert.AreEqual(2.0, crossing[0], 1e-9);
            Assert.AreEqual(2.0, crossing[1], 1e-9);
            Assert.IsFalse(GeometryData.CheckIfIntersect(new[] { 0.0, 0 }, new[] { 1.0, 1 }, new[] { 3.0, 0 }, new[] { 4.0, 1 }, ref crossing));
        }

        private static GeometryData CreateBlock(double left, double bottom, double right, double top)
        {
            var data = new GeometryData();
            var p1 = data.CreatePoint(new Point3D(left, 0, bottom), true);
            var p2 = data.CreatePoint(new Point3D(right, 0, bottom), true);
            var p3 = data.CreatePoint(new Point3D(right, 0, top), true);
            var p4 = data.CreatePoint(new Point3D(left, 0, top), true);
            data.CreateCurve(null, p1, p2);
            data.CreateCurve(null, p2, p3);
            data.CreateCurve(null, p3, p4);
            data.CreateCurve(null, p4, p1);
            return data;
        }

        /// <summary>
        /// Four curves around the rectangle x 0..10, z -5..0 form one loop and one surface of area
        /// 10 * 5 = 50. (5, -2) lies inside, (12, -2) outside. The top of the geometry runs from (0,0)
        /// to (10,0); the surface height at x 3 is 0. The loop runs clockwise, so its bottom is walked
        /// from (10,-5) to (0,-5) and then reversed to run left to right.
        /// </summary>
        [Test]
        public void CurvesAroundRectangleBecomeOneSurface()
        {
            var data = CreateBlock(0, -5, 10, 0);
            data.RegenerateGeometry();
            Assert.AreEqual(1, data.Surfaces.Count);
            var surface = data.Surfaces[0];
            Assert.AreEqual(4, surface.OuterLoop.CurveList.Count);
            Assert.IsTrue(surface.OuterLoop.IsLoop());
            Assert.AreEqual(50.0, surface.OuterLoop.Area(), 1e-9);
            Assert.IsTrue(surface.ContainsPoint(new Point3D(5, 0, -2), 0));
            Assert.IsFalse(surface.ContainsPoint(new Point3D(12, 0, -2), 0));
            CollectionAssert.AreEqual(new[] { 0.0, 10 }, data.SurfaceLine.Points.Select(p => p.X).ToArray());
            Assert.AreEqual(0.0, data.GetSurfaceHeight(3), 1e-9);
            CollectionAssert.AreEqual(new[] { 0.0, 10 }, surface.DetermineTopGeometrySurface().Points.Select(p => p.X).ToArray());
            var bottom = surface.DetermineBottomGeometrySurface().Points;
            CollectionAssert.AreEqual(new[] { 0.0, 10 }, bottom.Select(p => p.X).ToArray());
            Assert.AreEqual(-5.0, bottom[0].Z);
        }

        /// <summary>
        /// A horizontal curve at z -2 from x -1 to 11 crosses both sides of the rectangle x 0..10,
        /// z -5..0. Regeneration splits the sides and the new curve at (0,-2) and (10,-2) and finds
        /// two surfaces of 10 * 2 = 20 and 10 * 3 = 30. The loose ends outside stay curves of no
        /// surface, and DeleteLooseCurves removes them.
        /// </summary>
        [Test]
        public void CrossingCurveSplitsSurfaceInTwo()
        {
            var data = CreateBlock(0, -5, 10, 0);
            var a = data.CreatePoint(new Point3D(-1, 0, -2), true);
            var b = data.CreatePoint(new Point3D(11, 0, -2), true);
            data.CreateCurve(null, a, b);
            data.RegenerateGeometry();
            var areas = data.Surfaces.Select(s => s.OuterLoop.Area()).OrderBy(x => x).ToArray();
            Assert.AreEqual(2, areas.Length);
            Assert.AreEqual(20.0, areas[0], 1e-6);
            Assert.AreEqual(30.0, areas[1], 1e-6);
            Assert.IsNotNull(data.Points.FirstOrDefault(p => Math.Abs(p.X - 10) < 1e-6 && Math.Abs(p.Z + 2) < 1e-6));
            data.DeleteLooseCurves();
            Assert.IsFalse(data.Curves.Any(c => c.HeadPoint.X < 0 || c.EndPoint.X < 0 || c.HeadPoint.X > 10 || c.EndPoint.X > 10));
        }

        /// <summary>
        /// The loop (0,0) (4,0) (4,3) (0,3): the shoelace sum 0 + 12 + 12 + 0 = 24 is twice the area,
        /// so the area is 12. Points on the edge count as inside, (2, 3.5) is outside.
        /// </summary>
        [Test]
        public void PointInLoop()
        {
            var p = new[] { new GeometryPoint(0, 0, 0), new GeometryPoint(4, 0, 0), new GeometryPoint(4, 0, 3), new GeometryPoint(0, 0, 3) };
            var loop = new GeometryLoop();
            for (var i = 0; i < 4; i++)
            {
                loop.CurveList.Add(new GeometryCurve(p[i], p[(i + 1) % 4]));
            }
            Assert.AreEqual(12.0, loop.Area(), 1e-9);
            Assert.IsTrue(loop.IsPointInLoopArea(new GeometryPoint(2, 0, 1)));
            Assert.IsTrue(loop.IsPointInLoopArea(new GeometryPoint(4, 0, 1)));
            Assert.IsFalse(loop.IsPointInLoopArea(new GeometryPoint(2, 0, 3.5)));
        }

        private class AttachedPoints : IHasGeometryPointStringAttachedPoints
        {
            public GeometryPoint[] GetGeometryPointStringAttachedPoints() => new[] { new GeometryPoint(5, 0, 0) };
        }

        /// <summary>
        /// A points provider added before any surface line provider is set is taken without an error.
        /// </summary>
        [Test]
        public void AttacherTakesPointsBeforeItsSurfaceLine()
        {
            var attacher = new GeometryPointStringAttacher();
            try
            {
                var provider = new AttachedPoints();
                attacher.PointsProviders.Add(provider);
                CollectionAssert.Contains(attacher.PointsProviders, provider);
            }
            finally
            {
                attacher.Dispose();
            }
        }
    }
}
