using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetTopologySuite.Geometries;
using Quarovan.Maps;

namespace Quarovan.Dam.Data.Importers
{
    /// <summary>
    /// Sets properties of locations from the attributes of shape files (see
    /// <see cref="LocationShapeFileAttributeMap"/>). A file of polygons gives a location the values
    /// of the polygon that covers its point (XRd, YRd); a file of lines gives a location the values
    /// of the line that crosses the location's cross-section: the line of the cross-section file
    /// (<see cref="RegisterCrossSectionAttribute"/>) whose attribute holds the location's name.
    /// Problems per location (no or several matching features, a missing attribute) are collected
    /// in <see cref="ImportErrors"/>.
    /// </summary>
    public class LocationPropertyImporter
    {
        private readonly List<LocationAttributeMapping> mappings = new List<LocationAttributeMapping>();
        private readonly List<Exception> importErrors = new List<Exception>();
        private string crossSectionAttributeName;
        private string crossSectionFile;

        /// <summary>
        /// The locations to set the properties of.
        /// </summary>
        public IEnumerable<Location> Targets { get; set; }

        /// <summary>
        /// The folder the shape files are looked for in.
        /// </summary>
        public string DataFileLocation { get; set; }

        public IEnumerable<Exception> ImportErrors => importErrors;

        /// <summary>
        /// Registers the attribute with its field name and shape file of the map.
        /// </summary>
        public void RegisterAttributeMapping(string attributeId)
        {
            RegisterAttributeMapping(attributeId, null, null);
        }

        /// <summary>
        /// Registers the attribute with its field name of the map, read from the shape file (the
        /// map's when null).
        /// </summary>
        public void RegisterAttributeMapping(string attributeId, string file)
        {
            RegisterAttributeMapping(attributeId, null, file);
        }

        /// <summary>
        /// Registers the attribute with its field name (the map's when null), read from the shape
        /// file (the map's when null).
        /// </summary>
        /// <exception cref="ArgumentException">No attribute id is given.</exception>
        /// <exception cref="NotSupportedException">The attribute is no property attribute of the map.</exception>
        /// <exception cref="FileNotFoundException">The shape file does not exist.</exception>
        public void RegisterAttributeMapping(string attributeId, string attributeName, string file)
        {
            if (string.IsNullOrEmpty(attributeId))
            {
                throw new ArgumentException("No attribute id given", nameof(attributeId));
            }
            if (!LocationShapeFileAttributeMap.IsPropertyAttribute(attributeId))
            {
                throw new NotSupportedException(string.Format("The attribute '{0}' is not supported", attributeId));
            }
            var mapping = LocationShapeFileAttributeMap.GetAttributeMapping(attributeId);
            mapping.Name = attributeName ?? mapping.Name;
            mapping.File = ExistingFile(file ?? mapping.File).FullPath;
            mappings.Add(mapping);
        }

        /// <summary>
        /// Registers the field of the cross-section lines that holds the name of their location, and
        /// their shape file.
        /// </summary>
        public void RegisterCrossSectionAttribute(string attributeName, string file)
        {
            if (string.IsNullOrEmpty(attributeName))
            {
                throw new ArgumentException("No attribute name given", nameof(attributeName));
            }
            crossSectionAttributeName = attributeName;
            crossSectionFile = ExistingFile(file).FullPath;
        }

