using NUnit.Framework;
using Quarovan.Geometry;
using Quarovan.Geotechnics;

namespace Quarovan.Dam.Tests.Geotechnics
{
    [TestFixture]
    public class WaternetTests
    {
        private static T Line<T>(double z) where T : GeometryPointString, new()
        {
            var line = new T();
            line.Points.Add(new GeometryPoint(0, 0, z));
            line.Points.Add(new GeometryPoint(40, 0, z));
            return line;
        }

        /// <summary>
        /// Phreatic line at 2, a waternet line at -5 with head 5 and one at -10 without a head line.
        /// On the line without head (z -10) it is passed over: the head of the line above, 5, gives
        /// (5 + 10) * 9.81. Above all lines (z 3) the line below gives the head: (5 - 3) * 9.81.
        /// </summary>
        [Test]
        public void PressureFromPiezoLevelLinesSkipsLineWithoutHeadAndUsesLineBelow()
        {
            var waternet = new Waternet { PhreaticLine = Line<PhreaticLine>(2) };
            var head = Line<HeadLine>(5);
            var withHead = Line<WaternetLine>(-5);
            withHead.HeadLine = head;
            waternet.HeadLineList.Add(head);
            waternet.WaternetLineList.Add(withHead);
            waternet.WaternetLineList.Add(Line<WaternetLine>(-10));

            Assert.AreEqual(147.15, waternet.PorePressureFromPiezoLevelLines(20, -10), 1e-6);
            Assert.AreEqual(19.62, waternet.PorePressureFromPiezoLevelLines(20, 3), 1e-6);
        }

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
