/*
 * A mutable point in X and Z, compared by location within a tolerance and ordered by X.
 */
using System;
using System.ComponentModel;
using Quarovan.Geo.Common.Standard;


namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Point2D is a class with a value on the x- and Z-axis.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Point2D : IComparable
    {
        #region Parameters
        public double X;
        public double Z;
        #endregion

        #region Constructor
        public Point2D()
        {
        }

        public Point2D(double x, double z)
        {
            X = x;
            Z = z;
        }
        #endregion

        #region Public Methods
        public bool LocationEquals(Point2D other)
        {
            // The default tolerance is 0.001 in both X and Z.
            return LocationEquals(other, 0.001);
        }

        public bool LocationEquals(Point2D other, double precision)
        {
            if (other == null)
            {
                return false;
            }

            // The same instance matches without its coordinates being compared.
            if (other == this)
            {
                return true;
            }

            return X.AlmostEquals(other.X, precision) && Z.AlmostEquals(other.Z, precision);
        }

        public override string ToString()
        {
            // Three decimals separated by a semicolon, such as (1.500;-2.000), using the current
            // culture's decimal separator.
            return String.Format("({0:F3};{1:F3})", X, Z);
        }

        /// <summary>
        /// Points are ordered by X only, so points with equal X compare equal whatever their Z.
        /// Other objects are ordered by ordinal comparison of their ToString text.
        /// </summary>
        public int CompareTo(object obj)
        {
            Point2D other = obj as Point2D;
            if (other != null)
            {
                return X.CompareTo(other.X);
            }

            return String.Compare(ToString(), obj.ToString(), StringComparison.Ordinal);
        }

        #endregion
    }
}