        /// <exception cref="InvalidOperationException">No targets are set, or a file of lines is
        /// read without a registered cross-section file.</exception>
        public void Import()
        {
            if (Targets == null)
            {
                throw new InvalidOperationException("No targets set");
            }
            foreach (var group in mappings.GroupBy(m => m.File, StringComparer.OrdinalIgnoreCase))
            {
                var repository = CreateFromShapeFile(new ShapeFileLocation(group.Key));
                var supported = new HashSet<string>(repository.SupportedAttributes ?? new string[0], StringComparer.OrdinalIgnoreCase);
                var present = new List<LocationAttributeMapping>();
                foreach (var mapping in group)
                {
                    if (supported.Contains(mapping.Name))
                    {
                        present.Add(mapping);
                    }
                    else
                    {
                        importErrors.Add(new AttributeMissingException(mapping.Name));
                    }
                }
                var first = repository.Features?.FirstOrDefault();
                if (present.Count == 0 || first == null)
                {
                    continue;
                }
                if (first.Geometry is ILineal)
                {
                    ImportFromLines(repository, present, group.Key);
                }
                else
                {
                    var importer = new PolygonAttributeImporter<Location>
                    {
                        XGetter = l => l.XRd,
                        YGetter = l => l.YRd,
                        FileName = group.Key,
                        AttributeRepository = repository,
                        Targets = Targets,
                        AttributeMappings = present
                    };
                    importer.Import();
                    importErrors.AddRange(importer.Errors);
                }
            }
        }

        /// <summary>
        /// The shape file of the name in <see cref="DataFileLocation"/> (or the current folder).
        /// </summary>
        public virtual ShapeFileLocation GetFile(string fileName)
        {
            return string.IsNullOrEmpty(DataFileLocation) ? new ShapeFileLocation(fileName) : new ShapeFileLocation(DataFileLocation, fileName);
        }

        public virtual IFeatureRepository CreateFromShapeFile(ShapeFileLocation file)
        {
            return FeatureRepository.CreateFromShapeFile(file);
        }

        /// <summary>
        /// The features of the cross-section file.
        /// </summary>
        public virtual IFeatureRepository GetCrossSectionRepository(string file)
        {
            return CreateFromShapeFile(new ShapeFileLocation(file));
        }

        /// <summary>
        /// The name under which the cross-section lines hold the name of their location: the
        /// registered name as the repository writes it (shape files may change its case).
        /// </summary>
        public virtual string GetAttributeName(IFeatureRepository crossSectionRepository)
        {
            return crossSectionRepository.SupportedAttributes?.FirstOrDefault(n => n.Equals(crossSectionAttributeName, StringComparison.OrdinalIgnoreCase))
                   ?? crossSectionAttributeName;
        }

        private ShapeFileLocation ExistingFile(string file)
        {
            var location = GetFile(file);
            if (location == null || !location.Exists)
            {
                throw new FileNotFoundException("The shape file does not exist", location?.FullPath ?? file);
            }
            return location;
        }

        private void ImportFromLines(IFeatureRepository repository, List<LocationAttributeMapping> present, string file)
        {
            if (crossSectionFile == null)
            {
                throw new InvalidOperationException(string.Format("{0} holds lines, but no cross-section file is registered", file));
            }
            var crossSections = GetCrossSectionRepository(crossSectionFile);
            var nameAttribute = GetAttributeName(crossSections);
            var sections = crossSections.Features.Where(f => f.Attributes != null && f.Attributes.Exists(nameAttribute)).ToList();
            foreach (var location in Targets)
            {
                var section = sections.FirstOrDefault(f => string.Equals(Convert.ToString(f.Attributes[nameAttribute]), location.Name, StringComparison.OrdinalIgnoreCase));
                if (section == null)
                {
                    importErrors.Add(new FeatureCoverageException(string.Format("No cross-section of location '{0}' in {1}", location.Name, crossSectionFile)));
                    continue;
                }
                var crossing = repository.Query(section).Where(f => f.Geometry.Intersects(section.Geometry)).ToList();
                if (crossing.Count != 1)
                {
                    importErrors.Add(new FeatureCoverageException(string.Format("{0} lines of {1} cross the cross-section of location '{2}'",
                        crossing.Count == 0 ? "No" : "Several", file, location.Name)));
                    continue;
                }
                foreach (var mapping in present)
                {
                    if (!crossing[0].Attributes.Exists(mapping.Name))
                    {
                        importErrors.Add(new AttributeMissingException(mapping.Name));
                    }
                    else
                    {
                        mapping.Action(location, crossing[0].Attributes[mapping.Name]);
                    }
                }
            }
        }
    }
}
