using System;
using System.Linq;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Gives the location jobs of a water board their water levels in time.
    /// </summary>
    public static class WaterBoardJobImporter
    {
        /// <summary>
        /// Each location job gets the series of the collection whose location id is the name of
        /// its location (without case); a job without such a series keeps what it had.
        /// </summary>
        public static void ImportWaterlevels(WaterBoardJob waterBoardJob, TimeSerieCollection timeSerieCollection)
        {
            foreach (var locationJob in waterBoardJob.GetLocationJobs().Where(j => j.Location != null))
            {
                var serie = timeSerieCollection.Series.FirstOrDefault(s =>
                    string.Equals(s.LocationId, locationJob.Location.Name, StringComparison.InvariantCultureIgnoreCase));
                if (serie != null)
                {
                    locationJob.WaterLevelTimeSerie = serie;
                }
            }
        }
    }
}
