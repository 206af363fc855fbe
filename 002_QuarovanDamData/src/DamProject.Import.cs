using System;
using System.Linq;
using Quarovan.Dam.Data.DataPlugins.Configuration;
using Quarovan.Standard;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Data
{
    public partial class DamProject
    {
        /// <summary>
        /// Makes the project from the data of an import definition (File > New): its water board
        /// with all dike rings, the projection of its coordinates and the project type. What is
        /// wrong or missing in the data is not thrown but reported: in the log and in the
        /// project's calculation messages (which are saved next to the project as its log).
        /// </summary>
        /// <param name="dataPath">The folder of the definition file; the data locations are relative to it.</param>
        public void Import(string dataPath, DataSourceContainer dataSourceContainer, DamProjectType damProjectType, ProgressDelegate progress)
        {
            var messages = DamProjectData.CalculationMessages;
            messages.Clear();
            var damType = DamType.Primary;
            WaterBoard waterBoard;
            try
            {
                waterBoard = WaterBoardImporter.ImportDataForDikeRings("", dataPath, dataSourceContainer, null, damType, damProjectType, progress, messages);
            }
            catch (Exception e)
            {
                messages.Add(new LogMessage(LogMessageType.FatalError, dataSourceContainer, "The import failed: " + e.Message));
                waterBoard = new WaterBoard();
            }
            if (waterBoard.Dikes.Count == 0)
            {
                messages.Add(new LogMessage(LogMessageType.Error, dataSourceContainer, "The import gave no dike with locations"));
                waterBoard.Dikes.Add(new Dike());
            }
            DamProjectData.WaterBoard = waterBoard;
            DamProjectData.DamProjectType = damProjectType;
            DamProjectData.DataSourceEsriProjection = dataSourceContainer.DataSourceEsriProjection ?? DamProjectData.DataSourceEsriProjection;
            foreach (var message in messages)
            {
                LogManager.Add(message);
            }
            progress?.Invoke(1.0);
        }
    }
}
