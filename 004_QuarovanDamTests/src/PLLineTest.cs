using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Geometry;
using System.Linq;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// Test-class for the PLLine class
    /// </summary>
    [TestFixture]
    public class PLLineTest
    {
        /// <summary>
        /// Test fixture setup.
        /// </summary>
        [TestFixtureSetUp]
        public void TestFixtureSetup()
        {
        }

        /// <summary>
        /// Test setup.
        /// </summary>
        [SetUp]
        public void TestSetup()
        {
        }

        /// <summary>
        /// Testmethod to create a new PLLine
        /// </summary>
        [Test]
        public void TestCreate()
        {
            PLLine line = new PLLine();
            Assert.IsNotNull(line);
        }

        /// <summary>
        /// Test method.
        /// </summary>
        [Test]
        public void TestPointEqualsWithTolerance()
        {
            var lineOne = new PLLinePoint(1.1, 2.1);
            var lineTwo = new PLLinePoint(1.1, 2.100001);
            // The two points differ by 0.000001 in Z, which is inside a tolerance of 0.0001 but
            // outside 0.0000001.
            Assert.IsTrue(lineTwo.LocationEquals(lineOne, 0.0001));
            Assert.IsFalse(lineTwo.LocationEquals(lineOne, 0.0000001));
        }

        /// <summary>
        /// Test method.
        /// </summary>
        [Test]
        public void GetPointSegmentBetweenReturnsCorrectPoints()
        {
            var pl = new PLLine();
            pl.Points.Add(new PLLinePoint { X = 0.4, Z = 0.9 });
            pl.Points.Add(new PLLinePoint { X = 1, Z = 1 });
            pl.Points.Add(new PLLinePoint { X = 2, Z = 3 });
            pl.Points.Add(new PLLinePoint { X = 4, Z = 5 });
            pl.Points.Add(new PLLinePoint { X = 10, Z = 12 });
            pl.Points.Add(new PLLinePoint { X = 13, Z = 13 });

            // xstart and xend on a point.
            var points = pl.GetPointSegmentBetween(0.4, 13);
            // With start and end on the first and last points, 4 points are returned out of 6, so
            // the end points are not counted.
            Assert.AreEqual(4, points.Count());
            // xstart and xend between two points.
            points = pl.GetPointSegmentBetween(0.6, 11);
            // Start 0.6 and end 11 fall between points; the four points at X = 1, 2, 4 and 10 lie
            // strictly inside.
            Assert.AreEqual(4, points.Count());
            // xstart and equals xend
            points = pl.GetPointSegmentBetween(10, 10);
            // An empty range returns no points even when it coincides with an existing point.
            Assert.AreEqual(0, points.Count());
            // xstart and xend after the line
            points = pl.GetPointSegmentBetween(15, 16);
            // A range beyond the last point returns an empty sequence rather than throwing.
            Assert.AreEqual(0, points.Count());
        }

        /// <summary>
        /// Test method.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Test the method to determine if a point is above, below or on a certain PLLine
        /// </para>
        /// 
        /// <para>
        /// Schematic representation of the test situation. PLLine is represented as a horizontal line.
        /// PointAbove, PointBelow, PointOn represents the possible xz positions of a point.
        /// 
        /// PointOn1, PointOn2 and PointOn3 represent the possible xz positions of a point outside the PLLines. 
        /// 
        /// |-------------------> PLLine
        /// |            |-|-|
        /// | PointAbove PointOn3 PointOn2
        /// |            |--->
        /// </para>
        /// </remarks>
        [Test]
        public void TestPositionXzOfPointRelatedToPLLine()
        {
            PLLine pl = new PLLine();
            pl.Points.Add(new PLLinePoint { X = 0, Z = 0 });
            pl.Points.Add(new PLLinePoint { X = 10, Z = 0 });
            //determine if the point is above the line
            GeometryPoint pointAbove = new GeometryPoint { X = 1, Y = 0, Z = 1 };
            // The line runs from X = 0 to X = 10 at Z = 0, so X = 1 lies within its extent and
            // only Z decides the position.
            Assert.IsTrue(pl.PositionXzOfPointRelatedToPLLine(pointAbove) == PLLinePointPositionXzType.Above);
            //determine if the point is below the line
            GeometryPoint pointBelow = new GeometryPoint { X = 1, Y = 0, Z = -1 };
            Assert.IsTrue(pl.PositionXzOfPointRelatedToPLLine(pointBelow) == PLLinePointPositionXzType.Below);
            //determine if the point is on the line
            GeometryPoint pointOn = new GeometryPoint { X = 1, Y = 0, Z = 0 };
            Assert.IsTrue(pl.PositionXzOfPointRelatedToPLLine(pointOn) == PLLinePointPositionXzType.PointOnLine);
            //determine if a point above the level of the line but beyond its end is outside
            GeometryPoint pointOn1 = new GeometryPoint { X = 100, Y = 0, Z = 1 };
            // Points past the line's X extent are Outside whatever their Z, above, below or level
            // with the line.
            Assert.IsTrue(pl.PositionXzOfPointRelatedToPLLine(pointOn1) == PLLinePointPositionXzType.Outside);
            //determine if a point below the level of the line but beyond its end is outside
            GeometryPoint pointOn2 = new GeometryPoint { X = 100, Y = 0, Z = -1 };
            Assert.IsTrue(pl.PositionXzOfPointRelatedToPLLine(pointOn2) == PLLinePointPositionXzType.Outside);
            //determine if a point at the level of the line but beyond its end is outside
            GeometryPoint pointOn3 = new GeometryPoint { X = 100, Y = 0, Z = 0 };
            Assert.IsTrue(pl.PositionXzOfPointRelatedToPLLine(pointOn3) == PLLinePointPositionXzType.Outside);            
        }
    }
}
