using Quarovan.Geo.Common.Standard;
using System;
using System.ComponentModel;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Two dimensional point
    /// </summary>
    /// <seealso cref="System.IComparable" />
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Point2D : IComparable
    {
        /// <summary>
        /// The X coordinate.
        /// </summary>
        public double X;

        /// <summary>
        /// The Z coordinate.
        /// </summary>
        public double Z;

        /// <summary>
        /// Initializes a new instance of the <see cref="Point2D"/> class.
        /// </summary>
        public Point2D()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point2D" /> class.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="z">The z.</param>
        public Point2D(double x, double z)
        {
            X = x;
            Z = z;
        }

        /// <summary>
        /// Determines if the given point is the same point
        /// </summary>
        /// <param name="other">The other point.</param>
        /// <returns>True if the points are equal</returns>
        public bool LocationEquals(Point2D other)
        {
            // The default tolerance is 0.001 in both X and Z.
            return LocationEquals(other, 0.001);
        }

        /// <summary>
        /// Locations the equals.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <param name="precision">The precision.</param>
        /// <returns></returns>
        public bool LocationEquals(Point2D other, double precision)
        {
            if (other == null)
            {
                return false;
            }
            // The same instance is equal without comparing coordinates.
            if (other == this)
            {
                return true;
            }

            return X.AlmostEquals(other.X, precision) && Z.AlmostEquals(other.Z, precision);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format("({0:F3};{1:F3})", X, Z);
        }

        /// <summary>
        /// Compares the x for the points
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>Indicated if this x is smaller or larger then the other point</returns>
        public int CompareTo(object obj)
        {
            var other = obj as Point2D;
            // Points compare by X alone, so two points with equal X and different Z compare as
            // equal; a null obj throws.
            return other != null ? X.CompareTo(other.X) : string.Compare(ToString(), obj.ToString(), StringComparison.Ordinal);
        }
    }
}
