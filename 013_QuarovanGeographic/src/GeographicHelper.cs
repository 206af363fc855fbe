using Quarovan.Mathematics;
using Quarovan.Standard.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Geographic
{
	/// <summary>
	/// Stateless except for the shared precision; callers such as GeographicString reach it through
	/// Instance, which must be assigned before use.
	/// </summary>
	public class GeographicHelper : IGeographicHelper
	{
		/// <summary>
		/// Left null until something assigns it, so GeographicString offset methods throw
		/// NullReferenceException until then.
		/// </summary>
		public static IGeographicHelper Instance { get; set; }

		#region Methods

		/// <summary>
		/// Default precision of Equals methods
		/// </summary> 
		const double precision = 1d; // in meters. 

		/// <summary>
		/// GetOffsetOnGeographicLine returns the length from front of the line to the given point.
		/// </summary>
		/// <param name="point">The point to calculate the offset for</param>
		/// <param name="line">The geographic line string (projection aware)</param>
		public double GetOffsetOnGeographicLineString(IGeographicPoint point, IGeographicString line)
		{
			// edge case: if the line only has 1 point and there is an overlap, return zero.
			// edge case: if there are no points, return -1.
			if (line == null || line.Points.Count == 0)
			{
				// -1 is the shared "not on the line" result, so callers cannot tell an empty or
				// null line from a miss.
				return -1;
			}
			else if (line.Points.Count == 1 && line.Points[0].X.AlmostEquals(point.X, precision) && line.Points[0].Y.AlmostEquals(point.Y, precision))
			{
				// A single point counts as a hit only within precision on both axes; otherwise the
				// empty loop below falls through to -1.
				return 0;
			}

			var previousPoint = line.Points[0];
			double lengthOfLine = 0;

			for (int i = 1; i < line.Points.Count; i++)
			{
				var currentPoint = line.Points[i];

				// Segments are tested in order, so a point near several segments gets the offset
				// on the first one, and a point at a vertex is measured on the segment ending
				// there.
				if (IsPointOnLineSegment(previousPoint, currentPoint, point))
				{
					// Adds the straight distance from the segment start to the point itself, not
					// to its projection, so a point up to precision off the line slightly inflates
					// the offset.
					lengthOfLine += Routines2D.Compute2DDistance(previousPoint.X, previousPoint.Y, point.X, point.Y);

					return lengthOfLine;
				}
				else
				{
					lengthOfLine += Routines2D.Compute2DDistance(previousPoint.X, previousPoint.Y, currentPoint.X, currentPoint.Y);
				}

				previousPoint = currentPoint;
			}

			return -1;
		}

		/// <summary>
		/// Determines the geographic point in the input geographic string at a given offset.
		/// </summary>
		/// <param name="offset">
		/// Distance along the string to the target point.
		/// </param>
		/// <param name="line">
		/// The geographic string (used as KML path).
		/// </param>
		/// <returns>
		/// The geographic point being a linearly interpolated point on the input geographic string.
		/// </returns>
		/// <remarks>
		/// Edge cases:
		/// - If offset is equal to zero, the first coordinate is returned.
		/// - If offset is not negative, but greater than zero and greater than the 
		///   lentgth of the input string, an <see cref="ArgumentException"/> is thrown.
		/// </remarks>
		public IGeographicPoint FindGeographicPointByOffsetOnLine(double offset, IGeographicString line)
		{
			if (line == null)
			{
				throw new ArgumentNullException(nameof(line));
			}
			if (line.Points.Count == 0)
			{
				throw new ArgumentException("Line contains no points.", nameof(line));
			}
			if (offset < 0)
			{
				throw new ArgumentException("Offset smaller than 0.", nameof(offset));
			}

			// Checked before the loop so an offset near zero returns a copy of the first point
			// even for a one-point line, which would otherwise reach the throw.
			if (offset.AlmostEquals(0, 1e-8))
			{
				var firstCoordinate = line.Points[0];
				return new GeographicPoint(firstCoordinate.X, firstCoordinate.Y);
			}
			double sumOfLength = 0;
			var previousPoint = line.Points[0];
			for (int i = 1; i < line.Points.Count; i++)
			{
				IGeographicPoint currentPoint = line.Points[i];

				double currentLength = Routines2D.Compute2DDistance(previousPoint.X,
					previousPoint.Y, currentPoint.X, currentPoint.Y);

				// Uses >= so an offset equal to the total length lands on the last point instead
				// of throwing.
				if (sumOfLength + currentLength >= offset)
				{
					// Fraction along this segment; e.g. sum 10, segment 4, offset 11 gives 0.25. A
					// zero-length segment is only reached with offset equal to sum, giving 0/0 =
					// NaN.
					double offsetToInterpolate = (offset - sumOfLength) / currentLength;
					double x = GeneralMathRoutines.LinearInterpolate(previousPoint.X, currentPoint.X, offsetToInterpolate);
					double y = GeneralMathRoutines.LinearInterpolate(previousPoint.Y, currentPoint.Y, offsetToInterpolate);
					return new GeographicPoint(x, y);
				}
				sumOfLength += currentLength;
				previousPoint = currentPoint;
			}

			// Reached when offset exceeds the total length; the message is built from nameof so it
			// follows renames.
			throw new ArgumentException(
				$"Offset ({offset}) too big in {nameof(FindGeographicPointByOffsetOnLine)}",
				nameof(offset));
		}

		/// <summary>
		/// Determines the geographic points in the input geographic string between a beginning and end offset.
		/// </summary>
		/// <returns>
		/// The geographic points on the input geographic string between the beginning and end offset.
		/// </returns>
		public IList<IGeographicPoint> GetPointsBetweenOffsets(double beginOffset, double endOffset, IGeographicString line)
		{
			if (line == null)
			{
				throw new ArgumentNullException(nameof(line));
			}
			if (line.Points.Count == 0)
			{
				throw new ArgumentException("Line contains no points.", nameof(line));
			}
			if (beginOffset < 0)
			{
				throw new ArgumentException("BeginOffset smaller than 0.", nameof(beginOffset));
			}
			if (endOffset < 0)
			{
				throw new ArgumentException("EndOffset smaller than 0.", nameof(endOffset));
			}
			if (beginOffset > endOffset)
			{
				throw new ArgumentException("BeginOffset larger than EndOffset.", nameof(beginOffset));
			}

			var points = new List<IGeographicPoint>();
			var sum = 0.0;
			// Starts at 0 so the first point, at cumulative offset 0, is also tested against the
			// range.
			for (var i = 0; i < line.Points.Count; i++)
			{
				if (i > 0)
				{
					var pPrev = line.Points[i - 1];
					var pCurr = line.Points[i];

					sum += Routines2D.Compute2DDistance(pPrev.X, pPrev.Y, pCurr.X, pCurr.Y);
				}
				// Uses the default AlmostEquals tolerance, not precision, so the bounds are
				// inclusive within that tolerance.
				var almostEqual = sum.AlmostEquals(beginOffset) || sum.AlmostEquals(endOffset);
				var inbetween = (sum > beginOffset && sum < endOffset);
				if (almostEqual || inbetween)
				{
					points.Add(line.Points[i]);
				}
			}

			return points;
		}

		/// <summary>
		/// Gets point of geographic string nearest to the given lookupX,lookupY.
		/// </summary>
		/// <param name="geographicString">The string.</param>
		/// <param name="lookupX">The lookup x.</param>
		/// <param name="lookupY">The lookup y.</param>
		/// <returns>GeographicPoint.</returns>
		public IGeographicPoint GetNearestCoordinatesOnGeographicString(IGeographicString geographicString, double lookupX, double lookupY)
		{
			if (geographicString == null || geographicString.Points.Count == 0)
			{
				throw new ArgumentException($"{nameof(geographicString)} needs to contain at least one point.", nameof(geographicString));
			}
			// A one-point string has no segment, so ClosestLineSegment would throw; the stored
			// point is returned as is, not copied.
			if (geographicString.Points.Count == 1)
			{
				return geographicString.Points[0];
			}

			var section = ClosestLineSegment(geographicString, lookupX, lookupY);
			// Projects onto the closest segment; the result is a new point that generally is not
			// one of the vertices.
			Routines2D.GetPointOnLineClosestTo(lookupX, lookupY, section[0].X, section[0].Y, section[1].X, section[1].Y, out double x, out double y);
			return new GeographicPoint(x, y);
		}

		/// <summary> Performance optimization algorithm.</summary>
		public IGeographicString GetNearestString(IGeographicString targetString, List<IGeographicString> sourceStrings)
		{
			// Compares squared segment-to-segment distances, so no square root is needed to rank
			// them.
			double distance = double.MaxValue;
			IGeographicString geographicString = null;

			// find the segment of the catchment that is closest to any segment of the map
			// target = catchmentstring
			// source = branches
			foreach (var sourceString in sourceStrings)
			{
				// Source strings with fewer than two points never become candidates; if none
				// qualifies, or the target has fewer than two points, null is returned.
				for (int j = 1; j < sourceString.Points.Count; j++)
				{
					IGeographicPoint sourceStart = sourceString.Points[j - 1];
					IGeographicPoint sourceEnd = sourceString.Points[j];

					for (int i = 1; i < targetString.Points.Count; i++)
					{
						var targetStart = targetString.Points[i - 1];
						var targetEnd = targetString.Points[i];

						double currentDistance = Routines2D.CalculateSquaredDistance(sourceStart.ToPoint2D(),
							sourceEnd.ToPoint2D(), targetStart.ToPoint2D(),
							targetEnd.ToPoint2D());

						// Strict < keeps the first string found when distances tie.
						if (currentDistance < distance)
						{
							distance = currentDistance;
							geographicString = sourceString;
						}
					}
				}
			}

			return geographicString;
		}

		public IGeographic GetIntersection(IList<IGeographicPoint> left, IList<IGeographicPoint> right)
		{
			// The comparer merges crossings within precision of each other, so a crossing at a
			// shared vertex is reported once.
			var comparer = new GeographicPointComparer(precision);
			var hashset = new HashSet<GeographicPoint>(comparer);
			for (var i = 1; i < left.Count; i++)
			{
				IGeographicPoint pm1 = left[i - 1];
				IGeographicPoint pm2 = left[i];
				for (int j = 1; j < right.Count; j++)
				{
					IGeographicPoint pc1 = right[j - 1];
					IGeographicPoint pc2 = right[j];
					Point2D intersection;
					LineIntersection result = Routines2D.DetermineIf2DLinesIntersectStrickly(
						pm1.ToPoint2D(), pm2.ToPoint2D(), pc1.ToPoint2D(), pc2.ToPoint2D(),
						out intersection, precision);

					// Only strict crossings count; overlapping or merely touching segments are not
					// collected.
					if (result == LineIntersection.StricktIntersection)
					{
						var p = new GeographicPoint(intersection.X, intersection.Y);
						if (!hashset.Contains(p))
						{
							hashset.Add(p);
						}
					}
				}
			}

			if (hashset.Count == 1)
			{
				// One crossing becomes a point, several become a string in set order, none becomes
				// null.
				return hashset.First();
			}

			if (hashset.Count > 1)
			{
				var geometricString = new GeographicString();
				geometricString.Points.AddRange(hashset);
				return geometricString;
			}

			return null;
		}

		public double GetDistanceToNearestPointOnWkt(string wkTstring, IGeographicPoint point, double tolerance)
		{
			// Min() throws on an empty point list, and the WKT parser throws on types other than
			// POINT or LINESTRING.
			double minimumDistance = WKTSupport.GetGeographic(wkTstring)
				.Select(p => Routines2D.Compute2DDistance(p.X, p.Y, point.X, point.Y)).Min();
			// NaN tolerance disables the cut-off; beyond tolerance the result is NaN rather than a
			// distance.
			if (!double.IsNaN(tolerance) && minimumDistance > tolerance)
			{
				minimumDistance = double.NaN;
			}
			return minimumDistance;
		}

		private IList<IGeographicPoint> ClosestLineSegment(IGeographicString geographicString, double lookupX, double lookupY)
		{
			if (geographicString.Points.Count < 2)
			{
				throw new ArgumentException("Need at least one segment to determine the closest segment", nameof(geographicString));
			}
			var lookup = new Point2D(lookupX, lookupY);
			var points = geographicString.Points;
			var closest = 0;
			// Casts the points to Point2D, so every point in the string must derive from Point2D
			// or this throws InvalidCastException.
			var A = (Point2D)points[0];
			var B = (Point2D)points[1];
			var closestDistance = Routines2D.CalculateSquaredDistance(lookup, A, B);
			for (int i = 1; i < points.Count - 1; i++)
			{
				var C = (Point2D)points[i];
				var D = (Point2D)points[i + 1];
				var distance = Routines2D.CalculateSquaredDistance(lookup, C, D);
				// Only a strictly smaller distance replaces the best, so ties keep the earliest
				// segment.
				if ((closestDistance - distance) > 0)
				{
					closest = i;
					closestDistance = distance;
				}
			}

			var section = new List<IGeographicPoint>
			{
				points[closest],
				points[closest + 1]
			};
			return section;
		}

		/// <summary>
		/// Returns whether a point on a line between two other points.
		/// </summary>
		/// <param name="lineStartPoint">first point of the line to test against</param>
		/// <param name="lineEndPoint">second point  of the line to test against</param>
		/// <param name="point">the point to test</param>
		private static bool IsPointOnLineSegment(IGeographicPoint lineStartPoint, IGeographicPoint lineEndPoint, IGeographicPoint point)
		{
			var pointStart = new Point2D(lineStartPoint.X, lineStartPoint.Y);
			var pointEnd = new Point2D(lineEndPoint.X, lineEndPoint.Y);
			var pointToTest = new Point2D(point.X, point.Y);

			// Test the point using the precision as tolerance
			return Routines2D.DoesPointExistInLine(pointStart, pointEnd, pointToTest, precision);
		}

		#endregion Methods
	}
}
