/*
 * Converts between a small subset of WKT text and Feature objects. GetFeatureType reads the
 * keyword before the first '('. GetCoordinates strips keywords and parentheses and parses
 * comma-separated "x y" pairs. GetFeatureText writes only POINT back out.
 * CombineFeatures(string[]) chains these steps: it parses each text, merges every coordinate into
 * one Point feature with near-duplicates dropped, and formats the result again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Quarovan.Standard
{
    public static class FeatureSupport
    {
        #region Methods

        /// <summary>
        /// A feature with no coordinates gives an empty string whatever its type. Otherwise only
        /// Point is written, so a point holding two coordinates prints as "POINT (1 2,3 4)", and
        /// any other type throws NotSupportedException.
        /// </summary>
        public static string GetFeatureText(Feature feature)
        {
            if (feature.Coordinates.Count == 0)
            {
                return string.Empty;
            }
            switch (feature.FeatureType)
            {
                case FeatureType.Point:
                    return "POINT (" + GetCoordinatesText(feature.Coordinates) + ")";
            }
            throw new NotSupportedException(feature.FeatureType.ToString());

        }

        /// <summary>
        /// The text is valid only when it contains a '(' and the trimmed text before the first '('
        /// is one of the four listed keywords. At least one coordinate pair must also come out of
        /// GetCoordinates.
        /// </summary>
        public static bool IsValidFeature(string wkt)
        {
            string[] splits = wkt.Split("(".ToCharArray());

            if (splits.Length < 2)
            {
                return false;
            }

            // type
            string text = splits[0].Trim();
            if (!text.IsContainedBy(new[] { "POINT", "LINESTRING", "MULTIPOINT", "POLYGON" }))
            {
                return false;
            }

            // Rejoins everything after the first '(' so that the inner parentheses of a POLYGON
            // survive the split.
            string coordinatesText = string.Join("(", splits.Skip(1)).Trim();
            return GetCoordinates(coordinatesText).Count > 0;
        }

        /// <summary>
        /// The text is cut to the part after '(' only when it holds exactly one '('. Otherwise the
        /// whole text goes to GetCoordinates, which strips a leading keyword itself. Text without
        /// any '(' is read as a bare coordinate list of a Point.
        /// </summary>
        public static Feature GetFeature(string wkt)
        {
            FeatureType featureType = GetFeatureType(wkt);
            string id = string.Empty;
            var splits = wkt.Split("(".ToCharArray());

            if (splits.Length == 2)
            {
                wkt = splits[1].Trim();
            }

            switch (featureType)
            {
                case FeatureType.Point:
                    return new Feature(FeatureType.Point, GetCoordinates(wkt));
                case FeatureType.Line:
                    return new Feature(FeatureType.Line, GetCoordinates(wkt));
                case FeatureType.MultiPoint:
                    return new Feature(FeatureType.MultiPoint, GetCoordinates(wkt));
                case FeatureType.Polygon:
                    return new Feature(FeatureType.Polygon, GetCoordinates(wkt));
                default:
                    throw new Exception("Feature type not supported: " + id);
            }
        }

        /// <summary>
        /// Text with no '(' yields an empty type and is treated as Point. The switch matches
        /// case-sensitively, so "point (1 2)" throws NotSupportedException.
        /// </summary>
        public static FeatureType GetFeatureType(string wkt)
        {
            var splits = wkt.Split("(".ToCharArray());
            string type = string.Empty;

            if (splits.Length >= 2)
            {
                type = splits[0].Trim();
            }

            switch (type)
            {
                case "":
                case "POINT":
                    return FeatureType.Point;
                case "LINESTRING":
                    return FeatureType.Line;
                case "MULTIPOINT":
                    return FeatureType.MultiPoint;
                case "POLYGON":
                    return FeatureType.Polygon;
                default:
                    throw new NotSupportedException("Feature type not supported: " + type);
            }
        }

        /// <summary>
        /// For "LINESTRING (1 2, 3 4)", the keyword is removed, then outer parentheses and spaces,
        /// leaving "1 2, 3 4", which yields (1,2) and (3,4). Each comma-separated item needs at
        /// least two space-separated values. Extra values are ignored, and fewer throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static List<XY> GetCoordinates(string text)
        {
            text = RemoveFeatureTypeText(text);
            // Trimming removes every leading and trailing parenthesis, and inner ones are stripped
            // per item below. As a result, all rings of a polygon end up in one flat list.
            text = text.Trim(new[] { '(', ')', ' ' });

            var coordinates = new List<XY>();
            var split = text.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < split.Length; i++)
            {
                string coordinateText = split[i];
                string text2 = coordinateText.Replace("(", "").Replace(")", "");
                var splits2 = text2.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                coordinates.Add(new XY(splits2[0].GetNumericValue(),splits2[1].GetNumericValue()));
            }
            return coordinates;
        }

        /// <summary>
        /// Strips the first keyword from the list that prefixes the text, ignoring case, and
        /// returns the text unchanged when none matches. Leading whitespace therefore prevents a
        /// match.
        /// </summary>
        private static string RemoveFeatureTypeText(string wkt)
        {
            string[] featureTypes = { "POINT", "MULTIPOINT", "LINESTRING", "MULTILINESTRING", "POLYGON", "MULTIPOLYGON" };
            foreach (string id in featureTypes)
            {
                if(wkt.StartsWith(id, StringComparison.OrdinalIgnoreCase))
                {
                    return wkt.Substring(id.Length);
                }
            }
            return wkt;
        }

        private static string GetCoordinatesText(List<XY> coordinates)
        {
            // "G17" with the invariant culture writes enough digits to round-trip a double and
            // always uses '.' as the decimal separator.
            return string.Join(",", coordinates.Select(p => p.X.ToString("G17", CultureInfo.InvariantCulture) + " " + p.Y.ToString("G17", CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// A null feature or an empty coordinate list gives NaN instead of throwing. Only the first
        /// coordinate of each feature is compared.
        /// </summary>
        public static double GetDistance(Feature feature1, Feature feature2)
        {
            if (feature1 == null || feature2 == null)
            {
                return double.NaN;
            }
            if (feature1.Coordinates.Count > 0 && feature2.Coordinates.Count > 0)
            {
                return feature1.Coordinates[0].GetDistance(feature2.Coordinates[0]);
            }
            return double.NaN;
        }

        public static string CombineFeatures(string[] locations)
        {
            Feature[] features = locations.Select<string, Feature>(p => FeatureSupport.GetFeature(p)).ToArray();
            Feature combined = CombineFeatures(features);
            return FeatureSupport.GetFeatureText(combined);
        }

        /// <summary>
        /// Keeps the first occurrence of each coordinate and skips any input that AreEqual, with
        /// tolerance 1e-6, matches against an already kept one. Each input scans the kept list, so
        /// the cost grows with the square of the point count. The result is always typed Point and
        /// holds the same XY instances as the inputs.
        /// </summary>
        public static Feature CombineFeatures(Feature[] features)
        {
            var coordinates = new List<XY>();
            foreach (Feature feature in features)
            {
                foreach (XY coordinate in feature.Coordinates)
                {
                    if (!coordinates.Any(p => p.AreEqual(coordinate,1e-6)))
                    {
                        coordinates.Add(coordinate);
                    }
                }
            }
            var combined = new Feature(FeatureType.Point, coordinates);
            return combined;
        }

        #endregion

    }
}
