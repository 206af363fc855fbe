using Quarovan.Standard.Extensions;
using System;

namespace Quarovan.Mathematics
{
    /// <summary>
    /// Class to define a 2d-point
    /// </summary>
    public class Point2D
    {
        /// <summary>
        /// The epsilon used for testing equality of doubles (1e-10).
        /// </summary>
        public const double Epsilon = 1e-10;

        /// <summary>
        /// Initializes a new instance of the <see cref="Point2D"/> class. Sets the point to (0,0).
        /// </summary>
        public Point2D()
        {
            // Point2D is mutable: Init and Add change this instance, while the operators return
            // new points.
            X = 0.0;
            Y = 0.0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point2D"/> class.
        /// </summary>
        /// <param name="aX">A X-value.</param>
        /// <param name="aY">A y-value.</param>
        public Point2D(double aX, double aY)
        {
            X = aX;
            Y = aY;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point2D"/> class.
        /// </summary>
        /// <param name="aValue1">A value.</param>
        /// <param name="aPoint1">A point.</param>
        /// <param name="aValue2">A value.</param>
        /// <param name="aPoint2">A point.</param>
        public Point2D(double aValue1, Point2D aPoint1, double aValue2, Point2D aPoint2)
        {
            // Weighted sum of two points. Weights 0.5 and 0.5 give the midpoint, so (0,0) and
            // (2,4) give (1,2).
            X = aValue1 * aPoint1.X + aValue2 * aPoint2.X;
            Y = aValue1 * aPoint1.Y + aValue2 * aPoint2.Y;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point2D"/> class.
        /// </summary>
        /// <param name="aValue1">A value.</param>
        /// <param name="aPoint1">A point.</param>
        /// <param name="aValue2">A value.</param>
        /// <param name="aPoint2">A point.</param>
        /// <param name="aValue3">A value.</param>
        /// <param name="aPoint3">A point.</param>
        /// <param name="aValue4">A value.</param>
        /// <param name="aPoint4">A point.</param>
        public Point2D(double aValue1, Point2D aPoint1, double aValue2, Point2D aPoint2, double aValue3,
            Point2D aPoint3, double aValue4, Point2D aPoint4)
        {
            // Weighted sum of four points; weights of 0.25 each give their average.
            X = aValue1 * aPoint1.X + aValue2 * aPoint2.X + aValue3 * aPoint3.X + aValue4 * aPoint4.X;
            Y = aValue1 * aPoint1.Y + aValue2 * aPoint2.Y + aValue3 * aPoint3.Y + aValue4 * aPoint4.Y;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point2D"/> class.
        /// </summary>
        /// <param name="aPoint">The point.</param>
        public Point2D(Point2D aPoint)
        {
            X = aPoint.X;
            Y = aPoint.Y;
        }

        /// <summary>
        /// Gets or sets the X-value.
        /// </summary>
        /// <value>The X-value.</value>
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the Y-value.
        /// </summary>
        /// <value>The Y-value.</value>
        public double Y { get; set; }

        /// <summary>
        /// Initializes the point.
        /// </summary>
        /// <param name="aX">A X-value.</param>
        /// <param name="aY">A Y-value.</param>
        public void Init(double aX, double aY)
        {
            X = aX;
            Y = aY;
        }

        /// <summary>
        /// Initializes the specified point2 D.
        /// </summary>
        /// <param name="aPoint">The point.</param>
        public void Init(Point2D aPoint)
        {
            X = aPoint.X;
            Y = aPoint.Y;
        }

        /// <summary>
        /// Adds the specified point.
        /// </summary>
        /// <param name="aPoint">A point.</param>
        /// <returns>A 2d-point.</returns>
        public Point2D Add(Point2D aPoint)
        {
            // Returns this instance so that calls can be chained; aPoint is not changed.
            X += aPoint.X;
            Y += aPoint.Y;
            return this;
        }

        /// <summary>
        /// Froms the string.
        /// </summary>
        /// <param name="aString">A string.</param>
        /// <param name="aSeparator">A separator.</param>
        /// <returns>Bool.</returns>
        public bool FromString(string aString, params char[] aSeparator)
        {
            string[] result = aString.Split(aSeparator);
            if (result.Length != 2)
            {
                return false;
            }

            X = Convert.ToDouble(result[0]);
            Y = Convert.ToDouble(result[1]);
            return true;
        }

        /// <summary>
        /// Implements the unary - operator.
        /// </summary>
        /// <param name="aPoint">A point.</param>
        /// <returns>A 2d-point.</returns>
        public static Point2D operator -(Point2D aPoint)
        {
            return new Point2D(-aPoint.X, -aPoint.Y);
        }

        /// <summary>
        /// Implements the + 2d-point operator.
        /// </summary>
        /// <param name="aPoint2">A point 2.</param>
        /// <param name="aPoint1">A point 1.</param>
        /// <returns>A 2d-point.</returns>
        public static Point2D operator +(Point2D aPoint2, Point2D aPoint1)
        {
            return new Point2D(aPoint2.X + aPoint1.X, aPoint2.Y + aPoint1.Y);
        }

        /// <summary>
        /// Implements the - 2d-point operator.
        /// </summary>
        /// <param name="aPoint2">A point 2.</param>
        /// <param name="aPoint1">A point 1.</param>
        /// <returns>A 2d-point.</returns>
        public static Point2D operator -(Point2D aPoint2, Point2D aPoint1)
        {
            return new Point2D(aPoint2.X - aPoint1.X, aPoint2.Y - aPoint1.Y);
        }

        /// <summary>
        /// Implements the * 2d-point operator.
        /// </summary>
        /// <param name="aValue1">A value.</param>
        /// <param name="aPoint1">A point.</param>
        /// <returns>A 2d-point.</returns>
        public static Point2D operator *(double aValue1, Point2D aPoint1)
        {
            // Scalar multiplication gives the same result in either order.
            return new Point2D(aValue1 * aPoint1.X, aValue1 * aPoint1.Y);
        }

        /// <summary>
        /// Implements the * 2d-point operator.
        /// </summary>
        /// <param name="aPoint1">A point.</param>
        /// <param name="aValue1">A value.</param>
        /// <returns>A 2d-point.</returns>
        public static Point2D operator *(Point2D aPoint1, double aValue1)
        {
            return new Point2D(aValue1 * aPoint1.X, aValue1 * aPoint1.Y);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var point = obj as Point2D;
            // Coordinates are compared within Epsilon through AlmostEquals rather than exactly.
            return point != null && (X.AlmostEquals(point.X, Epsilon) &&
                                     Y.AlmostEquals(point.Y, Epsilon));
        }

        /// <summary>
        /// Typecustom hash function as hash generator
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Coordinates are rounded to millionths before hashing, so X = 1.5 contributes 11 ·
            // 1500000 = 16500000.
            return GetType().GetHashCode()
                   + 11*(int) Math.Round(X*1e6) + 29*(int) Math.Round(Y*1e6);
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Shows three decimals in the current culture, so digits below 0.001 are lost: 1.23456
            // shows as 1.235.
            return X.ToString("F3") + ", " + Y.ToString("F3");
        }
    }
}
