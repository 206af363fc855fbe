namespace Quarovan.Maps
{
    using System.Collections.Generic;
    using System.IO;
    using NetTopologySuite.Features;
    using NetTopologySuite.IO.Esri;

    /// <summary>
    /// Reads the features of a shape file, with their attributes unless these are to be ignored.
    /// </summary>
    public class ShapeFileReader : FileReader<ShapeFileLocation, IFeature>
    {
        public ShapeFileReader(ShapeFileLocation file)
            : base(file)
        {
        }

        /// <summary>
        /// When set, the features get empty attribute tables.
        /// </summary>
        public bool IgnoreAttributeData { get; set; }

        public override IEnumerable<IFeature> Read()
        {
            if (!File.Exists)
            {
                throw new FileNotFoundException("Shape file not found", File.FullPath);
            }

            var result = new List<IFeature>();
            foreach (var feature in Shapefile.ReadAllFeatures(File.FullPath))
            {
                var innerFeature = IgnoreAttributeData
                    ? new NetTopologySuite.Features.Feature(feature.Geometry, new AttributesTable())
                    : feature;
                result.Add(Feature.Create(innerFeature));
            }

            return result;
        }
    }
}
