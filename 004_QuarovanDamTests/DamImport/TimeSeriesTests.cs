/*
 * Tests time series data. The first test writes a TimeSerieCollection to an XML file, edits the
 * text and loads it back, checking the header, the entries and how a missing value is read. The
 * second test assigns series to location jobs through WaterBoardJobImporter, matching location
 * names regardless of case.
 */
using System;
using System.IO;
using NUnit.Framework;
using Quarovan.Dam.Data;

namespace Quarovan.Dam.Tests.DamImport
{
    [TestFixture]
    public class TimeSeriesTests
    {
        /// <summary>
        /// A water level series written to a time series file and read back: header, times and
        /// values survive; an event without value attribute reads as the missing value.
        /// </summary>
        [Test]
        public void TimeSeriesFile_ReadsBackWhatIsWritten()
        {
            var fileName = Path.Combine(Path.GetTempPath(), "DamTimeSeries.xml");
            // TimeZone is checked again after loading.
            var collection = new TimeSerieCollection { TimeZone = 1.0 };
            var serie = collection.AddNewSeries("LOC1");
            serie.ParameterId = "WaterLevel";
            serie.Units = "m";
            // An event without a value attribute is expected to read back as this MissVal, -99.
            serie.MissVal = -99;
            serie.StartDateTime = new DateTime(2026, 1, 1, 0, 0, 0);
            serie.EndDateTime = new DateTime(2026, 1, 1, 6, 0, 0);
            serie.Entries.Add(new TimeSerieEntry { DateTime = serie.StartDateTime, Value = 1.25 });
            // The flag is set only on this entry, and the test checks that it survives.
            serie.Entries.Add(new TimeSerieEntry { DateTime = serie.EndDateTime, Value = -0.5, Flag = 2 });
            collection.Save(fileName);
            // Deletes the second entry's value attribute from the saved text. This depends on the
            // writer producing exactly `value="-0.5" ` followed by a space; otherwise nothing is
            // removed and the -99 check fails.
            File.WriteAllText(fileName, File.ReadAllText(fileName).Replace("value=\"-0.5\" ", ""));

            var read = TimeSerieCollection.LoadFromFile(fileName);
            File.Delete(fileName);

            Assert.AreEqual(1.0, read.TimeZone);
            // Lower-case keys, so the lookup has to match the parameter and location without
            // regard to case.
            var readSerie = read.FindSerie("waterlevel", "loc1");
            Assert.AreEqual("m", readSerie.Units);
            Assert.AreEqual(serie.EndDateTime, readSerie.EndDateTime);
            Assert.AreEqual(2, readSerie.Entries.Count);
            Assert.AreEqual(new DateTime(2026, 1, 1, 6, 0, 0), readSerie.Entries[1].DateTime);
            Assert.AreEqual(1.25, readSerie.Entries[0].Value);
            // -99 is the MissVal, standing in for the value attribute that was removed.
            Assert.AreEqual(-99, readSerie.Entries[1].Value);
            Assert.AreEqual(2, readSerie.Entries[1].Flag);
        }

        /// <summary>
        /// Water levels go to the location jobs by location name (without case).
        /// </summary>
        [Test]
        public void WaterLevels_GoToTheJobsOfTheirLocations()
        {
            using (var data = new DamProjectData())
            {
                var dike = new Dike();
                dike.Locations.Add(new Location("LOC1"));
                dike.Locations.Add(new Location("LOC2"));
                data.Dike = dike;
                var collection = new TimeSerieCollection();
                // "loc1" must match location LOC1 regardless of case.
                var serie = collection.AddNewSeries("loc1");

                WaterBoardJobImporter.ImportWaterlevels(data.WaterBoardJob, collection);
                // The location jobs are checked by index: job 0 is expected to belong to LOC1,
                // which gets this series, and job 1 to LOC2, which has none yet.
                Assert.AreSame(serie, data.LocationJobs[0].WaterLevelTimeSerie);
                Assert.IsNull(data.LocationJobs[1].WaterLevelTimeSerie);
                // The check is false while LOC2 still has no series.
                Assert.IsFalse(data.WaterBoardJob.AreAllDikeLocationsWaterLevelTimeSeriesAssigned());

                collection.AddNewSeries("LOC2");
                // Importing again with a series for LOC2 assigns it, so every location is now
                // covered.
                WaterBoardJobImporter.ImportWaterlevels(data.WaterBoardJob, collection);
                Assert.IsTrue(data.WaterBoardJob.AreAllDikeLocationsWaterLevelTimeSeriesAssigned());
            }
        }
    }
}
