/*
 * For each profile-location feature, finds the location of the same name (case ignored) and takes
 * the characteristic-line features that the spatial query returns and that really intersect the
 * profile. It maps each line's type attribute to a characteristic point type and moves that point
 * of the location's surface line to the crossing. The two repositories are either assigned by the
 * caller or, when a data folder is given, loaded from the two fixed shape files at the start of
 * Import. Both are checked for features and required attributes before any point is moved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Maps;

namespace Quarovan.Dam.Data.Importers
{
    /// <summary>
    /// Places the characteristic points of the surface lines of locations where lines of
    /// characteristic points cross the profile lines of the locations. A profile line names its
    /// location (LOCATION) and dike ring (DIKERINGID); a characteristic line names the kind of its
    /// points (TEMP_ID, e.g. "kruin-binnen" for the dike top at the polder). A point keeps its
    /// level (Z); X and Y become those of the crossing.
    /// </summary>
    public class LocationCharacteristicPointImporter
    {
        public const string LocationAttribute = "LOCATION";
        public const string DikeRingIdAttribute = "DIKERINGID";
        public const string TypeAttribute = "TEMP_ID";

        /// <summary>
        /// The shape files read from the data folder.
        /// </summary>
        public const string ProfileLocationsFileName = "profiellocaties.shp";
        public const string CharacteristicLinesFileName = "karakteristiekepunten.shp";

        /// <summary>
        /// The lookup ignores case, so "Kruin-Binnen" maps like "kruin-binnen". A line whose type
        /// is not in this table is skipped.
        /// </summary>
        private static readonly Dictionary<string, CharacteristicPointType> types =
            new Dictionary<string, CharacteristicPointType>(StringComparer.OrdinalIgnoreCase)
            {
                { "maaiveld-buiten", CharacteristicPointType.SurfaceLevelOutside },
                { "teen-buiten", CharacteristicPointType.DikeToeAtRiver },
                { "kruin-buitenberm", CharacteristicPointType.ShoulderTopOutside },
                { "insteek-buitenberm", CharacteristicPointType.ShoulderBaseOutside },
                { "kruin-buiten", CharacteristicPointType.DikeTopAtRiver },
                { "verkeersbelasting-buiten", CharacteristicPointType.TrafficLoadOutside },
                { "verkeersbelasting-binnen", CharacteristicPointType.TrafficLoadInside },
                { "kruin-binnen", CharacteristicPointType.DikeTopAtPolder },
                { "insteek-binnenberm", CharacteristicPointType.ShoulderBaseInside },
                { "kruin-binnenberm", CharacteristicPointType.ShoulderTopInside },
                { "teen-binnen", CharacteristicPointType.DikeToeAtPolder },
                { "sloot-dijkzijde", CharacteristicPointType.DitchDikeSide },
                { "slootbodem-dijkzijde", CharacteristicPointType.BottomDitchDikeSide },
                { "slootbodem-polderzijde", CharacteristicPointType.BottomDitchPolderSide },
                { "sloot-polderzijde", CharacteristicPointType.DitchPolderSide },
                { "maaiveld-binnen", CharacteristicPointType.SurfaceLevelInside }
            };

        /// <summary>
        /// Null when the importer is built with locations only; Import then uses whatever
        /// repositories were assigned through the properties.
        /// </summary>
        private readonly string dataFolder;
        private readonly IEnumerable<Location> locations;

        public LocationCharacteristicPointImporter(IEnumerable<Location> locations)
        {
            this.locations = locations;
        }

        /// <summary>
        /// An importer that reads the profile locations and characteristic lines from the shape
        /// files in the folder.
        /// </summary>
        public LocationCharacteristicPointImporter(string dataFolder, IEnumerable<Location> locations) : this(locations)
        {
            this.dataFolder = dataFolder;
        }

        public IFeatureRepository CharacteristicLineRepository { get; set; }

        public IFeatureRepository ProfileLocationsRepository { get; set; }

        /// <exception cref="DirectoryNotFoundException">The data folder does not exist.</exception>
        /// <exception cref="InvalidOperationException">A repository is missing or its features lack
        /// the attributes needed.</exception>
        public void Import()
        {
            // With a data folder, repositories assigned before Import are replaced by those read
            // from the folder's two files.
            if (dataFolder != null)
            {
                if (!Directory.Exists(dataFolder))
                {
                    throw new DirectoryNotFoundException(string.Format("The folder '{0}' does not exist", dataFolder));
                }
                ProfileLocationsRepository = FeatureRepository.CreateFromShapeFile(new ShapeFileLocation(dataFolder, ProfileLocationsFileName));
                CharacteristicLineRepository = FeatureRepository.CreateFromShapeFile(new ShapeFileLocation(dataFolder, CharacteristicLinesFileName));
            }
            // Checked has thrown if any feature lacks its attributes. The checked list then only
            // filters the query results below, so every line used has a type attribute.
            var lines = Checked(CharacteristicLineRepository, "characteristic lines", TypeAttribute);
            var profiles = Checked(ProfileLocationsRepository, "profile locations", LocationAttribute, DikeRingIdAttribute);
            foreach (var profile in profiles)
            {
                // Only the first location whose name matches (case ignored) is used. Profiles with
                // no matching location, or whose location has no surface line, are skipped.
                var name = Convert.ToString(profile.Attributes[LocationAttribute]);
                var location = locations.FirstOrDefault(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase));
                if (location?.SurfaceLine2 == null)
                {
                    continue;
                }
                // The query result is filtered again on true intersection with the profile
                // geometry, and on membership of the checked list.
                foreach (var line in CharacteristicLineRepository.Query(profile).Where(l => lines.Contains(l) && l.Geometry.Intersects(profile.Geometry)))
                {
                    CharacteristicPointType type;
                    // An empty or unlisted type does not fail the import; that line is just
                    // skipped.
                    if (!types.TryGetValue(Convert.ToString(line.Attributes[TypeAttribute]) ?? "", out type))
                    {
                        continue;
                    }
                    // Intersects has held, so the intersection has a coordinate. When the line
                    // crosses the profile more than once, only the first coordinate is taken.
                    var crossing = line.Geometry.Intersection(profile.Geometry).Coordinates.First();
                    SetPoint(location.SurfaceLine2, type, crossing.X, crossing.Y);
                }
            }
        }

        /// <summary>
        /// Materializes the features once and throws when the repository, its features or the list
        /// is null or empty. One feature with a null table or a missing attribute fails the whole
        /// import.
        /// </summary>
        private static List<IFeature> Checked(IFeatureRepository repository, string what, params string[] attributes)
        {
            var features = repository?.Features?.ToList();
            if (features == null || features.Count == 0)
            {
                throw new InvalidOperationException(string.Format("No {0} loaded", what));
            }
            foreach (var attribute in attributes)
            {
                if (features.Any(f => f.Attributes == null || !f.Attributes.Exists(attribute)))
                {
                    throw new InvalidOperationException(string.Format("The {0} lack the attribute {1}", what, attribute));
                }
            }
            return features;
        }

        /// <summary>
        /// The point keeps its existing Z, or gets 0.0 when the type has no point yet. If the
        /// characteristic points must lie on the geometry, EnsurePointOfType places the point at
        /// (x, y, z). Otherwise only an existing point is moved, and a missing one stays missing.
        /// </summary>
        private static void SetPoint(SurfaceLine2 surfaceLine, CharacteristicPointType type, double x, double y)
        {
            var point = surfaceLine.CharacteristicPoints.GetGeometryPoint(type);
            var z = point?.Z ?? 0.0;
            if (surfaceLine.CharacteristicPoints.GeometryMustContainPoint)
            {
                surfaceLine.EnsurePointOfType(x, y, z, type);
            }
            else if (point != null)
            {
                point.X = x;
                point.Y = y;
            }
        }
    }
}
