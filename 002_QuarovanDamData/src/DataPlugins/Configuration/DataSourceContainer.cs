using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Data.DataPlugins.Configuration
{
    /// <summary>
    /// The import definition of a new project (the .defx file): its data sources, the attributes
    /// read from shape files, the folder of the 2D soil geometries, the sensor workbook and the
    /// projection of the coordinates.
    /// </summary>
    [XmlRoot("DataSourceContainer")]
    public class DataSourceContainer
    {
        public List<DataSource> DataSourceList { get; set; } = new List<DataSource>();

        public List<DataAttribute> DataAttributes { get; set; } = new List<DataAttribute>();

        public string MapSoilProfile2D { get; set; }

        public string SensorConfigurationFilename { get; set; }

        public string DataSourceEsriProjection { get; set; }

        /// <summary>
        /// Whether the layer tops of the 1D profiles are given relative to a characteristic point
        /// of the surface line (see <see cref="SoilProfileCharacteristicPointReference"/>).
        /// </summary>
        public bool IsImportAsRelativeProfiles { get; set; }

        public CharacteristicPointType SoilProfileCharacteristicPointReference { get; set; } = CharacteristicPointType.DikeToeAtPolder;

        public void Add(DataAttribute dataAttribute)
        {
            DataAttributes.Add(dataAttribute);
        }

        public static void Serialize(DataSourceContainer container, string fileName)
        {
            using (var writer = new StreamWriter(fileName))
            {
                new XmlSerializer(typeof(DataSourceContainer)).Serialize(writer, container);
            }
        }

        public static DataSourceContainer Deserialize(string fileName)
        {
            using (var reader = new StreamReader(fileName))
            {
                return (DataSourceContainer) new XmlSerializer(typeof(DataSourceContainer)).Deserialize(reader);
            }
        }

        /// <summary>
        /// The problems of the definition: attributes that are not among the supported ones
        /// (compared without case) and data sources without a location; empty when valid.
        /// </summary>
        public static IEnumerable<string> Validate(DataSourceContainer container, IEnumerable<string> supportedAttributes)
        {
            var supported = new HashSet<string>(supportedAttributes.Select(a => a.ToLowerInvariant()));
            var errors = new List<string>();
            foreach (var attribute in container.DataAttributes)
            {
                var id = attribute.AttributeId ?? attribute.AttributeName ?? "";
                if (!supported.Contains(id.ToLowerInvariant()))
                {
                    errors.Add(string.Format("Attribute '{0}' is not supported", id));
                }
            }
            foreach (var source in container.DataSourceList.Where(s => string.IsNullOrEmpty(s.DataLocation)))
            {
                errors.Add(string.Format("Data source of type {0} has no location", source.DataSourceType));
            }
            return errors;
        }
    }
}
