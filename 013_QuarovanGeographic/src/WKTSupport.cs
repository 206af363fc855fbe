/*
 * Converts between geographic strings and Well Known Text. GetWKT writes every point into a
 * LINESTRING, and GetGeographic reads POINT or LINESTRING text back into a point list through
 * GetCoordinates. Both directions format and parse numbers with the invariant culture, so the
 * decimal separator is a dot whatever the thread's culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;

namespace Quarovan.Geographic
{
	public class WKTSupport
	{
		public static string GetWKT(IGeographicString geographic)
		{
			var builder = new StringBuilder("LINESTRING(");
			// The separator starts empty so no comma precedes the first pair; e.g. points
			// (1,2),(3,4) give LINESTRING(1 2,3 4).
			string seperator = string.Empty;
			foreach (var point in geographic.Points)
			{
				builder.Append(seperator);
				builder.Append(point.X.ToString(invariantCulture) + " " + point.Y.ToString(invariantCulture));
				seperator = ",";
			}
			builder.Append(")");
			return builder.ToString();
		}

		private static readonly CultureInfo invariantCulture = new CultureInfo(CultureInfo.InvariantCulture.LCID, false);

		public static List<IGeographicPoint> GetGeographic(string wkt)
		{
			CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = invariantCulture;
			try
			{
				// The type keyword is whatever precedes the first parenthesis. Text without one
				// makes IndexOf return -1, and Substring then throws.
				var typeString = wkt.Substring(0, wkt.IndexOf('(')).Trim();
				wkt = wkt.Substring(wkt.IndexOf('('));
				switch (typeString)
				{
					case "POINT":
						return GetCoordinates(wkt);
					case "LINESTRING":
						return GetCoordinates(wkt);
					default:
						throw new Exception($"Feature type not supported: {typeString}");
				}
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = currentCulture;
			}
		}

		private static List<IGeographicPoint> GetCoordinates(string text)
		{
			text = text.Trim(new[] { '(', ')', ' ' });
			var coordinates = new List<IGeographicPoint>();
			foreach (var coord in text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				// Each comma-separated part loses stray parentheses and is split on spaces. Only
				// the first two numbers are read, so "1 2 3" yields (1, 2).
				var coordinateParts = coord.Replace("(", "").Replace(")", "")
					.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				double x = Convert.ToDouble(coordinateParts[0], invariantCulture);
				double y = Convert.ToDouble(coordinateParts[1], invariantCulture);
				coordinates.Add(new GeographicPoint(x, y));
			}
			return coordinates;
		}
	}
}
