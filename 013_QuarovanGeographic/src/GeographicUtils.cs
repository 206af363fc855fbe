using Quarovan.Standard.Extensions;
using System;
using System.Collections.Generic;

namespace Quarovan.Geographic
{
    /// <summary>
    /// Distances here are plain Euclidean in the coordinate plane, with no map projection applied.
    /// </summary>
    public static class GeographicUtils
    {
        /// <summary>
        /// Gives the n nearest geographic points to the given geographic point from the list.
        /// </summary>
        /// <typeparam name="T">The type of the geographic point.</typeparam>
        /// <param name="geographicPoint">The geographic point.</param>
        /// <param name="points">The points list.</param>
        /// <param name="n">The amount of points that are needed.</param>
        /// <returns>The n nearest geographic points to the given geographic point.</returns>
        public static List<T> GetNNearestGeographicPoints<T>(IGeographicPoint geographicPoint, List<T> points, int n) where T : IGeographicPoint
        {
            return new List<T>(GetNNearestGeographicPointsWithDistance(geographicPoint, points, n).Values);
        }

        /// <summary>
        /// Gives the n nearest geographic points to the given geographic point from the list with their distance.
        /// </summary>
        /// <typeparam name="T">The type of the geographic point.</typeparam>
        /// <param name="geographicPoint">The geographic point.</param>
        /// <param name="points">The points list.</param>
        /// <param name="n">The amount of points that are needed.</param>
        /// <returns>The n nearest geographic points to the given geographic point with their distance.</returns>
        public static SortedList<double, T> GetNNearestGeographicPointsWithDistance<T>(IGeographicPoint geographicPoint, List<T> points, int n) where T : IGeographicPoint
        {
            // Sorted by distance; the list keeps at most n entries, and n below 0 throws in the
            // constructor.
            SortedList<double, T> nearestPoints = new SortedList<double, T>(n);

            foreach (T currPoint in points)
            {
                var distance = GetDistance(geographicPoint.X, geographicPoint.Y, currPoint.X, currPoint.Y);

                // SortedList keys must be unique, so tied distances are nudged by 1e-8; the
                // returned distances can be off by that much.
                while (nearestPoints.Keys.Contains(distance))
                {
                    distance += 0.00000001;
                }

                nearestPoints.Add(distance, currPoint);

                // Drops the farthest entry once there are more than n, so memory stays at n+1.
                // With n = 0, RemoveAt(0) removes the only entry, so the result stays empty.
                if (nearestPoints.Count > n)
                {
                    nearestPoints.RemoveAt(n);
                }
            }
            return nearestPoints;
        }

        /// <summary>
        /// Gives the n nearest geographic strings to the given geographic point.
        /// </summary>
        /// <typeparam name="T">The type of the geographic string.</typeparam>
        /// <param name="point">The geographic point.</param>
        /// <param name="geoStrings">The geographic strings.</param>
        /// <param name="n">The amount of strings that are needed.</param>
        /// <returns>The n nearest geographic strings to the given geographic point.</returns>
        public static List<T> GetNNearestGeographicStrings<T>(IGeographicPoint point, List<T> geoStrings, int n) where T : IGeographicString
        {
            return new List<T>(GetNNearestGeographicStringsWithDistance(point, geoStrings, n).Values);
        }

        /// <summary>
        /// Gives the n nearest geographic strings to the given geographic point with their distance.
        /// </summary>
        /// <typeparam name="T">The type of the geographic string.</typeparam>
        /// <param name="point">The geographic point.</param>
        /// <param name="geoStrings">The geographic strings.</param>
        /// <param name="n">The amount of strings that are needed.</param>
        /// <returns>The n nearest geographic strings to the given geographic point with their distance.</returns>
        public static SortedList<double, T> GetNNearestGeographicStringsWithDistance<T>(IGeographicPoint point, List<T> geoStrings, int n) where T : IGeographicString
        {
            var nearestGeoStrings = new SortedList<double, T>(n);

	        // Checked after the list is built; a null point returns an empty result without
	        // reading geoStrings.
	        if (point == null)
	        {
		        return new SortedList<double, T>();
	        }

            foreach (T curr in geoStrings)
            {
                // Measures to the nearest vertex only, not to the segments between them.
                double distance = GetMinimumDistanceToPointInGeoString(point.X, point.Y, curr);
                while (nearestGeoStrings.Keys.Contains(distance))
                {
                    // Where 1e-8 is too small to change the value, step down to the next smaller double.
                    var nudged = distance + 0.00000001;
                    distance = nudged != distance ? nudged : BitConverter.Int64BitsToDouble(BitConverter.DoubleToInt64Bits(distance) - 1);
                }

                nearestGeoStrings.Add(distance, curr);

                if (nearestGeoStrings.Count > n)
                {
                    nearestGeoStrings.RemoveAt(n);
                }
            }
            return nearestGeoStrings;
        }

