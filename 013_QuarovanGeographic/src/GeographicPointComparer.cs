/*
 * Treats two points as equal when both coordinates agree within the given tolerance.
 */
using Quarovan.Standard.Extensions;
using System.Collections.Generic;

namespace Quarovan.Geographic
{
	public class GeographicPointComparer : IEqualityComparer<GeographicPoint>
	{
		private readonly double precision;

		public GeographicPointComparer(double givenPrecision)
		{
			precision = givenPrecision;
		}

		public bool Equals(GeographicPoint x, GeographicPoint y)
		{
			return x.X.AlmostEquals(y.X, precision) && x.Y.AlmostEquals(y.Y, precision);
		}

		/// <summary>
		/// Each coordinate is truncated to int and then integer-divided by 10, and the two results
		/// are summed; e.g. (25.7, 3.2) gives 2 + 0 = 2.
		/// </summary>
		public int GetHashCode(GeographicPoint obj)
		{
			return ((int)obj.X / 10) + ((int)obj.Y / 10);
		}
	}
}
