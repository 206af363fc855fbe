// Stand-in for DotSpatial.Projections: coordinate systems held as (ESRI or OGC) well-known text and
// point reprojection handed to ProjNET. Includes the Dutch national grid (RD New, EPSG:28992),
// WGS84 and web mercator that the program names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace DotSpatial.Projections
{
    public class ProjectionInfo
    {
        private static readonly CoordinateSystemFactory factory = new CoordinateSystemFactory();
        private readonly string wkt;
        private CoordinateSystem coordinateSystem;

        private ProjectionInfo(string wkt, CoordinateSystem coordinateSystem = null)
        {
            this.wkt = wkt;
            this.coordinateSystem = coordinateSystem;
            Name = Regex.Match(wkt, "^\\s*[A-Z]+\\[\"([^\"]*)\"").Groups[1].Value;
        }

        public string Name { get; set; }

        public bool IsLatLon => CoordinateSystem is GeographicCoordinateSystem;

        /// <summary>The unit of the coordinates: the last UNIT of the text (metres per unit, or radians per unit for degrees).</summary>
        public Unit Unit
        {
            get
            {
                Match last = Regex.Matches(wkt, "UNIT\\[\"([^\"]*)\",\\s*([-0-9.eE+]+)").Cast<Match>().LastOrDefault();
                return last == null ? new Unit("Meter", 1) : new Unit(last.Groups[1].Value, double.Parse(last.Groups[2].Value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>The projection method as the text names it (e.g. Double_Stereographic); null for geographic systems.</summary>
        public Transform Transform
        {
            get
            {
                Match method = Regex.Match(wkt, "PROJECTION\\[\"([^\"]*)\"");
                return method.Success ? new Transform(method.Groups[1].Value) : null;
            }
        }

        /// <summary>The coordinate system, parsed when first needed (after mapping ESRI names to those ProjNET knows).</summary>
        internal CoordinateSystem CoordinateSystem => coordinateSystem ?? (coordinateSystem = factory.CreateFromWkt(ToOgcWkt(wkt)));

        public static ProjectionInfo FromEsriString(string esriString)
        {
            if (string.IsNullOrWhiteSpace(esriString))
            {
                throw new ArgumentException("No projection text given.", nameof(esriString));
            }
            return new ProjectionInfo(esriString.Trim());
        }

        /// <summary>
        /// Only these three codes are known here, and any other code throws; DotSpatial looks the
        /// code up in its own large list of coordinate systems.
        /// </summary>
        public static ProjectionInfo FromEpsgCode(int code)
        {
            switch (code)
            {
                case 28992: return KnownCoordinateSystems.Projected.NationalGrids.DutchRD;
                case 4326: return KnownCoordinateSystems.Geographic.World.WGS1984;
                case 3857: return KnownCoordinateSystems.Projected.World.WebMercator;
            }
            throw new NotSupportedException("EPSG code " + code + " is not known.");
        }

        /// <summary>Reads a proj4 definition (+proj=sterea/longlat/tmerc/lcc/merc ...) or, as a convenience, well-known text.</summary>
        public static ProjectionInfo FromProj4String(string proj4)
        {
            string text = proj4.Trim();
            return text.StartsWith("+") ? new ProjectionInfo(Proj4ToWkt(text)) : FromEsriString(text);
        }

        public string ToEsriString() => wkt;

        /// <summary>A proj4 definition built from the parsed coordinate system; equal systems give equal strings.</summary>
        public string ToProj4String()
        {
            var parts = new List<string>();
            GeographicCoordinateSystem geographic;
            if (CoordinateSystem is ProjectedCoordinateSystem projected)
            {
                string method = projected.Projection.ClassName.ToLowerInvariant();
                parts.Add("+proj=" + (Proj4Names.FirstOrDefault(p => p.Value.StartsWith(method)).Key ?? method));
                parts.AddRange(Enumerable.Range(0, projected.Projection.NumParameters).Select(i => projected.Projection.GetParameter(i))
                    .Select(p => "+" + (Proj4Parameters.FirstOrDefault(kv => kv.Value == p.Name.ToLowerInvariant()).Key ?? p.Name.ToLowerInvariant()) + "=" + Format(p.Value))
                    .OrderBy(s => s, StringComparer.Ordinal));
                geographic = projected.GeographicCoordinateSystem;
            }
            else
            {
                parts.Add("+proj=longlat");
                geographic = (GeographicCoordinateSystem)CoordinateSystem;
            }
            parts.Add("+a=" + Format(geographic.HorizontalDatum.Ellipsoid.SemiMajorAxis));
            parts.Add("+rf=" + Format(geographic.HorizontalDatum.Ellipsoid.InverseFlattening));
            Wgs84ConversionInfo shift = geographic.HorizontalDatum.Wgs84Parameters;
            if (shift != null && shift.HasZeroValuesOnly == false)
            {
                parts.Add("+towgs84=" + string.Join(",", new[] { shift.Dx, shift.Dy, shift.Dz, shift.Ex, shift.Ey, shift.Ez, shift.Ppm }.Select(Format)));
            }
            parts.Add("+no_defs");
            return string.Join(" ", parts);
        }

        public override string ToString() => string.IsNullOrEmpty(Name) ? ToProj4String() : Name;

        public override bool Equals(object obj)
        {
            var other = obj as ProjectionInfo;
            return other != null && (ReferenceEquals(this, other) || wkt == other.wkt || ToProj4String() == other.ToProj4String());
        }

        public override int GetHashCode() => 0;

        private static string Format(double value) => value.ToString("R", CultureInfo.InvariantCulture);

        private static readonly Dictionary<string, string> Proj4Names = new Dictionary<string, string>
        {
            { "sterea", "oblique_stereographic" }, { "tmerc", "transverse_mercator" },
            { "lcc", "lambert_conformal_conic_2sp" }, { "merc", "mercator_1sp" }
        };

        private static readonly Dictionary<string, string> Proj4Parameters = new Dictionary<string, string>
        {
            { "lat_0", "latitude_of_origin" }, { "lon_0", "central_meridian" }, { "k", "scale_factor" },
            { "x_0", "false_easting" }, { "y_0", "false_northing" }, { "lat_1", "standard_parallel_1" },
            { "lat_2", "standard_parallel_2" }
        };

        /// <summary>ESRI text names some methods and leaves out the datum shift; ProjNET needs both.</summary>
        private static string ToOgcWkt(string text)
        {
            text = Regex.Replace(text, "PROJECTION\\[\"Double_Stereographic\"\\]", "PROJECTION[\"Oblique_Stereographic\"]", RegexOptions.IgnoreCase);
            if (text.IndexOf("TOWGS84", StringComparison.OrdinalIgnoreCase) < 0)
            {
                foreach (var shift in KnownShifts)
                {
                    text = Regex.Replace(text, "(DATUM\\[\"" + shift.Key + "\",\\s*SPHEROID\\[[^\\]]*\\])", "$1,TOWGS84[" + shift.Value + "]", RegexOptions.IgnoreCase);
                }
            }
            return text;
        }

        /// <summary>Datum shifts to WGS84 (EPSG transformation parameters) for datums that ESRI text names without one.</summary>
        private static readonly Dictionary<string, string> KnownShifts = new Dictionary<string, string>
        {
            { "D_Amersfoort", "565.2369,50.0087,465.658,-0.406857,0.350733,-1.87035,4.0812" },
            { "Amersfoort", "565.2369,50.0087,465.658,-0.406857,0.350733,-1.87035,4.0812" },
            { "D_Belge_1972", "-106.8686,52.2978,-103.7239,0.3366,-0.457,1.8422,-1.2747" }
        };

        /// <summary>
        /// Only the keys a, b, rf, ellps (bessel only), towgs84, proj and those in Proj4Parameters
        /// are read here, so keys such as +datum or +units are ignored, whereas DotSpatial's proj4
        /// parser reads them.
        /// </summary>
        private static string Proj4ToWkt(string proj4)
        {
            Dictionary<string, string> p = proj4.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => s.TrimStart('+').Split('='))
                .ToDictionary(s => s[0], s => s.Length > 1 ? s[1] : "");
            double a = p.ContainsKey("a") ? Parse(p["a"]) : p.ContainsKey("ellps") && p["ellps"] == "bessel" ? 6377397.155 : 6378137;
            double rf = p.ContainsKey("rf") ? Parse(p["rf"]) : p.ContainsKey("b") ? a / (a - Parse(p["b"]))
                : p.ContainsKey("ellps") && p["ellps"] == "bessel" ? 299.1528128 : 298.257223563;
            string towgs84 = p.ContainsKey("towgs84") ? ",TOWGS84[" + p["towgs84"] + "]" : "";
            string geogcs = string.Format(CultureInfo.InvariantCulture,
                "GEOGCS[\"GCS\",DATUM[\"D\",SPHEROID[\"S\",{0},{1}]{2}],PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.0174532925199433]]",
                Format(a), Format(rf), towgs84);
            if (p["proj"] == "longlat")
            {
                return geogcs;
            }
            string method = Proj4Names.TryGetValue(p["proj"], out string m) ? m : p["proj"];
            string parameters = string.Concat(Proj4Parameters.Where(kv => p.ContainsKey(kv.Key))
                .Select(kv => ",PARAMETER[\"" + kv.Value + "\"," + p[kv.Key] + "]"));
            return "PROJCS[\"" + method + "\"," + geogcs + ",PROJECTION[\"" + method + "\"]" + parameters + ",UNIT[\"Meter\",1]]";
        }

        private static double Parse(string s) => double.Parse(s, CultureInfo.InvariantCulture);
    }

    public class Unit
    {
        public Unit(string name, double meters) { Name = name; Meters = meters; }
        public string Name { get; }
        public double Meters { get; }
    }

    /// <summary>
    /// Holds only the method name here; DotSpatial's transforms also carry the forward and inverse
    /// projection math.
    /// </summary>
    public class Transform
    {
        public Transform(string name) { Name = name; }
        public string Name { get; }
    }

    public static class KnownCoordinateSystems
    {
        public static class Projected
        {
            public static class NationalGrids
            {
                /// <summary>Amersfoort / RD New (EPSG:28992).</summary>
                public static ProjectionInfo DutchRD { get; } = ProjectionInfo.FromEsriString(
                    "PROJCS[\"RD_New\",GEOGCS[\"GCS_Amersfoort\",DATUM[\"D_Amersfoort\",SPHEROID[\"Bessel_1841\",6377397.155,299.1528128]]," +
                    "PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]],PROJECTION[\"Double_Stereographic\"]," +
                    "PARAMETER[\"False_Easting\",155000.0],PARAMETER[\"False_Northing\",463000.0],PARAMETER[\"Central_Meridian\",5.38763888888889]," +
                    "PARAMETER[\"Scale_Factor\",0.9999079],PARAMETER[\"Latitude_Of_Origin\",52.15616055555555],UNIT[\"Meter\",1.0]]");
            }

            public static class World
            {
                public static ProjectionInfo WebMercator { get; } = ProjectionInfo.FromEsriString(ProjectedCoordinateSystem.WebMercator.WKT);
            }
        }

        public static class Geographic
        {
            public static class World
            {
                public static ProjectionInfo WGS1984 { get; } = ProjectionInfo.FromEsriString(GeographicCoordinateSystem.WGS84.WKT);
            }
        }
    }

    public static class Reproject
    {
        private static readonly CoordinateTransformationFactory factory = new CoordinateTransformationFactory();

        /// <summary>
        /// Reprojects numPoints (x, y) pairs of xy in place, from pair startIndex on. Z values are not
        /// changed. Nothing happens when either system is missing or both are equal.
        /// </summary>
        public static void ReprojectPoints(double[] xy, double[] z, ProjectionInfo source, ProjectionInfo dest, int startIndex, int numPoints)
        {
            if (source == null || dest == null || source.Equals(dest))
            {
                return;
            }
            MathTransform transform = factory.CreateFromCoordinateSystems(source.CoordinateSystem, dest.CoordinateSystem).MathTransform;
            for (int i = startIndex; i < startIndex + numPoints; i++)
            {
                double x = xy[2 * i], y = xy[2 * i + 1];
                transform.Transform(ref x, ref y);
                xy[2 * i] = x;
                xy[2 * i + 1] = y;
            }
        }
    }
}
