using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using NetTopologySuite.Geometries;
using Quarovan.Dam.Data.DataPlugins.Configuration;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Maps;
using Quarovan.Soilbase;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Data.DataPlugins
{
    /// <summary>
    /// The details of the imported data: the map geometries of the shape file sources that name a
    /// shape file (the background of the map), the soils and 1D profiles of the soil databases
    /// (MGeoBase), the points of the surface lines.
    /// </summary>
    public partial class DataPluginImporter
    {
        private readonly Dictionary<string, Maps.IFeature> mapGeometries = new Dictionary<string, Maps.IFeature>();
        private SoilList databaseSoils = new SoilList();
        private List<SoilProfile1D> databaseProfiles = new List<SoilProfile1D>();

        /// <summary>
        /// The ids of the map geometries read by <see cref="ImportDataForDikeRings"/>.
        /// </summary>
        public IEnumerable<string> MapGeometryIdList => mapGeometries.Keys.ToList();

        public NetTopologySuite.Geometries.Geometry GetMapGeometry(string id)
        {
            return mapGeometries.TryGetValue(id, out var feature) ? feature.Geometry : null;
        }

        public IEnumerable<NameValueParameter> GetMapGeometryAttributes(string id)
        {
            if (!mapGeometries.TryGetValue(id, out var feature) || feature.Attributes == null)
            {
                return null;
            }
            return feature.Attributes.GetNames().Select(n => new NameValueParameter
            {
                ParameterName = n,
                ParameterValue = Convert.ToString(feature.Attributes[n], CultureInfo.InvariantCulture)
            }).ToList();
        }

        /// <summary>
        /// The names of the soils of the soil databases (the same for every dike ring).
        /// </summary>
        public IEnumerable<string> GetSoilIdList(string dikeRingId)
        {
            return databaseSoils.Soils.Select(s => s.Name).ToList();
        }

        /// <summary>
        /// The colour (ARGB), permeability and unit weights (dry: above, wet: below the phreatic
        /// level) of the soil; empty when there is no such soil.
        /// </summary>
        public IEnumerable<NameValueParameter> GetSoilDetails(string dikeRingId, string soilId)
        {
            var soil = databaseSoils.Soils.FirstOrDefault(s => s.Name == soilId);
            if (soil == null)
            {
                return new NameValueParameter[0];
            }
            return new[]
            {
                Parameter("SoilColor", soil.Color.ToArgb()),
                Parameter("SoilPermeabKx", soil.PermeabKx),
                Parameter("SoilGamDry", soil.AbovePhreaticLevel),
                Parameter("SoilGamWet", soil.BelowPhreaticLevel)
            };
        }

        public IEnumerable<string> GetSoilProfile1DIdList(string dikeRingId)
        {
            return databaseProfiles.Select(p => p.Name).ToList();
        }

        /// <summary>
        /// The layers of the 1D profile of the soil databases; null when there is no such profile.
        /// </summary>
        public DataPluginSoilProfile1D GetSoilProfile1DDetails(string dikeRingId, string profileId)
        {
            var profile = databaseProfiles.FirstOrDefault(p => p.Name == profileId);
            if (profile == null)
            {
                return null;
            }
            var result = new DataPluginSoilProfile1D { Name = profile.Name };
            result.Layers.AddRange(profile.Layers.Select(l => new DataPluginSoilLayer1D { TopLevel = l.TopLevel, SoilName = l.Soil?.Name }));
            return result;
        }

        /// <summary>
        /// The points of the imported surface line of the dike ring.
        /// </summary>
        public List<DataPluginPoint> GetSurfaceLinePoints(string dikeRingId, string surfaceLineId)
        {
            var surfaceLine = FindSurfaceLine(dikeRingId, surfaceLineId);
            return surfaceLine == null ? new List<DataPluginPoint>() :
                   surfaceLine.Geometry.Points.Select(p => new DataPluginPoint { X = p.X, Y = p.Y, Z = p.Z }).ToList();
        }

        /// <summary>
        /// The characteristic points of the imported surface line of the dike ring.
        /// </summary>
        public List<DataPluginPoint> GetSurfaceLineCharacteristicPoints(string dikeRingId, string surfaceLineId)
        {
            var surfaceLine = FindSurfaceLine(dikeRingId, surfaceLineId);
            return surfaceLine == null ? new List<DataPluginPoint>() :
                   surfaceLine.CharacteristicPoints.Where(p => p.CharacteristicPointType != CharacteristicPointType.None)
                              .Select(p => new DataPluginPoint { Id = p.CharacteristicPointType.ToString(), X = p.X, Y = p.Y, Z = p.Z }).ToList();
        }

        private SurfaceLine2 FindSurfaceLine(string dikeRingId, string surfaceLineId)
        {
            return WaterBoardInfo.Dikes.Where(d => dikeRingId == null || d.Name == dikeRingId)
                                 .SelectMany(d => d.SurfaceLines2).FirstOrDefault(s => s.Name == surfaceLineId);
        }

        private static NameValueParameter Parameter(string name, IConvertible value)
        {
            return new NameValueParameter { ParameterName = name, ParameterValue = value.ToString(CultureInfo.InvariantCulture) };
        }

        /// <summary>
        /// Reads the map geometries and the soil databases of the data sources.
        /// </summary>
        private void ImportDetails()
        {
            mapGeometries.Clear();
            foreach (var source in DataSources.Where(s => s.DataSourceType == DataSourceType.ShapeFile))
            {
                var file = ResolvePath(source.DataLocation);
                if (!file.EndsWith(ShapeFileLocation.FileExtensionString, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                try
                {
                    foreach (var feature in FeatureRepository.CreateFromShapeFile(file).Features)
                    {
                        mapGeometries[feature.Id.ToString()] = feature;
                    }
                }
                catch (Exception e)
                {
                    Messages.Add(new LogMessage(LogMessageType.Error, file, string.Format("{0} cannot be read: {1}", file, e.Message)));
                }
            }
            databaseSoils = new SoilList();
            databaseProfiles = new List<SoilProfile1D>();
            foreach (var source in DataSources.Where(s => s.DataSourceType == DataSourceType.MGeoBase))
            {
                var file = ResolvePath(source.DataLocation);
                try
                {
                    if (!File.Exists(file))
                    {
                        throw new FileNotFoundException("The file does not exist", file);
                    }
                    var soils = SoilbaseDB.Create(file).GetSoils();
                    databaseSoils.Soils.AddRange(soils.Soils);
#pragma warning disable 618
                    databaseProfiles.AddRange(new MGeobaseDB(soils).AddSoilProfiles(file));
#pragma warning restore 618
                }
                catch (Exception e)
                {
                    Messages.Add(new LogMessage(LogMessageType.Error, file, string.Format("{0} cannot be read: {1}", file, e.Message)));
                }
            }
        }
    }
}
