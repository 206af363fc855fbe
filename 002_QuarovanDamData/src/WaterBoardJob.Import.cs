using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Dam.Data
{
    public partial class WaterBoardJob
    {
        /// <summary>
        /// The location jobs of all dikes.
        /// </summary>
        public IEnumerable<LocationJob> GetLocationJobs()
        {
            return Jobs.OfType<CompositeJob>().SelectMany(d => d.Jobs).OfType<LocationJob>();
        }

        /// <summary>
        /// Whether every location of every dike has water levels in time.
        /// </summary>
        public bool AreAllDikeLocationsWaterLevelTimeSeriesAssigned()
        {
            return GetLocationJobs().All(j => j.WaterLevelTimeSerie != null);
        }
    }
}
