/*
 * Builds a water board from the data sources of an import definition and reports on it through the
 * Details half of the class. SetDataSources stores the base folder and the sources and drops
 * earlier results; it must be called before anything else, since every public entry point runs
 * CheckDataSources. ImportDataForDikeRings then reads the map and soil details, builds the water
 * board from the csv folder, removes the dike rings not asked for, places the locations from the
 * location shape file and finally applies the shape-file attributes. Those attribute values are
 * also kept in attributeValues, so GetLocationDetails can return them as written; most problems go
 * to Messages rather than being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.Dam.Data.DataPlugins.Configuration;
using Quarovan.Standard;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Data.DataPlugins
{
    /// <summary>
    /// Imports the data sources of an import definition: the csv folder gives the water board
    /// (dikes, locations, surface lines, soil profiles, segments, scenarios), the location shape
    /// file the places of the locations, the other shape files the attributes of the locations.
    /// Problems are collected in <see cref="Messages"/>.
    /// </summary>
    public partial class DataPluginImporter
    {
        /// <summary>
        /// The id of the attribute that names the location shape file and its id field; it is
        /// compared without case and is never applied as a location parameter.
        /// </summary>
        public const string LocationIdAttribute = "location_id";

        private IEnumerable<DataSource> dataSources;
        private string dataPath = "";
        private WaterBoard waterBoard;
        /// <summary>
        /// Keyed by the Location instances of the current water board and holding the raw strings
        /// from the shape files; it is cleared whenever those instances are replaced.
        /// </summary>
        private readonly Dictionary<Location, List<NameValueParameter>> attributeValues = new Dictionary<Location, List<NameValueParameter>>();

        public IEnumerable<DataSource> DataSources => dataSources ?? Enumerable.Empty<DataSource>();

        /// <summary>
        /// The location parameters read from shape files, and the location id field.
        /// </summary>
        public IEnumerable<DataAttribute> Attributes { get; set; } = new DataAttribute[0];

        /// <summary>
        /// Nothing in this class clears the list, so messages pile up across imports.
        /// </summary>
        public List<LogMessage> Messages { get; } = new List<LogMessage>();

        /// <summary>
        /// The imported water board (its name and description, dikes and segments).
        /// </summary>
        /// <exception cref="DataPluginImporterException">No data sources are set.</exception>
        public WaterBoard WaterBoardInfo
        {
            get
            {
                CheckDataSources();
                // Before any import this returns an empty water board, created once and kept.
                return waterBoard ?? (waterBoard = new WaterBoard());
            }
        }

        /// <summary>
        /// Sets the data sources; their locations are relative to the folder <paramref name="path"/>
        /// (or absolute).
        /// </summary>
        public void SetDataSources(string path, IEnumerable<DataSource> sources)
        {
            // A null path becomes empty, so ResolvePath then resolves locations against the
            // current directory.
            dataPath = path ?? "";
            dataSources = sources;
            // The earlier water board belongs to the old sources, so it is dropped and rebuilt
            // lazily.
            waterBoard = null;
            attributeValues.Clear();
        }

        /// <summary>
        /// The ids of the dike rings of the csv data (the "dikering_id" of the locations).
        /// </summary>
        public IEnumerable<string> GetDikeRingIdList(DamType damType)
        {
            CheckDataSources();
            var folder = CsvFolder();
            var file = folder != null ? Path.Combine(folder, ImportDirector.LocationsFile) : null;
            // A null file means there is no csv source; the message then says so instead of naming
            // a path.
            if (file == null || !File.Exists(file))
            {
                Messages.Add(new LogMessage(LogMessageType.Error, this, string.Format("No locations file found ({0})", file ?? "no csv data source")));
                return new List<string>();
            }
            var table = new CsvImportTable(file);
            // Rows with an empty ring id fall under the default id, and duplicates collapse: ids
            // "A", "", "A" give "A" and the default id.
            return table.Rows.Select(r => table.Text(r, CsvImporterLocations.DikeRingIdColumn))
                        .Select(id => string.IsNullOrEmpty(id) ? ImportDirector.DefaultDikeRingId : id).Distinct().ToList();
        }

        /// <summary>
        /// Imports the data of the dike rings (all when <paramref name="dikeRingIds"/> is null).
        /// </summary>
        public void ImportDataForDikeRings(IEnumerable<string> dikeRingIds, DamType damType, ProgressDelegate progress)
        {
            CheckDataSources();
            attributeValues.Clear();
            // The details are read before the csv check, so the map and soil data are available
            // even when there is no csv source.
            ImportDetails();
            var folder = CsvFolder();
            if (folder == null)
            {
                Messages.Add(new LogMessage(LogMessageType.Error, this, "The import definition has no csv data source"));
                // An empty water board replaces any earlier one, so WaterBoardInfo does not return
                // stale data.
                waterBoard = new WaterBoard();
                return;
            }
            var soilDatabase = DataSources.FirstOrDefault(s => s.DataSourceType == DataSourceType.MDBFile);
            // Only the first soil database source is used.
            waterBoard = ImportDirector.Construct(folder, soilDatabase != null ? ResolvePath(soilDatabase.DataLocation) : null, Messages);
            // Progress reaches 0.6, 0.7 and 0.9 only; this method never reports 1.
            progress?.Invoke(0.6);
            if (dikeRingIds != null)
            {
                var ids = dikeRingIds.ToList();
                // The list is copied first because dikes are removed from the collection during
                // the loop; names are compared with case, and an empty id list removes every dike.
                foreach (var dike in waterBoard.Dikes.Where(d => !ids.Contains(d.Name)).ToList())
                {
                    waterBoard.Dikes.Remove(dike);
                    dike.Dispose();
                }
            }
            // Locations are collected after filtering, so only the kept dike rings get points and
            // attributes.
            var locations = waterBoard.Dikes.SelectMany(d => d.Locations).ToList();
            ImportLocationPoints(locations);
            progress?.Invoke(0.7);
            ImportAttributes(locations);
            // IRIS sources are only reported, never read.
            foreach (var source in DataSources.Where(s => s.DataSourceType == DataSourceType.IRIS))
            {
                Messages.Add(new LogMessage(LogMessageType.Warning, this,
                    string.Format("Data source {0} ({1}) is not read: this kind of source is not supported", source.DataLocation, source.DataSourceType)));
            }
            progress?.Invoke(0.9);
        }

        /// <summary>
        /// The parameters of the location: those of the imported location, with the values read
        /// from shape files as they are written there.
        /// </summary>
        public IEnumerable<NameValueParameter> GetLocationDetails(string dikeRingId, string locationId)
        {
            // A null ring id searches every dike; the first location with the name wins.
            var location = WaterBoardInfo.Dikes.Where(d => dikeRingId == null || d.Name == dikeRingId)
                                         .SelectMany(d => d.Locations).FirstOrDefault(l => l.Name == locationId);
            if (location == null)
            {
                return new NameValueParameter[0];
            }
            List<NameValueParameter> read;
            attributeValues.TryGetValue(location, out read);
            read = read ?? new List<NameValueParameter>();
            // A shape-file value replaces a parameter of the same name, compared without case, and
            // is added at the end: a location parameter "TrafficLoad" plus a read "trafficload" =
            // "12,5" yields only the read pair.
            return location.GetParametersAsNameValuePairs()
                           .Where(p => !read.Any(r => r.ParameterName.Equals(p.Key, StringComparison.OrdinalIgnoreCase)))
                           .Select(p => new NameValueParameter { ParameterName = p.Key, ParameterValue = p.Value })
                           .Concat(read).ToList();
        }

        /// <summary>
        /// The full path of a data source location: relative to the data path, with either kind
        /// of path separator.
        /// </summary>
        public string ResolvePath(string location)
        {
            // Both separators are mapped to the platform's, so "csv\data" and "csv/data" resolve
            // alike; a rooted location ignores dataPath in Path.Combine.
            location = (location ?? "").Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
            return Path.GetFullPath(Path.Combine(dataPath, location));
        }

        private void CheckDataSources()
        {
            // An empty collection of sources counts as none.
            if (dataSources == null || !dataSources.Any())
            {
                throw new DataPluginImporterException("No data sources are defined");
            }
        }

        private string CsvFolder()
        {
            // Only the first CSVFile or MSExcel source is used.
            var source = DataSources.FirstOrDefault(s => s.DataSourceType == DataSourceType.CSVFile || s.DataSourceType == DataSourceType.MSExcel);
            return source != null ? ResolvePath(source.DataLocation) : null;
        }

        private DataAttribute LocationIdAttributeOf()
        {
            return Attributes.FirstOrDefault(a => LocationIdAttribute.Equals(a.AttributeId, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Without a location id attribute, the importer's default field name is used.
        /// </summary>
        private string LocationIdField => LocationIdAttributeOf()?.FieldName ?? ShapeFileAttributeImporter.DefaultLocationIdField;

        /// <summary>
        /// Gives the locations the places of the location shape file.
        /// </summary>
        private void ImportLocationPoints(List<Location> locations)
        {
            var source = DataSources.FirstOrDefault(s => s.DataSourceType == DataSourceType.Location);
            var attribute = LocationIdAttributeOf();
            // Points are read only when there is a location source and the location id attribute
            // names its shape file.
            if (source == null || attribute == null || string.IsNullOrEmpty(attribute.DataSource))
            {
                return;
            }
            var file = Path.Combine(ResolvePath(source.DataLocation), attribute.DataSource);
            try
            {
                var points = ShapeFileAttributeImporter.ReadPoints(file, attribute.FieldName);
                foreach (var location in locations)
                {
                    // Locations are looked up by name; a location that is not found keeps the
                    // coordinates of the csv data.
                    if (points.TryGetValue(location.Name, out var point))
                    {
                        location.XRd = point.X;
                        location.YRd = point.Y;
                    }
                    else
                    {
                        Messages.Add(new LogMessage(LogMessageType.Warning, file,
                            string.Format("{0}: location '{1}' is not in it; its coordinates are those of the csv file", file, location.Name)));
                    }
                }
            }
            catch (Exception e)
            {
                Messages.Add(new LogMessage(LogMessageType.Error, file, string.Format("{0} cannot be read: {1}", file, e.Message)));
            }
        }

        /// <summary>
        /// Sets the location parameters that the attributes read from shape files.
        /// </summary>
        private void ImportAttributes(List<Location> locations)
        {
            var folders = DataSources.Where(s => s.DataSourceType == DataSourceType.ShapeFile).Select(s => ResolvePath(s.DataLocation)).ToList();
            // The location id attribute only marks the id field, so it is skipped here.
            foreach (var attribute in Attributes.Where(a => !LocationIdAttribute.Equals(a.AttributeId, StringComparison.OrdinalIgnoreCase)))
            {
                // Without a data source, the file is named after the attribute, for example
                // "TrafficLoad.shp", and the first shape folder that holds it, in source order, is
                // used.
                var shapeFileName = string.IsNullOrEmpty(attribute.DataSource) ? attribute.AttributeId + ".shp" : attribute.DataSource;
                var file = folders.Select(f => Path.Combine(f, shapeFileName)).FirstOrDefault(File.Exists);
                if (file == null)
                {
                    Messages.Add(new LogMessage(LogMessageType.Error, this,
                        string.Format("Shape file '{0}' of attribute '{1}' does not exist", shapeFileName, attribute.AttributeId)));
                    continue;
                }
                try
                {
                    foreach (var pair in ShapeFileAttributeImporter.ReadValues(file, attribute.FieldName, LocationIdField, locations))
                    {
                        // Each pair is one location with the value of the attribute's field for
                        // it.
                        SetLocationParameter(pair.Key, attribute.AttributeId, pair.Value, file);
                    }
                }
                catch (Exception e)
                {
                    Messages.Add(new LogMessage(LogMessageType.Error, file, string.Format("{0} cannot be read: {1}", file, e.Message)));
                }
            }
        }

        private void SetLocationParameter(Location location, string name, string value, string file)
        {
            try
            {
                // The value is set before it is recorded, so only accepted values show up in
                // GetLocationDetails.
                location.SetParameterFromNameValuePair(name, value);
                List<NameValueParameter> values;
                if (!attributeValues.TryGetValue(location, out values))
                {
                    attributeValues[location] = values = new List<NameValueParameter>();
                }
                values.Add(new NameValueParameter { ParameterName = name, ParameterValue = value });
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException)
            {
                // Only format, argument and cast errors become warnings for this one value; any
                // other exception reaches ImportAttributes, which logs the whole file as
                // unreadable and stops reading it.
                Messages.Add(new LogMessage(LogMessageType.Warning, file,
                    string.Format("{0}: location '{1}', {2} = '{3}' is not valid: {4}", file, location.Name, name, value, e.Message)));
            }
        }
    }
}
