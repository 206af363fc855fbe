using NUnit.Framework;
using Quarovan.Geometry;
using Quarovan.Geotechnics;

namespace Quarovan.Dam.Tests.Geotechnics
{
    [TestFixture]
    public class WaternetTests
    {
        /// <summary>
        /// Head lines A (p, q) and B (p, r, s) share p. Deleting p leaves A one point, so A goes;
        /// B, next in the list, loses p too and keeps r and s.
        /// </summary>
        [Test]
        public void DeletedPointLeavesEveryHeadLine()
        {
            using (var model = new GeotechnicsModel { Geometry = new GeometryData() })
            {
                var p = new GeometryPoint(0, 0, 1);
                var a = new HeadLine();
                a.Points.Add(p);
                a.Points.Add(new GeometryPoint(10, 0, 1));
                var b = new HeadLine();
                b.Points.Add(p);
                b.Points.Add(new GeometryPoint(5, 0, 2));
                b.Points.Add(new GeometryPoint(10, 0, 2));
                model.CurrentWaternet.AddHeadLineList(a);
                model.CurrentWaternet.AddHeadLineList(b);

                model.Remove(p, true);

                CollectionAssert.AreEqual(new[] { b }, model.CurrentWaternet.HeadLineList);
                Assert.AreEqual(2, b.Points.Count);
                CollectionAssert.DoesNotContain(b.Points, p);
            }
        }
    }
}