        /// <summary>
	    /// Calculates the minimum distance of the given point to the points of the geoString.
	    /// </summary>
	    /// <param name="fromX">The from X.</param>
	    /// <param name="fromY">The from Y.</param>
	    /// <param name="geoString">The geo string.</param>
	    /// <returns>Double with the distance to the nearest point of the string</returns>
	    public static double GetMinimumDistanceToPointInGeoString(double fromX, double fromY, IGeographicString geoString)
        {
            // An empty string returns double.MaxValue, which ranks it last.
            var currentMinimumDistance = Double.MaxValue;
            foreach (IGeographicPoint geoPoint in geoString.Points)
            {
                double distance = GetDistance(fromX, fromY, geoPoint.X, geoPoint.Y);
                if (distance < currentMinimumDistance)
                    currentMinimumDistance = distance;
            }

	        return currentMinimumDistance;
        }

		/// <summary>
		/// Determines the point in a geographic string nearest to a given point.
		/// </summary>
		/// <param name="fromX">
		/// X-coordinate of reference point.
		/// </param>
		/// <param name="fromY">
		/// Y-coordinate of reference point.
		/// </param>
		/// <param name="geoString">
		/// The geographic string.
		/// </param>
		/// <returns>
		/// The specified geographic point being the point of <paramref name="geoString"/> nearest to the
		/// the reference point.
		/// </returns>
		public static IGeographicPoint GetNearestPoint(double fromX, double fromY, IGeographicString geoString)
        {
            return GetNearestPoint(new GeographicPoint(fromX, fromY), geoString.Points);
        }

		/// <summary>
		/// Determines the point in a set of points nearest to a given point.
		/// </summary>
		/// <param name="geographicPoint">
		/// The reference point.
		/// </param>
		/// <param name="points">
		/// The geografic points.
		/// </param>
		/// <returns>
		/// The specified geographic point being the point of <paramref name="points"/> nearest to the
		/// the reference <paramref name="geographicPoint"/>.
		/// </returns>
		public static T GetNearestPoint<T>(IGeographicPoint geographicPoint, IList<T> points) where T : IGeographicPoint
        {
            // Returns default (null for reference types) when points is empty.
            T closestStation = default(T);
            double currentMinimumDistance = Double.MaxValue;

            foreach (T locationStation in points)
            {
                // Squared distance keeps the same order as real distance and avoids a square root.
                double distance = GetDistanceSquared(geographicPoint.X, geographicPoint.Y, locationStation.X, locationStation.Y);
                if (distance < currentMinimumDistance)
                {
                    currentMinimumDistance = distance;
                    closestStation = locationStation;
                }
            }
            return closestStation;
        }

        /// <summary>
        /// Gets the nearest geo string with a minimum distance to the lookup x,y.
        /// </summary>
        /// <typeparam name="T">The type of the geo strings</typeparam>
        /// <param name="point">The point.</param>
        /// <param name="geoStrings">The geo strings.</param>
        /// <param name="snapTolerance">The tolerance for potential candidates</param>
        /// <returns>The nearest geo string</returns>
        public static T GetNearestGeoString<T>(IGeographicPoint point, List<T> geoStrings, double snapTolerance)
            where T : class,IGeographicString
        {
            var cMinimumDistance = Double.MaxValue;
            T returnValue = null;
            foreach (T geoString in geoStrings)
            {
                double distance = GetMinimumDistanceToPointInGeoString(point.X, point.Y, geoString);
                // Both tests are strict: a string exactly at snapTolerance is excluded, and ties
                // keep the first string found.
                if ((distance < cMinimumDistance) && (distance < snapTolerance))
                {
                    cMinimumDistance = distance;
                    returnValue = geoString;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Gets the distance between two coordinates.
        /// </summary>
        /// <param name="fromX">The x coordinate from where should be measured.</param>
        /// <param name="fromY">The y coordinate from where should be measured.</param>
        /// <param name="toX">The x coordinate to where should be measured.</param>
        /// <param name="toY">The y coordinate to where should be measured.</param>
        /// <returns>The distance between the two coordinates.</returns>
        public static double GetDistance(double fromX, double fromY, double toX, double toY)
        {
            return Math.Sqrt(GetDistanceSquared(fromX, fromY, toX, toY));
        }

        /// <summary>
        /// Gets the squared distance between two coordinates.
        /// </summary>
        /// <param name="fromX">The x coordinate from where should be measured.</param>
        /// <param name="fromY">The y coordinate from where should be measured.</param>
        /// <param name="toX">The x coordinate to where should be measured.</param>
        /// <param name="toY">The y coordinate to where should be measured.</param>
        /// <returns>The squared distance between the two coordinates.</returns>
        public static double GetDistanceSquared(double fromX, double fromY, double toX, double toY)
        {
            double dx = (fromX - toX);
            double dy = (fromY - toY);
            return dx * dx + dy * dy;
        }
    }
}
