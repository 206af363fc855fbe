using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.Dam.Data.DataPlugins;
using Quarovan.Dam.Data.DataPlugins.Configuration;
using Quarovan.Dam.Data.Geometry2DImporter;
using Quarovan.Standard;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Builds a water board from an import definition (.defx) through the data plug-ins.
    /// </summary>
    public static class WaterBoardImporter
    {
        /// <summary>
        /// The ids of the dike rings in the data of the definition; the messages tell what is
        /// wrong or missing.
        /// </summary>
        public static IEnumerable<string> ImportDikeRingIds(string dataPath, DataSourceContainer dataSourceContainer, DamType damType,
                                                            DamProjectType damProjectType, out List<LogMessage> messages)
        {
            var importer = CreateImporter(dataPath, dataSourceContainer);
            var ids = importer.GetDikeRingIdList(damType);
            messages = importer.Messages;
            return ids;
        }

        /// <summary>
        /// Imports the dike rings; the messages go to the log.
        /// </summary>
        public static WaterBoard ImportDataForDikeRings(string waterBoardName, string dataPath, DataSourceContainer dataSourceContainer,
                                                        IEnumerable<string> dikeRingIds, DamType damType, DamProjectType damProjectType,
                                                        ProgressDelegate progress)
        {
            var messages = new List<LogMessage>();
            var waterBoard = ImportDataForDikeRings(waterBoardName, dataPath, dataSourceContainer, dikeRingIds, damType, damProjectType, progress, messages);
            foreach (var message in messages)
            {
                LogManager.Add(message);
            }
            return waterBoard;
        }

        /// <summary>
        /// Imports the dike rings (all when <paramref name="dikeRingIds"/> is null) of the data
        /// of the definition, whose locations are relative to <paramref name="dataPath"/>. The
        /// water board gets the name when one is given; the locations get the project type and
        /// the folder of 2D geometries. Problems are added to <paramref name="messages"/>.
        /// </summary>
        public static WaterBoard ImportDataForDikeRings(string waterBoardName, string dataPath, DataSourceContainer dataSourceContainer,
                                                        IEnumerable<string> dikeRingIds, DamType damType, DamProjectType damProjectType,
                                                        ProgressDelegate progress, List<LogMessage> messages)
        {
            var importer = CreateImporter(dataPath, dataSourceContainer);
            // An attribute must name a parameter of a location (or be the location id).
            var supported = typeof(Location).GetProperties().Select(p => p.Name).Concat(new[] { DataPluginImporter.LocationIdAttribute });
            foreach (var problem in DataSourceContainer.Validate(dataSourceContainer, supported))
            {
                messages.Add(new LogMessage(LogMessageType.Warning, dataSourceContainer, problem));
            }
            importer.ImportDataForDikeRings(dikeRingIds, damType, progress);
            messages.AddRange(importer.Messages);
            var waterBoard = importer.WaterBoardInfo;
            if (!string.IsNullOrEmpty(waterBoardName))
            {
                waterBoard.Name = waterBoardName;
            }
            string map2D = null;
            if (!string.IsNullOrEmpty(dataSourceContainer.MapSoilProfile2D))
            {
                map2D = importer.ResolvePath(dataSourceContainer.MapSoilProfile2D);
                SoilGeometry2DFileChecker.Check(map2D, waterBoard.Segments, messages);
            }
            foreach (var dike in waterBoard.Dikes)
            {
                if (map2D != null)
                {
                    dike.MapForSoilGeometries2D = map2D;
                }
                foreach (var location in dike.Locations)
                {
                    location.DamType = damType;
                    location.DamProjectType = damProjectType;
                    dike.UpdateLocation(location);
                }
            }
            return waterBoard;
        }

        private static DataPluginImporter CreateImporter(string dataPath, DataSourceContainer dataSourceContainer)
        {
            var importer = new DataPluginImporter { Attributes = dataSourceContainer.DataAttributes };
            importer.SetDataSources(dataPath, dataSourceContainer.DataSourceList);
            return importer;
        }
    }
}
