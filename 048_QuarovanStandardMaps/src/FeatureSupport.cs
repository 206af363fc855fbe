/*
 * Converts between DotSpatial features and WKT text, and loads a shapefile into a BackgroundMap
 * that keeps each feature as WKT. Both conversions switch the current thread to an invariant
 * culture so numbers use periods as decimal points, then restore the previous culture. Writing
 * trims trailing zeros from the geometry's string form. Reading dispatches on the leading keyword
 * and parses coordinates by splitting on brackets, commas and spaces, keeping only X and Y.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using DotSpatial.Data;
using DotSpatial.Topology;

namespace Quarovan.Standard.Maps
{
    public static class FeatureSupport
    {
        public static string GetWKT(this IFeature feature)
        {
            var currentThread = Thread.CurrentThread.CurrentCulture;
            // The invariant culture makes the geometry's ToString write periods, which the regexes
            // below depend on.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            var ss = feature.BasicGeometry.ToString();
            // Closing brackets temporarily become ';' so that one pattern per separator (space,
            // comma-space, semicolon-space) can strip trailing zeros that come just before it.
            var wkt = ss.Replace(")", ";");
            wkt = Regex.Replace(wkt, @"(\.\d*?)0+ ", "$1 ");
            wkt = Regex.Replace(wkt, @"(\.\d*?)0+, ", "$1, ");
            wkt = Regex.Replace(wkt, @"(\.\d*?)0+; ", "$1; ");
            wkt = wkt.Replace(";", ")");
            // Drops a decimal point left bare by the trimming, so '3.000 ' becomes '3. ' and then
            // '3 '.
            wkt = wkt.Replace(". ", " ");
            Thread.CurrentThread.CurrentCulture = currentThread;
            return wkt;
        }

        public static IFeature GetFeature(this string wkt) 
        {
            var currentCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(CultureInfo.InvariantCulture.LCID, false);
            // The keyword is the trimmed text before the first '(' and must match exactly in upper
            // case. Text without '(' makes Substring throw.
            var info = wkt.Substring(0, wkt.IndexOf('(')).Trim();
            wkt = wkt.Substring(wkt.IndexOf('('));
            IFeature feature = null;
            switch (info)
            {
                case "POINT":
                    // POINT, LINESTRING and MULTIPOINT all use the flat coordinate reader, so
                    // their bracket depth does not matter.
                    feature = new Feature(FeatureType.Point, GetCoordinates(wkt));
                    break;
                case "LINESTRING":
                    feature = new Feature(FeatureType.Line, GetCoordinates(wkt));
                    break;
                case "MULTIPOINT":
                    feature = new Feature(FeatureType.MultiPoint, GetCoordinates(wkt));
                    break;
                case "MULTILINESTRING":
                    feature = new Feature(ReadMultiLine(wkt));
                    break;
                case "POLYGON":
                    feature = new Feature(ReadPolygon(wkt));
                    break;
                case "MULTIPOLYGON":
                    feature = new Feature(ReadMultiPolygon(wkt));
                    break;
                default:
                    throw new System.Exception("Feature type not supported: " + info);
            }
            Thread.CurrentThread.CurrentCulture = currentCulture;            
            return feature;
        }

        public static BackgroundMap GetBackgroundMap(string fileName)
        {
            var featureSet = FeatureSet.Open(fileName);
            // FillAttributes loads the attribute table, which LoadFromTable reads below.
            featureSet.FillAttributes();
            var background = new BackgroundMap();
            background.Projection = featureSet.ProjectionString;
            // The name is the text after the last directory separator of the current platform, or
            // the whole path if there is none.
            var iPos = fileName.LastIndexOf(Path.DirectorySeparatorChar);
            if (iPos >= 0) 
                background.Name = fileName.Substring(iPos + 1);
            else
                background.Name = fileName;
            
            foreach (var feature in featureSet.Features)
            {
                var backgroundFeature = new BackgroundFeature();
                backgroundFeature.WKT = GetWKT(feature);
                background.Features.Add(backgroundFeature);
            }
            background.LoadFromTable(featureSet.DataTable);

            return background;
        }

        /// <summary>
        /// Each comma-separated item gives one Coordinate from its first two space-separated
        /// numbers; any further values are ignored. Inner brackets are removed, so ring text nested
        /// one level deeper still parses. Example: '(1 2, 3 4)' yields (1,2) and (3,4).
        /// </summary>
        private static List<Coordinate> GetCoordinates(string text)
        {
            // first get rid of outer brackets
            text = text.Trim(new[]{'(', ')', ' '});
            var result = new List<Coordinate>();
            var points = text.Split(new[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
            foreach (var point in points)
            {
                var coords = point.Replace("(", "").Replace(")", "").Split(new[]{' '}, System.StringSplitOptions.RemoveEmptyEntries);
                result.Add(new Coordinate(System.Convert.ToDouble(coords[0]), System.Convert.ToDouble(coords[1])));
            }
            return result;
        }

        private static MultiLineString ReadMultiLine(string wkt)
        {
            // first remove outermost brackets
            wkt = wkt.Substring(wkt.IndexOf('('));
            // replace all line terminating brackets
            wkt = wkt.Replace("),", ")|");
            // split
            var lines = wkt.Split('|');
            var lineArray = new LineString[lines.Length];
            // read all lines
            for (var i = 0; i < lines.Length; i++)
            {
                lineArray[i] = new LineString(GetCoordinates(lines[i]));
            }
            return new MultiLineString(lineArray);
        }

        private static LinearRing ReadLinearRing(string wkt)
        {
            return new LinearRing(GetCoordinates(wkt));
        }

        private static Polygon ReadPolygon(string wkt)
        {
            // first remove outermost brackets
            wkt = wkt.Substring(wkt.IndexOf('('));
            // The first ring becomes the exterior and every later ring becomes a hole. Splitting
            // works the same way as in ReadMultiLine.
            var rings = wkt.Replace("),", ")|").Split('|');
            var exterior = ReadLinearRing(rings[0]);
            var interiors = new LinearRing[rings.Length - 1];
            for (var i = 1; i < rings.Length; i++)
            {
                interiors[i - 1] = ReadLinearRing(rings[i]);
            }
            return new Polygon(exterior, interiors);
        }

        private static MultiPolygon ReadMultiPolygon(string wkt)
        {
            // Collapsing triple brackets to double and marking '))' followed by a comma as a
            // polygon end leaves each piece in the form ReadPolygon expects.
            wkt = wkt.Substring(wkt.IndexOf('(')).Replace("(((", "((").Replace(")))", "))").Replace(")),", "))|");
            var polys = wkt.Split('|');
            var lst = new Polygon[polys.Length];
            for (var i = 0; i < lst.Length; i++)
            {
                lst[i] = ReadPolygon(polys[i]);
            }
            return new MultiPolygon(lst);
        }
    }
}
