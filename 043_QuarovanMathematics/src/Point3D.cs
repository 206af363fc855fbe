using System;
using System.ComponentModel;
using System.Globalization;

namespace Quarovan.Mathematics
{
    /// <summary>
    /// Class to define a 3d-point
    /// </summary>
    [TypeConverter(typeof(Point3D))]
    public class Point3D : ExpandableObjectConverter, IComparable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Point3D"/> class.
        /// </summary>
        public Point3D()
        {
            // Point3D is its own TypeConverter through ExpandableObjectConverter, so property
            // grids can expand X, Y and Z with their descriptions. Like Point2D it is mutable:
            // Init, Add and Mul change this instance.
            X = 0.0;
            Y = 0.0;
            Z = 0.0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point3D"/> class.
        /// </summary>
        /// <param name="point">The point.</param>
        public Point3D(Point3D point)
        {
            X = point.X;
            Y = point.Y;
            Z = point.Z;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point3D"/> class.
        /// </summary>
        /// <param name="aX">A x-value.</param>
        /// <param name="aY">A y-value.</param>
        /// <param name="aZ">A z-values.</param>
        public Point3D(double aX, double aY, double aZ)
        {
            X = aX;
            Y = aY;
            Z = aZ;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point3D"/> class.
        /// </summary>
        /// <param name="aValue1">A value.</param>
        /// <param name="aPoint1">A point.</param>
        /// <param name="aValue2">A value.</param>
        /// <param name="aPoint2">A point.</param>
        public Point3D(double aValue1, Point3D aPoint1, double aValue2, Point3D aPoint2)
        {
            // Weighted sum of two points; weights 0.5 and 0.5 give the midpoint.
            X = aValue1 * aPoint1.X + aValue2 * aPoint2.X;
            Y = aValue1 * aPoint1.Y + aValue2 * aPoint2.Y;
            Z = aValue1 * aPoint1.Z + aValue2 * aPoint2.Z;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point3D"/> class.
        /// </summary>
        /// <param name="aValue1">A value.</param>
        /// <param name="aPoint1">A point.</param>
        /// <param name="aValue2">A value.</param>
        /// <param name="aPoint2">A point.</param>
        /// <param name="aValue3">A value.</param>
        /// <param name="aPoint3">A point.</param>
        public Point3D(double aValue1, Point3D aPoint1, double aValue2, Point3D aPoint2,
                       double aValue3, Point3D aPoint3)
        {
            // Weights of 1/3 each give the centroid of the three points.
            X = aValue1 * aPoint1.X + aValue2 * aPoint2.X + aValue3 * aPoint3.X;
            Y = aValue1 * aPoint1.Y + aValue2 * aPoint2.Y + aValue3 * aPoint3.Y;
            Z = aValue1 * aPoint1.Z + aValue2 * aPoint2.Z + aValue3 * aPoint3.Z;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point3D"/> class.
        /// </summary>
        /// <param name="aValue1">A value.</param>
        /// <param name="aPoint1">A point.</param>
        /// <param name="aValue2">A value.</param>
        /// <param name="aPoint2">A point.</param>
        /// <param name="aValue3">A value.</param>
        /// <param name="aPoint3">A point.</param>
        /// <param name="aValue4">A value.</param>
        /// <param name="aPoint4">A point.</param>
        public Point3D(double aValue1, Point3D aPoint1, double aValue2, Point3D aPoint2,
                       double aValue3, Point3D aPoint3, double aValue4, Point3D aPoint4)
        {
            // Weights of 0.25 each give the average of the four points.
            X = aValue1 * aPoint1.X + aValue2 * aPoint2.X + aValue3 * aPoint3.X + aValue4 * aPoint4.X;
            Y = aValue1 * aPoint1.Y + aValue2 * aPoint2.Y + aValue3 * aPoint3.Y + aValue4 * aPoint4.Y;
            Z = aValue1 * aPoint1.Z + aValue2 * aPoint2.Z + aValue3 * aPoint3.Z + aValue4 * aPoint4.Z;
        }

        /// <summary>
        /// Gets or sets the X coordinate.
        /// </summary>
        /// <value>The X coordinate.</value>
        [Description("Set X coordinate")]
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the Y coordinate.
        /// </summary>
        /// <value>The Y coordinate.</value>
        [Description("Set Y coordinate")]
        public double Y { get; set; }

        /// <summary>
        /// Gets or sets the Z coordinate.
        /// </summary>
        /// <value>The Z coordinate</value>
        [Description("Set Z coordinate")]
        public double Z { get; set; }

        /// <summary>
        /// Compares the specified point.
        /// </summary>
        /// <param name="aPoint">A point.</param>
        /// <param name="aDistance">A distance.</param>
        /// <returns>True if distance is <= aDistance and false otherwise.</returns>
        public bool Compare(Point3D aPoint, double aDistance)
        {
            // Comparing squared distances avoids a square root. The boundary counts as within:
            // (0,0,0) and (3,4,0) with aDistance 5 compare 25 <= 25, which is true. A negative
            // aDistance is squared, so −5 acts like 5.
            return Math.Pow(X - aPoint.X, 2.0) + Math.Pow(Y - aPoint.Y, 2.0) +
                   Math.Pow(Z - aPoint.Z, 2.0) <= Math.Pow(aDistance, 2.0);
        }

        /// <summary>
        /// Initializes the point.
        /// </summary>
        /// <param name="aX">A x-value.</param>
        /// <param name="aY">A y-value.</param>
        /// <param name="aZ">A z-value.</param>
        public void Init(double aX, double aY, double aZ)
        {
            X = aX;
            Y = aY;
            Z = aZ;
        }

        /// <summary>
        /// Initializes the specified point.
        /// </summary>
        /// <param name="aPoint">A point.</param>
        public void Init(Point3D aPoint)
        {
            X = aPoint.X;
            Y = aPoint.Y;
            Z = aPoint.Z;
        }

        /// <summary>
        /// Adds the specified point.
        /// </summary>
        /// <param name="aPoint">A point.</param>
        public void Add(Point3D aPoint)
        {
            // Changes this instance and returns nothing, unlike operator +.
            X += aPoint.X;
            Y += aPoint.Y;
            Z += aPoint.Z;
        }

        /// <summary>
        /// Muls the specified value.
        /// </summary>
        /// <param name="aValue">A value.</param>
        public void Mul(double aValue)
        {
            // Scales in place; operator * returns a new point instead.
            X *= aValue;
            Y *= aValue;
            Z *= aValue;
        }

        /// <summary>
        /// Froms the string.
        /// </summary>
        /// <param name="aString">A string.</param>
        /// <param name="aSeperator">A seperator.</param>
        /// <returns>A bool.</returns>
        public bool FromString(string aString, params char[] aSeperator)
        {
            // Exactly three parts are required, otherwise the point is left unchanged. Parsing
            // uses the current culture and throws on text that is not a number, possibly after X
            // or Y has already been set.
            string[] result = aString.Split(aSeperator);
            if (result.Length != 3)
            {
                return false;
            }
            X = Convert.ToDouble(result[0]);
            Y = Convert.ToDouble(result[1]);
            Z = Convert.ToDouble(result[2]);
            return true;
        }

        /// <summary>
        /// Gets the point XZ.
        /// </summary>
        /// <returns>The 2d-point.</returns>
        public Point2D GetPointXZ()
        {
            // Y is dropped and Z becomes the 2D Y, so (1,2,3) gives (1,3).
            return new Point2D(X, Z);
        }

        /// <summary>
        /// Lengths the squared.
        /// </summary>
        /// <returns>Length.</returns>
        public double LengthSquared()
        {
            // The dot product with itself: (1,2,2) gives 9, so Length is 3.
            return DotProduct(this);
        }

        /// <summary>
        /// Lengths this instance.
        /// </summary>
        /// <returns></returns>
        public double Length()
        {
            return Math.Sqrt(LengthSquared());
        }

        /// <summary>
        /// Dots the product.
        /// </summary>
        /// <param name="p">A point.</param>
        /// <returns></returns>
        public double DotProduct(Point3D p)
        {
            return X*p.X + Y*p.Y + Z*p.Z;
        }

        /// <summary>
        /// Croes the product.
        /// </summary>
        /// <param name="p">A point.</param>
        /// <returns>3d-point.</returns>
        public Point3D CrossProduct(Point3D p)
        {
            // Right-handed: (1,0,0) × (0,1,0) = (0,0,1). Swapping the operands negates the result.
            return new Point3D(Y*p.Z - Z*p.Y,
                               Z*p.X - X*p.Z,
                               X*p.Y - Y*p.X);
        }

        /// <summary>
        /// Overloads the + operator.
        /// </summary>
        /// <param name="aPoint1">A point 1.</param>
        /// <param name="aPoint2">A point 2.</param>
        /// <returns>A 3d-point.</returns>
        public static Point3D operator +(Point3D aPoint1, Point3D aPoint2)
        {
            return new Point3D(aPoint1.X + aPoint2.X, aPoint1.Y + aPoint2.Y, aPoint1.Z + aPoint2.Z);
        }

        /// <summary>
        /// Overloads the - operator.
        /// </summary>
        /// <param name="aPoint1">A point 1.</param>
        /// <param name="aPoint2">A point 2.</param>
        /// <returns>A 3d-point.</returns>
        public static Point3D operator -(Point3D aPoint1, Point3D aPoint2)
        {
            return new Point3D(aPoint1.X - aPoint2.X, aPoint1.Y - aPoint2.Y, aPoint1.Z - aPoint2.Z);
        }

        /// <summary>
        /// Overloads the * operator.
        /// </summary>
        /// <param name="scale">The scale.</param>
        /// <param name="point">The point.</param>
        /// <returns>A 3d-point.</returns>
        public static Point3D operator *(double scale, Point3D point)
        {
            return point*scale;
        }

        /// <summary>
        /// Overloads the * operator.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="scale">The scale.</param>
        /// <this>A 3d-point.</this>
        public static Point3D operator *(Point3D point, double scale)
        {
            return new Point3D(point.X*scale, point.Y*scale, point.Z*scale);
        }

        /// <summary>
        /// Overloads the / operator.
        /// </summary>
        /// <param name="scale">The scale.</param>
        /// <param name="point">The point.</param>
        /// <returns>A 3d-point.</returns>
        public static Point3D operator /(double scale, Point3D point)
        {
            return point/scale;
        }

        /// <summary>
        /// Overloads the / operator.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="scale">The scale.</param>
        /// <returns>A 3d-point.</returns>
        public static Point3D operator /(Point3D point, double scale)
        {
            // Dividing multiplies by the reciprocal. A scale of 0 gives infinities, and NaN for
            // zero coordinates, since 0 · ∞ is NaN.
            return point*(1.0/scale);
        }

        /// <summary>
        /// Determines whether the specified <see cref="Object"/> is equal to this point.
        /// </summary>
        /// <param name="aObject">The object to compare with this point.</param>
        /// <returns>True if a point and false otherwise.</returns>
        public override bool Equals(object aObject)
        {
            var point3d = aObject as Point3D;
            if (point3d == null)
            {
                return false;
            }
            else
            {
                // Each coordinate must differ by less than 0.001, far coarser than Point2D's
                // 1e-10. X values 1.0 and 1.0005 count as equal; 1.0 and 1.001 do not.
                return (Math.Abs(X -
                                 point3d.X) < 0.001 &&
                        Math.Abs(Y -
                                 point3d.Y) < 0.001 &&
                        Math.Abs(Z - point3d.Z) < 0.001);
            }
        }

        /// <summary>
        /// Converts the specified object value to a 3d-point.
        /// </summary>
        /// <param name="aContext">A context.</param>
        /// <param name="aCulture">A culture.</param>
        /// <param name="aValue">A value.</param>
        /// <param name="aDestinationType">A destination type.</param>
        /// <returns>An object.</returns>
        public override object ConvertTo(ITypeDescriptorContext aContext, CultureInfo aCulture,
                                         object aValue, Type aDestinationType)
        {
            // Returns an empty string for every value and destination type. X, Y and Z are still
            // exposed through the inherited property expansion.
            return "";
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            // Two decimals per coordinate, separated by spaces, in the current culture.
            return X.ToString("F2")
                   + " " + Y.ToString("F2")
                   + " " + Z.ToString("F2");
        }

        /// <summary>
        /// Typecustom hash function as hash generator
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Equals uses a coordinate tolerance, so any hash derived from the coordinates could
            // differ for points that compare equal; a constant hash keeps both consistent.
            return 0;
        }

        /// <summary>
        /// Compares the current instance with the specified parameter and returns an indiciation of their relative values.
        /// </summary>
        /// <param name="obj"><para>An object whose type is the same as the current instance.</para></param>
        /// <returns><para>Possible values are: a negative value meaning the current instance is less than the parameter, 0 meaning they are equal, or a positive value meaning the current instance is greater than the parameter.</para></returns>
        public int CompareTo(object obj)
        {
            // Orders by X only, so points with the same X compare as 0 whatever their Y and Z. obj
            // must be a Point3D: another type throws InvalidCastException and null throws
            // NullReferenceException.
            return X.CompareTo(((Point3D)obj).X);

        }
    }
}
