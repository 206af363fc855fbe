/*
 * Turns each feature of the repository into a NetTopologySuite feature with a copied attribute
 * table. It then writes them all in one call to a shape file whose path is the folder combined
 * with the name and the shape file extension.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetTopologySuite.Features;
using NetTopologySuite.IO.Esri;
using Quarovan.Maps;

namespace Quarovan.Dam.Data.IO
{
    /// <summary>
    /// Writes the features of a repository, with their attributes, to the shape file of the name
    /// in the folder.
    /// </summary>
    public class ShapeFileExporter : IExport
    {
        private readonly string name;
        private readonly string folder;
        private readonly IFeatureRepository repository;

        public ShapeFileExporter(string name, string folder, IFeatureRepository repository)
        {
            this.name = name;
            this.folder = folder;
            this.repository = repository;
        }

        public void Export()
        {
            // The cast gives the sequence the IFeature element type that the writer takes. Select
            // is lazy, so the repository's features are enumerated only when WriteAllFeatures
            // reads them.
            var features = repository.Features.Select(f => (NetTopologySuite.Features.IFeature) new NetTopologySuite.Features.Feature(f.Geometry, ToTable(f.Attributes)));
            Shapefile.WriteAllFeatures(features, Path.Combine(folder, name + ShapeFileLocation.FileExtensionString));
        }

        private static AttributesTable ToTable(IAttributesTable attributes)
        {
            var table = new AttributesTable();
            // A feature with a null attribute table gets an empty table, so it is still written,
            // without attributes.
            foreach (var attributeName in attributes?.GetNames() ?? new string[0])
            {
                table.Add(attributeName, attributes[attributeName]);
            }
            return table;
        }
    }
}
