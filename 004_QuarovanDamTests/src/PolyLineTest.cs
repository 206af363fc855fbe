using System;
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Geometry;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// Test uitvoeren
    /// </summary>
    [TestFixture]
    public class PolyLineTest
    {
        /// <summary>
        /// Perform fixture setup for classtests
        /// </summary>
        [TestFixtureSetUp]
        public void FixtureSetup()
        {
        }

        /// <summary>
        /// test when line has no points on creation, the line should not exist
        /// </summary>
        [Test]
        public void LineWithoutPointsShouldNotExist()
        {
            PolyLine<GeometryPoint> polyline = new PolyLine<GeometryPoint>();
            Assert.IsFalse(polyline.Exists());
        }
        /// <summary>
        /// test when line has one point on creation, the line should not exist
        /// </summary>
        [Test]
        public void LineWithOnePointShouldNotExist()
        {
            PolyLine<GeometryPoint> polyline = new PolyLine<GeometryPoint>();
            polyline.Points.Add(new GeometryPoint());
            Assert.IsFalse(polyline.Exists());
        }
        /// <summary>
        /// test when line has more than one point on creation, the line should exist
        /// </summary>
        [Test]
        public void LineWithTwoPointsShouldExist()
        {
            PolyLine<GeometryPoint> polyline = new PolyLine<GeometryPoint>();
            polyline.Points.Add(new GeometryPoint());
            // The second point gets X = 1 so the two points differ. Two distinct points are the
            // minimum for Exists to return true.
            polyline.Points.Add(new GeometryPoint { X = 1 });
            Assert.IsTrue(polyline.Exists());
        }
        /// <summary>
        /// test a line where the x values get bigger left to right
        /// </summary>
        [Test]
        public void CheckIfLineWithAscendingXIsEvaluatedCorrectlyAsAscending()
        {
            PolyLine<GeometryPoint> polyline = CreateStrictAscendingPolyLine();
            Assert.IsTrue(polyline.IsXAscending());
        }
        /// <summary>
        /// test a line where the x values get not strictly bigger left to right
        /// so the line has a constant x segment.
        /// </summary>
        [Test]
        public void CheckIfLineWithNotStrictAscendingXIsEvaluatedCorrectlyAsAscending()
        {
            PolyLine<GeometryPoint> polyline = CreateNotStrictAscendingPolyLine();
            // A repeated x value (two points at x = 3) still counts as ascending, because
            // IsXAscending allows equal neighbours.
            Assert.IsTrue(polyline.IsXAscending());
        }
        /// <summary>
        /// test a line where the x values get not strictly bigger left to right
        /// </summary>
        [Test]
        public void CheckIfLineWithNotStrictAscendingXIsEvaluatedCorrectlyAsNotStrictAscending()
        {
            PolyLine<GeometryPoint> polyline = CreateNotStrictAscendingPolyLine();
            // IsXStrictAscending rejects the same line, because each x must be greater than the
            // one before it.
            Assert.IsFalse(polyline.IsXStrictAscending());
        }
        /// <summary>
        /// test a line where the x values go back
        /// and is not to be called Ascending.
        /// </summary>
        [Test]
        public void CheckIfLineWithNotAscendingXIsEvaluatedCorrectlyAsNotAscending()
        {
            PolyLine<GeometryPoint> polyline = CreateNotAscendingPolyLine();
            Assert.IsFalse(polyline.IsXAscending());
        }
        /// <summary>
        /// Test if an exception is thrown when YFromX is called 
        /// on a Polyline with x values that go back.
        /// </summary>
        [Test]
        [ExpectedException(typeof(PolyLineException))]
        public void ThrowsExceptionOnNotStrictAscendingXPolylineYFromXCalculation()
        {
            PolyLine<GeometryPoint> polyline = CreateNotAscendingPolyLine();
            // The x values go 0, 3, 1, so interpolation has no single segment to use. YFromX must
            // throw PolyLineException here rather than return a value.
            polyline.YFromX(1);
        }
        /// <summary>
        /// Calculate Y from X
        /// </summary>
        [Test]
        public void CheckIfYFromXEvaluatesCorrectly()
        {
            PolyLine<GeometryPoint> polyline = CreateStrictAscendingPolyLine();
            const double delta = 0.0001;
            // The points are (-1,0), (3,10), (6,7). At x = 1 the slope is 10 / 4 = 2.5, so y = 0 +
            // 2 * 2.5 = 5. At x = 4 the slope is -1, so y = 10 - 1 = 9.
            Assert.AreEqual(5, polyline.YFromX(1), delta);
            Assert.AreEqual(9, polyline.YFromX(4), delta);
        }
        /// <summary>
        /// Calculate Y from X with X value outside its bounds
        /// </summary>
        [Test]
        public void CheckIfYFromXEvaluatesCorrectlyWithOutOfBoundsXValues()
        {
            PolyLine<GeometryPoint> polyline = CreateStrictAscendingPolyLine();
            const double delta = 0.0001;
            // Outside the x range no extrapolation is done. x = -3 gives the first point's y (0),
            // and x = 10 gives the last point's y (7).
            Assert.AreEqual(0, polyline.YFromX(-3), delta);
            Assert.AreEqual(7, polyline.YFromX(10), delta);
        }

        /// <summary>
        /// Calculate Y from X on a line with a constant x segment
        /// </summary>
        [Test]
        public void CheckIfYFromXEvaluatesCorrectlyWithNotStrictAscendingPolyLine()
        {            
            PolyLine<GeometryPoint> polyline = CreateNotStrictAscendingPolyLine();
            const double delta = 0.0001;
            Assert.AreEqual(5, polyline.YFromX(1), delta);
            // At the vertical step x = 3 holds both y = 10 and y = 6. The expected 10 means the
            // first point at that x is the one returned.
            Assert.AreEqual(10, polyline.YFromX(3), delta);
        }

        /// <summary>
        /// The Equals-method returns false when lines are unequal
        /// </summary>
        [Test]
        public void EqualsReturnsFalseWithUnequalLines()
        {
            PolyLine<GeometryPoint> polyline1 = CreateStrictAscendingPolyLine();
            PolyLine<GeometryPoint> polyline2 = CreateNotStrictAscendingPolyLine();
            // The lines differ in point count (3 against 4), so Equals must compare contents and
            // not only the type.
            Assert.IsFalse(polyline1.Equals(polyline2));
        }
        /// <summary>
        /// The deleteCoinsidingPoints-method deletes a point that exists more than one time in the polyLine.
        /// </summary>
        [Test]
        public void CheckIfDeleteCoinsidingPointsReturnsLessPoints()
        {
            PolyLine<GeometryPoint> polyline1 = CreateStrictAscendingPolyLine();
            // The first point is appended again as the same instance. The line now has one
            // coinciding point, and removing it must leave exactly one point fewer.
            polyline1.Points.Add(polyline1.Points[0]);
            int count = polyline1.Points.Count;
            polyline1.DeleteCoinsidingPoints();
            Assert.AreEqual(count - 1, polyline1.Points.Count);
        }
        /// <summary>
        /// The Equals-method returns true when lines are equal
        /// </summary>
        [Test]
        public void EqualsReturnsTrueWithEqualLines()
        {
            PolyLine<GeometryPoint> polyline1 = CreateStrictAscendingPolyLine();
            PolyLine<GeometryPoint> polyline2 = CreateStrictAscendingPolyLine();
            // both point and both polyline equals are performed for the equality of the PolyLines
            Assert.IsTrue(polyline1.Equals(polyline2));
        }

        /// <summary>
        /// Test IntersectionPointsXZWithLineXZ - one intersectionpoint
        /// </summary>
        [Test]
        public void TestOnePointIntersectionPointsXzWithLineXz()
        {
            PolyLine<GeometryPoint> polyline = CreateIntersectPolyLine();
            // polyline is: (-10,0), (0,0), (2,-2), (10,-2), (12, 0)
            Line testLine = new Line { BeginPoint = new GeometryPoint(-5,0,-1), EndPoint = new GeometryPoint(5,0,-1) };

            IList<GeometryPoint> points = polyline.IntersectionPointsXzWithLineXz(testLine);
            
            // The test line lies at z = -1 from x = -5 to 5. Only segment (0,0)-(2,-2) reaches z =
            // -1 in that range, at x = 1.
            Assert.IsTrue(points.Count == 1);
            Assert.AreEqual(points[0].X, 1, 0.001);
            Assert.AreEqual(points[0].Z, -1, 0.001);
        }

        /// <summary>
        /// Test IntersectionPointsXZWithLineXZ - No intersectionpoint
        /// </summary>
        [Test]
        public void TestNoPointIntersectionPointsXzWithLineXz()
        {
            PolyLine<GeometryPoint> polyline = CreateIntersectPolyLine();
            // polyline is: (-10,0), (0,0), (2,-2), (10,-2), (12, 0)

            
            Line testLine = new Line { BeginPoint = new GeometryPoint(-5, 0, -1), EndPoint = new GeometryPoint(-3,0, -1) };

            IList<GeometryPoint> points = polyline.IntersectionPointsXzWithLineXz(testLine);
            
            // Between x = -5 and -3 the profile stays at z = 0, so a line at z = -1 never meets it
            // and the result is empty, not null.
            Assert.IsTrue(points.Count == 0);
            
        }

        /// <summary>
        /// Test IntersectionPointsXZWithLineXZ - Two intersectionpoints
        /// </summary>
        [Test]
        public void TestTwoPointIntersectionPointsXzWithLineXz()
        {
            PolyLine<GeometryPoint> polyline = CreateIntersectPolyLine();
            // polyline is: (-10,0), (0,0), (2,-2), (10,-2), (12, 0)
            Line testLine = new Line { BeginPoint = new GeometryPoint(-5, 0, -1), EndPoint = new GeometryPoint(15, 0, -1) };

            IList<GeometryPoint> points = polyline.IntersectionPointsXzWithLineXz(testLine);
            
            // Extending the line to x = 15 also crosses segment (10,-2)-(12,0) at x = 11. The
            // points are expected in order along the profile, x = 1 first.
            Assert.IsTrue(points.Count == 2);
            Assert.AreEqual(points[0].X, 1, 0.001);
            Assert.AreEqual(points[0].Z, -1, 0.001);
            Assert.AreEqual(points[1].X, 11, 0.001);
            Assert.AreEqual(points[1].Z, -1, 0.001);
        }
        /// <summary>
        /// Creates a line where x is always incrementing
        /// </summary>
        private PolyLine<GeometryPoint> CreateStrictAscendingPolyLine()
        {
            return new PolyLine<GeometryPoint>
                       {
                           Points =
                               {                                   
                                   new GeometryPoint
                                       {
                                           // Y is left at its default, so this point sits at
                                           // (-1,0). The expected YFromX values depend on that y
                                           // being 0.
                                           X = -1
                                       },
                                   new GeometryPoint
                                       {
                                           X = 3,
                                           Y = 10
                                       },
                                   new GeometryPoint
                                       {
                                           X = 6,
                                           Y = 7
                                       }
                               }
                       };
        }
        /// <summary>
        /// Creates a line where x values goes back 
        /// </summary>
        private PolyLine<GeometryPoint> CreateNotAscendingPolyLine()
        {
           return new PolyLine<GeometryPoint>
                       {
                           Points =
                               {                                   
                                  GeometryPoint.CreateNewXYPoint(0,0),                                                                    
                                  GeometryPoint.CreateNewXYPoint(3,10),
                                  GeometryPoint.CreateNewXYPoint(1,20),
                               }
                       };
        }

        /// <summary>
        /// Creates a polyline (profile) to test the intersetion of lines. 
        /// </summary>
        private PolyLine<GeometryPoint> CreateIntersectPolyLine()
        {
            return new PolyLine<GeometryPoint>
            {
                Points =
                    {
                        GeometryPoint.CreateNewXZPoint(-10, 0),
                        GeometryPoint.CreateNewXZPoint(0, 0),
                        GeometryPoint.CreateNewXZPoint(2, -2),
                        GeometryPoint.CreateNewXZPoint(10, -2),
                        GeometryPoint.CreateNewXZPoint(12, 0)
                    }
            };
        }

        /// <summary>
        /// Create a line with
        /// ascending x values until the third point.
        /// For this point the x value stays constant,
        /// after which the x values ascend again.
        /// </summary>
        private PolyLine<GeometryPoint> CreateNotStrictAscendingPolyLine()
        {
            return new PolyLine<GeometryPoint>
                       {
                           Points =
                               {
                                   new GeometryPoint
                                       {
                                           // Y defaults to 0 here as well, so the first two points
                                           // match the strict line and the interpolation at x = 1
                                           // still gives 5.
                                           X = -1
                                       },
                                   new GeometryPoint
                                       {
                                           X = 3,
                                           Y = 10
                                       },
                                   new GeometryPoint
                                       {
                                           X = 3,
                                           Y = 6
                                       },
                                   new GeometryPoint
                                       {
                                           X = 6,
                                           Y = 7
                                       }
                               }
                       };
        }

        /// <summary>
        /// Perform fixture teardown for classtests
        /// </summary>        
        [TestFixtureTearDown]
        public void FixtureTearDown()
        {
        }
    }
}
