using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Data.DataPlugins.Configuration
{
    /// <summary>
    /// Kind of source a data set definition points to.
    /// </summary>
    public enum DataSourceType
    {
        CSVFile,
        MDBFile,
        Location,
        BackgroundShapeFiles,
        ShapeFiles
    }

    /// <summary>
    /// One source of a data set: its kind and where it lies, relative to the definition file.
    /// </summary>
    public class DataSource
    {
        public DataSourceType DataSourceType { get; set; }
        public string DataLocation { get; set; }
    }

    /// <summary>
    /// An attribute of the data set and the file (e.g. a shape file) it is read from.
    /// </summary>
    public class DataAttribute
    {
        public string AttributeId { get; set; }
        public string AttributeName { get; set; }
        public string DataSource { get; set; }
    }

    /// <summary>
    /// The data set definition (.defx): the sources and attributes a new project is imported from.
    /// </summary>
    public class DataSourceContainer
    {
        public List<DataSource> DataSourceList { get; set; } = new List<DataSource>();
        public List<DataAttribute> DataAttributes { get; set; } = new List<DataAttribute>();
        public string MapSoilProfile2D { get; set; }
        public string SensorConfigurationFilename { get; set; }
        public string DataSourceEsriProjection { get; set; }
        public bool IsImportAsRelativeProfiles { get; set; }
        public CharacteristicPointType SoilProfileCharacteristicPointReference { get; set; }

        public void Add(DataAttribute dataAttribute)
        {
            DataAttributes.Add(dataAttribute);
        }

        /// <summary>
        /// Gives the attributes whose id is not among the supported ones.
        /// </summary>
        public static IEnumerable<DataAttribute> Validate(DataSourceContainer container, IEnumerable<string> supportedAttributes)
        {
            var supported = new HashSet<string>(supportedAttributes.Select(a => a.ToLowerInvariant()));
            return container.DataAttributes.Where(a => !supported.Contains((a.AttributeId ?? a.AttributeName ?? "").ToLowerInvariant())).ToList();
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
    }
}
