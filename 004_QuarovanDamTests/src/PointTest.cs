/*
 * Tests GeometryPoint.LocationEquals. It covers a point compared with itself and two separate
 * points with equal coordinates. One case changes every coordinate by 0.001 and expects false.
 * Three cases set only one coordinate and leave the other two at their defaults.
 */
using Quarovan.Geometry;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// Unit tests for point
    /// </summary>
    [TestFixture]
    public class PointTest
    {
        #region Test methods

        [Test]
        public void PointsAreEqualsWhenHavingOfInstance()
        {
            var point1 = new GeometryPoint {X = 1.002, Y = 14.22, Z = 23.563};

            // Same reference, not a copy, so LocationEquals compares the point with itself.
            var point2 = point1;
            Assert.IsTrue(point1.LocationEquals(point2));
        }

        [Test]
        public void PointsAreEqualWhenHavingSameValues()
        {
            var point1 = new GeometryPoint {X = 1.002, Y = 14.22, Z = 23.563};
            // A distinct instance with identical values, so the result cannot rest on reference
            // identity.
            var point2 = new GeometryPoint {X = 1.002, Y = 14.22, Z = 23.563};

            Assert.IsTrue(point1.LocationEquals(point2));
        }

        [Test]
        public void PointsAreEqualWhenHavingSameValuesUsingEqualityOperator()
        {
            var point1 = new GeometryPoint {X = 1.002, Y = 14.22, Z = 23.563};
            var point2 = new GeometryPoint {X = 1.002, Y = 14.22, Z = 23.563};

            // Like the previous test, equality is checked through LocationEquals; no operator is
            // called.
            Assert.IsTrue(point1.LocationEquals(point2));
        }

        [Test]
        public void PointsAreNotEqualWhenHavingSameValuesUsingInvertedEqualityOperator()
        {
            var point1 = new GeometryPoint {X = 1.002, Y = 14.22, Z = 23.563};
            // Every coordinate differs by only 0.001, and LocationEquals is still expected to
            // return false.
            var point2 = new GeometryPoint {X = 1.003, Y = 14.23, Z = 23.562};

            Assert.IsFalse(point1.LocationEquals(point2));
        }

        [Test]
        public void PointsAreEqualWhenHavingSameXValues()
        {
            // Only X is set, so Y and Z keep their default values on both points and match as
            // well.
            var point1 = new GeometryPoint {X = 1.002};
            var point2 = new GeometryPoint {X = 1.002};

            Assert.IsTrue(point1.LocationEquals(point2));
        }

        [Test]
        public void PointsAreEqualWhenHavingSameYValues()
        {
            var point1 = new GeometryPoint {Y = 14.22};
            var point2 = new GeometryPoint {Y = 14.22};

            Assert.IsTrue(point1.LocationEquals(point2));
        }

        [Test]
        public void PointsAreEqualWhenHavingSameZValues()
        {
            var point1 = new GeometryPoint {Z = 23.563};
            var point2 = new GeometryPoint {Z = 23.563};

            Assert.IsTrue(point1.LocationEquals(point2));
        }

        #endregion
    }
}
