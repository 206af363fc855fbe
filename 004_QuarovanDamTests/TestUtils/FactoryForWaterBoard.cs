using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Dam.Data;

namespace Quarovan.Dam.TestHelper
{
    /// <summary>
    /// A water board job for the tests: water board "WaterBoard" with dike "Dike" and one location
    /// "Location1", each with its job; and water level time series for that location.
    /// </summary>
    public static class FactoryForWaterBoard
    {
        public const string LocationName = "Location1";

        public static WaterBoardJob CreateWaterBoardJobWithOneLocationWithoutWaterLevelTimeSeries()
        {
            var waterBoard = new WaterBoard { Name = "WaterBoard" };
            var dike = new Dike { Name = "Dike" };
            var location = new Location { Name = LocationName };
            dike.Locations.Add(location);
            waterBoard.Dikes.Add(dike);

            var dikeJob = new DikeJob(dike);
            dikeJob.Jobs.Add(new LocationJob(location));
            var waterBoardJob = new WaterBoardJob(waterBoard);
            waterBoardJob.Jobs.Add(dikeJob);
            return waterBoardJob;
        }

        /// <summary>The subjects of the job and of all jobs under it that are to be disposed.</summary>
        public static IEnumerable<IDisposable> GetDisposableObjectsFromWaterBoardJob(WaterBoardJob waterBoardJob)
        {
            return GetJobs(waterBoardJob).Select(job => job.Subject).OfType<IDisposable>().ToList();
        }

        /// <summary>One water level series of "Location1": 1.0 at 1 January 2012, 1.5 a day later.</summary>
        public static TimeSerieCollection CreateTimeSerieCollectionWithOneLocation()
        {
            var timeSerie = new TimeSerie { LocationId = LocationName, ParameterId = "Waterlevel" };
            timeSerie.Entries.Add(new TimeSerieEntry { DateTime = new DateTime(2012, 1, 1), Value = 1.0 });
            timeSerie.Entries.Add(new TimeSerieEntry { DateTime = new DateTime(2012, 1, 2), Value = 1.5 });
            var collection = new TimeSerieCollection();
            collection.Series.Add(timeSerie);
            return collection;
        }

        private static IEnumerable<DamJob> GetJobs(DamJob job)
        {
            yield return job;
            if (job is CompositeJob composite)
            {
                foreach (var child in composite.Jobs.SelectMany(GetJobs))
                {
                    yield return child;
                }
            }
        }
    }
}
