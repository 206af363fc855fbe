using System.Collections.Generic;
using Quarovan.Dam.Data;
using Quarovan.Dam.TestHelper;
using Quarovan.Standard.Extensions;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// Each test registers the objects built by the factory so that TearDown can dispose them, even
    /// when an assertion fails part way.
    /// </summary>
    [TestFixture]
    public class WaterBoardJobImporterTest
    {
        private IList<System.IDisposable> disposables;

        [SetUp]
        public void SetUp()
        {
            // A fresh list per test keeps objects from one test from being disposed by another.
            disposables = new List<System.IDisposable>();
        }

        [TearDown]
        public void TearDown()
        {
            foreach (var disposable in disposables)
            {
                disposable.Dispose();
            }

            // Dropping the list makes any use after TearDown fail instead of touching objects that
            // are already disposed.
            disposables = null;
        }

        /// <summary>
        /// This method tests that the import fails when the name of the waterboard job differs.
        /// </summary>
        [Test]
        public void IsTimeSeriesNotImportedIntoLocationWhenNoMatchingId()
        {
            // Note:    The Id of the WaterBoardJob changes constantly.
            //          When using the jobid we changed it to the Name of the location. for testing both should be the same.
            //          The id's of the locationjobs and location objects cannot be used as this will change constantly

            // Setup
            var waterBoardJob = FactoryForWaterBoard.CreateWaterBoardJobWithOneLocationWithoutWaterLevelTimeSeries();
            // Registered right after creation, so the job tree is disposed whether the import
            // succeeds or not.
            disposables.AddRange(FactoryForWaterBoard.GetDisposableObjectsFromWaterBoardJob(waterBoardJob));
            
            // We change the name of the location due to the lookup for the location
            ((waterBoardJob.Jobs[0] as DikeJob).Jobs[0] as LocationJob).Location.Name = "Othername";
            // This collection holds series for the factory's location name only, so after the
            // rename no series has a matching name and nothing is assigned.
            var timeSeriesCollection = FactoryForWaterBoard.CreateTimeSerieCollectionWithOneLocation();
            
            // Call            
            WaterBoardJobImporter.ImportWaterlevels(waterBoardJob, timeSeriesCollection);
            
            // Assert
            Assert.IsFalse(waterBoardJob.AreAllDikeLocationsWaterLevelTimeSeriesAssigned(), "Check if waterlevels assigned");
           
        }

        /// <summary>
        /// This method tests that the import works when the name of the waterboard job is the same as the location.
        /// </summary>
        [Test]
        public void AreTimeSeriesImportedIntoLocations()
        {
            // Note:    The Id of the WaterBoardJob changes constantly.
            //          When using the jobid we changed it to the Name of the location. for testing both should be the same.
            //          The id's of the locationjobs and location objects cannot be used as this will change constantly

            // Setup
            var waterBoardJob = FactoryForWaterBoard.CreateWaterBoardJobWithOneLocationWithoutWaterLevelTimeSeries();
            // Registered before the import, so the job tree is disposed even if the import throws.
            disposables.AddRange(FactoryForWaterBoard.GetDisposableObjectsFromWaterBoardJob(waterBoardJob));
            // The location name in this collection matches the job's location name unchanged,
            // which is what lets the import assign the series.
            var timeSeriesCollection = FactoryForWaterBoard.CreateTimeSerieCollectionWithOneLocation();
            
            // Call            
            WaterBoardJobImporter.ImportWaterlevels(waterBoardJob, timeSeriesCollection);
            
            // Assert
            Assert.IsTrue(waterBoardJob.AreAllDikeLocationsWaterLevelTimeSeriesAssigned(), "Check if waterlevels assigned");
           
        }
    }
}
