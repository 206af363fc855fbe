/*
 * Runs NUnit tests against TimeSerieCollection's lookup and transform methods. TestSetup rebuilds
 * a shared collection before every test, so the lookup tests each read a fresh copy. Positions in
 * Series follow the order of the Add calls. FindSerie is checked to return the series matching
 * both parameter and location, or null when none matches, and the two GetSeriesBy methods are
 * checked by how many series they yield. The remaining tests build a local collection that hides
 * the field and check UpdateAllEntryValues and Map by the entry values that come out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Dam.Data;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class TimeSerieCollectionTest
    {
        /// <summary>
        /// TestSetup replaces this field before each test, so one test's changes never reach the
        /// next; tests that declare a local timeSerieCollection leave it untouched.
        /// </summary>
        private TimeSerieCollection timeSerieCollection;

        [SetUp]
        public void TestSetup()
        {
            timeSerieCollection = new TimeSerieCollection();
            // No test in this class reads TimeZone or Version.
            timeSerieCollection.TimeZone = 4.75;
            timeSerieCollection.Version = "1.2";

            // The order of the Add calls fixes the indexes that TestFindSeries asserts: Cat speed
            // at LOC-04 is at 0 and Dog speed at LOC-27 is at 3.
            TimeSerie serie = new TimeSerie();
            serie.ParameterId = "Cat speed";
            serie.LocationId = "LOC-04";
            timeSerieCollection.Series.Add(serie);

            serie = new TimeSerie();
            serie.ParameterId = "Cat speed";
            serie.LocationId = "LOC-27";
            timeSerieCollection.Series.Add(serie);

            serie = new TimeSerie();
            serie.ParameterId = "Cat speed";
            serie.LocationId = "LOC-18";
            timeSerieCollection.Series.Add(serie);

            serie = new TimeSerie();
            serie.ParameterId = "Dog speed";
            serie.LocationId = "LOC-27";
            timeSerieCollection.Series.Add(serie);

            serie = new TimeSerie();
            serie.ParameterId = "Dog speed";
            serie.LocationId = "LOC-04";
            timeSerieCollection.Series.Add(serie);

            serie = new TimeSerie();
            serie.ParameterId = "Cow speed";
            serie.LocationId = "LOC-27";
            
            serie = new TimeSerie();
            serie.ParameterId = "OvertoppingRate";
            serie.LocationId = "LOC-27";
            timeSerieCollection.Series.Add(serie);
        }

        [Test]
        public void TestCannotFindSeries()
        {
            // Neither the parameter nor the location occurs in the fixture, so FindSerie must
            // return null instead of throwing.
            TimeSerie serie = timeSerieCollection.FindSerie("Bird speed", "LOC-36");
            Assert.IsNull(serie, "Series found incorrectly");
        }

        [Test]
        public void TestFindSeries()
        {
            TimeSerie serie = timeSerieCollection.FindSerie("Cat speed", "LOC-04");
            Assert.IsTrue(serie.ParameterId.Equals("Cat speed", StringComparison.InvariantCultureIgnoreCase));
            Assert.IsTrue(serie.LocationId.Equals("LOC-04", StringComparison.InvariantCultureIgnoreCase));
            // IndexOf ties the match to position 0, the first series added in TestSetup.
            Assert.AreEqual(0, timeSerieCollection.Series.IndexOf(serie));

            serie = timeSerieCollection.FindSerie("Dog speed", "LOC-27");
            Assert.IsTrue(serie.ParameterId.Equals("Dog speed", StringComparison.InvariantCultureIgnoreCase));
            Assert.IsTrue(serie.LocationId.Equals("LOC-27", StringComparison.InvariantCultureIgnoreCase));
            // Cat speed at LOC-27 sits at index 1 and shares the location but not the parameter,
            // so the search must pass over it to land on Dog speed at LOC-27 at index 3.
            Assert.AreEqual(3, timeSerieCollection.Series.IndexOf(serie));

            // OvertoppingRate is the last series added, so this checks that the search reaches the
            // end of the list.
            serie = timeSerieCollection.FindSerie("OvertoppingRate", "LOC-27");
            Assert.IsTrue(serie.ParameterId.Equals("OvertoppingRate", StringComparison.InvariantCultureIgnoreCase));
            Assert.IsTrue(serie.LocationId.Equals("LOC-27", StringComparison.InvariantCultureIgnoreCase));
        }

        [Test]
        public void TestSeriesAtLocation()
        {
            IEnumerable<TimeSerie> serieCollection = timeSerieCollection.GetSeriesByLocationId("LOC-04");
            // LOC-04 carries Cat speed and Dog speed, which gives two.
            Assert.AreEqual(2, serieCollection.Count());

            serieCollection = timeSerieCollection.GetSeriesByLocationId("LOC-27");
            // LOC-27 carries Cat speed, Dog speed and OvertoppingRate among the added series,
            // which gives three.
            Assert.AreEqual(3, serieCollection.Count());

            serieCollection = timeSerieCollection.GetSeriesByLocationId("LOC-36");
            // An unknown location must give an empty sequence, since Count() is called on the
            // result directly.
            Assert.AreEqual(0, serieCollection.Count());
        }

        [Test]
        public void TestSeriesOfParameter()
        {
            // The query spells "Cat Speed" with a capital S while the fixture stores "Cat speed",
            // so a count of three requires the parameter match to ignore case.
            IEnumerable<TimeSerie> serieCollection = timeSerieCollection.GetSeriesByParameterId("Cat Speed");
            Assert.AreEqual(3, serieCollection.Count());

            serieCollection = timeSerieCollection.GetSeriesByParameterId("Dog Speed");
            Assert.AreEqual(2, serieCollection.Count());

            // No series uses Bird speed, so the result must be empty.
            serieCollection = timeSerieCollection.GetSeriesByParameterId("Bird Speed");
            Assert.AreEqual(0, serieCollection.Count());
        }

        [Test]
        public void UpdateAllEntriesWorksCorrectly()
        {
            // 1. create test series

            var timeSerieCollection = new TimeSerieCollection();
            // UpdateAllEntryValues is called with a parameter id only, so no LocationId is set
            // here.
            var timeSerie = new TimeSerie
            {
                ParameterId = "test"
            };

            var timeSerieEntry1 = new TimeSerieEntry
            {
                Value = 1
            };

            var timeSerieEntry2 = new TimeSerieEntry
            {
                Value = 2
            };

            timeSerie.Entries.Add(timeSerieEntry1);
            timeSerie.Entries.Add(timeSerieEntry2);
            timeSerieCollection.Series.Add(timeSerie);

            //2 check in what it has done
            timeSerieCollection.UpdateAllEntryValues("test", x => x + 1);

            // The lambda adds one to each entry, turning 1 into 2 and 2 into 3. Reading the values
            // back through Series[0] shows that the stored entries themselves were changed.
            Assert.AreEqual(2, timeSerieCollection.Series[0].Entries[0].Value);
            Assert.AreEqual(3, timeSerieCollection.Series[0].Entries[1].Value);
        }

        [Test]
        public void UpdateAllEntriesDoesntThrowExceptionWhenParameterDoesNotExist()
        {
            var timeSerieCollection = new TimeSerieCollection();
            // The collection is empty, so nothing matches "somevalue". The test passes as long as
            // the call does not throw.
            timeSerieCollection.UpdateAllEntryValues("somevalue", x => x + 1);
        }

        [Test]
        public void MapWorksCorrectly()
        {
            // 1. create test series
            var timeSerieCollection = new TimeSerieCollection();
            // The Map call below passes the location id first and the parameter id second,
            // matching the LocationId and ParameterId set here.
            var timeSerie = new TimeSerie
                                {
                                    ParameterId = "waterlevel",
                                    LocationId = "locationId"
                                };

            var timeSerieEntry1 = new TimeSerieEntry
                                      {
                                          Value = 1
                                      };

            var timeSerieEntry2 = new TimeSerieEntry
                                      {
                                          Value = 2
                                      };

            timeSerie.Entries.Add(timeSerieEntry1);
            timeSerie.Entries.Add(timeSerieEntry2);
            timeSerieCollection.Series.Add(timeSerie);

            //2. do the map thing
            var map = timeSerieCollection.Map("locationId", "waterlevel",
                                              timeSerie1 => timeSerie1.Map(
                                                  timeSerieEntry => timeSerieEntry.Map(
                                                      entry => entry.Value * 2)));

            //3. check results
            Assert.AreEqual(1, map.Count());
            // Map yields one result per matching series. The nested entry map doubles each value,
            // so 1 becomes 2 and 2 becomes 4, and the entry count stays at 2.
            var timeSerieResult = map.ElementAt(0);
            Assert.AreEqual(2, timeSerieResult.Entries.Count);
            Assert.AreEqual(2, timeSerieResult.Entries[0].Value);
            Assert.AreEqual(4, timeSerieResult.Entries[1].Value);
        }

        [Test]
        public void MapWorksCorrectlyWithMultipeParametersAndLocations()
        {
            // 1. create test series
            var timeSerieCollection = new TimeSerieCollection();
            var location1 = new TimeSerie
                                {
                                    ParameterId = "waterlevel",
                                    LocationId = "location1"
                                };

            // location2 gets an entry, but only location1 is added to the collection.
            var location2 = new TimeSerie
                                {
                                    ParameterId = "waterlevel",
                                    LocationId = "location2"
                                };

            var timeSerieEntry1 = new TimeSerieEntry
                                      {
                                          Value = 1
                                      };

            var timeSerieEntry2 = new TimeSerieEntry
                                      {
                                          Value = 2
                                      };

            location1.Entries.Add(timeSerieEntry1);
            location2.Entries.Add(timeSerieEntry2);
            timeSerieCollection.Series.Add(location1);

            //2. do the map thing
            var map = timeSerieCollection.Map("location1", "waterlevel",
                                              timeSerie1 => timeSerie1.Map(
                                                  timeSerieEntry => timeSerieEntry.Map(
                                                      entry => entry.Value * 2)));

            //3. check results
            Assert.AreEqual(1, map.Count());
            var timeSerieResult = map.ElementAt(0);
            Assert.AreEqual(1, timeSerieResult.Entries.Count);
            // The single entry of location1 has the value 1, which doubles to 2.
            Assert.AreEqual(2, timeSerieResult.Entries[0].Value);
        }
    }
}
