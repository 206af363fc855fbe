/*
 * Copies a geographic point's coordinates into a new Point2D.
 */
using Quarovan.Mathematics;

namespace Quarovan.Geographic
{
	public static class IGeographicExtensions
	{
		public static Point2D ToPoint2D(this IGeographicPoint mapPoint)
		{
			return new Point2D(mapPoint.X, mapPoint.Y);
		}
	}
}
