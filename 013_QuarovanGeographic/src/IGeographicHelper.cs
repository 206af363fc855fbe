using System.Collections.Generic;

namespace Quarovan.Geographic
{
	/// <summary>
	/// Distances and offsets are in the same plane units as the coordinates.
	/// </summary>
	public interface IGeographicHelper
	{
		/// <summary>
		/// Finds the geographic string in the collection <paramref name="sourceStrings"/> that is nearest to
		/// the <paramref name="gString"/>.
		/// </summary>
		/// <param name="gString">
		/// The geographic string with which the collection of strings is compared.
		/// </param>
		/// <param name="sourceStrings">
		/// The collection of geographic strings with which the specified geographic string is compared.
		/// </param>
		/// <returns>
		/// The geographic string included the specified collection of geographic strings that is nearest to
		/// the specified geographic string.
		/// </returns>
		IGeographicString GetNearestString(IGeographicString gString, List<IGeographicString> sourceStrings);

		/// <summary>
		/// Returns the x,y coordinate of a point on the line with the defined offset.
		/// </summary>
		/// <param name="offset">
		/// The geografic distance from the left most point of the line.
		/// </param>
		/// <param name="line">
		/// The geografic line.
		/// </param>
		/// <returns>
		/// The specified geographic point being the coordinate on the geographic string of the specified offset.
		/// </returns>
		IGeographicPoint FindGeographicPointByOffsetOnLine(double offset, IGeographicString line);

		/// <summary>
		/// Gets all points between the specified begin and end offset.
		/// </summary>
		/// <param name="beginOffset">
		/// The begin offset.
		/// </param>
		/// <param name="endOffset">
		/// The end offset.
		/// </param>
		/// <param name="line">
		/// The geographic line.
		/// </param>
		/// <returns>
		/// All geographic points that are in the specified offset range from the specified geographic line.
		/// </returns>
		IList<IGeographicPoint> GetPointsBetweenOffsets(double beginOffset, double endOffset, IGeographicString line);

		/// <summary>
		/// Determines the 'offset' on a geographic string of a given point.
		/// </summary>
		/// <param name="point">
		/// The geographic point for which its offset is to be determined.
		/// (doesn't need to be one of the points included in the geographic string).
		/// </param>
		/// <param name="line">
		/// The geographic string.
		/// </param>
		/// <returns>
		/// The 'offset' of the specified geographic point on the specified geographic string being the distance
		/// from the begin of the geographic string to the geographic point on the string.
		/// For geographic points not located on the geographic string -1 is returned.
		/// </returns>
		double GetOffsetOnGeographicLineString(IGeographicPoint point, IGeographicString line);

		/// <summary>
		/// Gets the coordinates of a point on a geographic line by a x and y value.
		/// </summary>
		/// <param name="geographicString">The geographic string.</param>
		/// <param name="lookupX">The lookupX of the wanted point.</param>
		/// <param name="lookupY">The lookupY of the wanted point.</param>
		/// <returns>The coordinates of the nearest point on the geographic line.</returns>
		IGeographicPoint GetNearestCoordinatesOnGeographicString(IGeographicString geographicString, double lookupX, double lookupY);

		/// <summary>
		/// Determine the geographical intersection between two lines.
		/// </summary>
		/// <param name="left">
		/// Left shape.
		/// </param>
		/// <param name="right">
		/// Right shape.
		/// </param>
		/// <returns>
		/// If the two shapes intersects in a point, a geographic point defining this point will be returned,
		/// if the two shapes intersects in more than one point, a geographic string holding these points will be returned,
		/// if none of the above is the case, the function will return Null.
		/// </returns>
		IGeographic GetIntersection(IList<IGeographicPoint> left, IList<IGeographicPoint> right);

		/// <summary>
		/// Determine the distance to the nearest point on an object defined by a WKT string.
		/// </summary>
		/// <param name="wkTstring">
		/// The geometric string, given as Well Known Text string.
		/// </param>
		/// <param name="point">
		/// The point from which to measure.
		/// </param>
		/// <param name="tolerance">The distance</param>
		/// <returns>
		/// The distance from the given point to the nearest point, or NaN if beyond tolerance
		/// </returns>
		double GetDistanceToNearestPointOnWkt(string wkTstring, IGeographicPoint point, double tolerance);
	}
}
