/*
 * Tests GageDikeProcessor. It takes a TimeSerieCollection through InputTimeSeriesCollection, fills
 * OutputTimeSeriesCollection when Process is called, and writes results with SaveResultsToFile.
 * Inputs pair a Waterlevel series at location outside with Waterpressure series at locations named
 * GeometryPoint n/m, each holding two entries. The processor and input collection are fields
 * shared across the fixture, and some tests replace them. A test that uses a field as it stands
 * therefore sees whatever an earlier test left there. The Integration tests read or write files
 * relative to the working directory, and a final test groups point ids into transects with LINQ.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.Dam.Data;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class GageDikeProcessorTest
    {
        /// <summary>
        /// Created once in FixtureSetup, then replaced by
        /// ApplicationCanWriteTheOutputTimeSeriesToFile and
        /// VerifyThatTheApplicationWorksWithMoreRealisticData. Any test that runs after those uses
        /// their instance.
        /// </summary>
        private GageDikeProcessor processor;
        private TimeSerieCollection inputCollection;

        /// <summary>
        /// TestFixtureSetUp runs once for the whole fixture, not before each test, so state set
        /// here carries across tests.
        /// </summary>
        [TestFixtureSetUp]
        public void FixtureSetup()
        {
            processor = new GageDikeProcessor();
            inputCollection = new TimeSerieCollection();

            // Builds one Waterlevel series at location outside, holding the values 2 and 3.
            TimeSerie serie = new TimeSerie
                {
                    ParameterId = "Waterlevel",
                    LocationId = "outside"
                };

            TimeSerieEntry entry1 = new TimeSerieEntry
                {
                    Value = 2
                };

            TimeSerieEntry entry2 = new TimeSerieEntry
                {
                    Value = 3
                };

            serie.Entries.Add(entry1);
            serie.Entries.Add(entry2);

            inputCollection.Series.Add(serie);
        }

        [Test]
        public void CalcualtionsSetsTheOutputTimeSeriesCorrectly()
        {
            // Replaces the shared collection, so this test does not depend on what FixtureSetup or
            // an earlier test put there.
            inputCollection = new TimeSerieCollection();

            TimeSerie serie = new TimeSerie
                {
                    ParameterId = "Waterlevel",
                    LocationId = "outside"
                };

            TimeSerieEntry entry1 = new TimeSerieEntry
                {
                    Value = 2
                };

            TimeSerieEntry entry2 = new TimeSerieEntry
                {
                    Value = 3
                };

            serie.Entries.Add(entry1);
            serie.Entries.Add(entry2);

            inputCollection.Series.Add(serie);

            // Its location id follows the GeometryPoint n/m pattern that the last test groups by
            // the number after the slash.
            TimeSerie serie2 = new TimeSerie
                {
                    ParameterId = "Waterpressure",
                    LocationId = "GeometryPoint 1/1"
                };

            TimeSerieEntry entry1_1 = new TimeSerieEntry
                {
                    Value = 1
                };

            TimeSerieEntry entry1_2 = new TimeSerieEntry
                {
                    Value = 2
                };

            serie2.Entries.Add(entry1_1);
            serie2.Entries.Add(entry1_2);

            inputCollection.Series.Add(serie2);

            // The input is assigned before Process is called, the order every processing test here
            // follows.
            processor.InputTimeSeriesCollection = inputCollection;

            processor.Process();

            Assert.IsNotNull(processor.OutputTimeSeriesCollection);
            // One Waterlevel input plus one Waterpressure input is expected to yield four output
            // series, each with two entries, matching the two entries per input series.
            Assert.AreEqual(4, processor.OutputTimeSeriesCollection.Series.Count);
            Assert.AreEqual(2, processor.OutputTimeSeriesCollection.Series[0].Entries.Count);
            Assert.AreEqual(2, processor.OutputTimeSeriesCollection.Series[1].Entries.Count);
            Assert.AreEqual(2, processor.OutputTimeSeriesCollection.Series[2].Entries.Count);
            Assert.AreEqual(2, processor.OutputTimeSeriesCollection.Series[3].Entries.Count);
        }

        [Test]
        [Category("Integration")]
        public void ApplicationRetrievesAllUniqueMonitoringPointsIdsWhenLoadingTheTimeSerieCollectionFromFileWithoutTheWaterLevelLocation()
        {
            // Uses the shared processor without calling Process first. The relative path with
            // backslashes resolves against the working directory. The test expects outside to be
            // absent from OutputLocations.
            processor.LoadWaterLevelTimeSerie(@"TestData\IJkdijk\ijkdijkpointdata_fews2dam.xml");

            Assert.IsFalse(processor.OutputLocations.Contains("outside"));
        }

        [Test]
        [Category("Integration")]
        public void ApplicationCanWriteTheOutputTimeSeriesToFile()
        {
            processor = new GageDikeProcessor();
            inputCollection = new TimeSerieCollection();

            TimeSerie serie1 = new TimeSerie
                {
                    ParameterId = "Waterlevel",
                    LocationId = "outside"
                };

            TimeSerieEntry entry1 = new TimeSerieEntry
                {
                    Value = 2
                };

            TimeSerieEntry entry2 = new TimeSerieEntry
                {
                    Value = 3
                };

            serie1.Entries.Add(entry1);
            serie1.Entries.Add(entry2);

            inputCollection.Series.Add(serie1);

            // Removing any earlier output.xml means ReadAllText below only sees the file this run
            // writes. If nothing were written, the read would throw instead of passing on stale
            // content.
            if (File.Exists("output.xml"))
            {
                File.Delete("output.xml");
            }

            TimeSerie serie2 = new TimeSerie
                {
                    ParameterId = "Waterpressure",
                    LocationId = "GeometryPoint 1/1"
                };

            TimeSerieEntry entry1_1 = new TimeSerieEntry
                {
                    Value = 1
                };

            TimeSerieEntry entry1_2 = new TimeSerieEntry
                {
                    Value = 2
                };

            serie2.Entries.Add(entry1_1);
            serie2.Entries.Add(entry1_2);

            inputCollection.Series.Add(serie2);

            processor.InputTimeSeriesCollection = inputCollection;

            processor.Process();

            processor.SaveResultsToFile("output.xml");

            string output = File.ReadAllText("output.xml");

            Assert.IsNotNull(output);

            // The water-level location outside is expected not to appear in the output, while the
            // four piping names and Transect must appear.
            Assert.IsFalse(output.Contains("outside"));
            Assert.IsTrue(output.Contains("measuredPipingState"));
            Assert.IsTrue(output.Contains("estimatedPipingState"));
            Assert.IsTrue(output.Contains("measuredPipingLength"));
            Assert.IsTrue(output.Contains("estimatedPipingLength"));
            Assert.IsTrue(output.Contains("Transect"));
        }

        [Test]
        [Category("Integration")]
        public void VerifyThatTheApplicationWorksWithMoreRealisticData()
        {
            processor = new GageDikeProcessor();
            inputCollection = new TimeSerieCollection();

            TimeSerie serie1 = new TimeSerie
                {
                    ParameterId = "Waterlevel",
                    LocationId = "outside"
                };

            TimeSerieEntry entry1 = new TimeSerieEntry
                {
                    Value = 10
                };

            TimeSerieEntry entry2 = new TimeSerieEntry
                {
                    Value = 11
                };

            serie1.Entries.Add(entry1);
            serie1.Entries.Add(entry2);

            inputCollection.Series.Add(serie1);

            TimeSerie serie2 = new TimeSerie
                {
                    ParameterId = "Waterpressure",
                    LocationId = "GeometryPoint 1/1"
                };

            TimeSerieEntry entry1_1 = new TimeSerieEntry
                {
                    Value = 1
                };

            TimeSerieEntry entry1_2 = new TimeSerieEntry
                {
                    Value = 2
                };

            serie2.Entries.Add(entry1_1);
            serie2.Entries.Add(entry1_2);

            inputCollection.Series.Add(serie2);

            TimeSerie serie3 = new TimeSerie
                {
                    ParameterId = "Waterpressure",
                    LocationId = "GeometryPoint 2/1"
                };

            TimeSerieEntry entry2_1 = new TimeSerieEntry
                {
                    Value = 3
                };

            TimeSerieEntry entry2_2 = new TimeSerieEntry
                {
                    Value = 4
                };

            serie3.Entries.Add(entry2_1);
            serie3.Entries.Add(entry2_2);

            inputCollection.Series.Add(serie3);

            // Deleting the file first makes the File.Exists assertion reflect this run's write
            // alone.
            if (File.Exists("output.xml"))
            {
                File.Delete("output.xml");
            }

            processor.InputTimeSeriesCollection = inputCollection;

            processor.Process();

            processor.SaveResultsToFile("output.xml");

            Assert.IsTrue(File.Exists("output.xml"), "The output serie is not written to file");

            // Loading the file back checks that the saved XML can be read as a collection, not
            // just that it exists.
            var serieCollection = TimeSerieCollection.LoadFromFile("output.xml", false);

            // With two Waterpressure series instead of one, the expected count rises from the four
            // of the first processing test to six.
            Assert.AreEqual(6, serieCollection.Series.Count);
        }

        [Test]
        public void CanExtractTransectsFromMonitoringPointsParameterIDs()
        {
            // examples of monitoring point ids: "GeometryPoint 1/1", "GeometryPoint 1/2", ... ,  "GeometryPoint 14/1", "GeometryPoint 14/2", "outside"

            var monitoringPointsIDs = new List<string>
                {
                    "GeometryPoint 1/1",
                    "GeometryPoint 1/2",
                    "GeometryPoint 2/1",
                    "GeometryPoint 2/2"
                };

            // Each id is split at the space, then at the slash. For "GeometryPoint 2/1", foo is
            // "2/1", bar is "2" and xbar is "1", and ids are grouped by xbar. Keys are strings, so
            // orderby would put "10" before "2". An id without a space, such as outside, would
            // make Split(' ')[1] throw IndexOutOfRangeException.
            var transectGroups = from p in monitoringPointsIDs
                                let foo = p.Split(' ')[1]
                                let bar = foo.Split('/')[0]
                                let xbar = foo.Split('/')[1]
                                group p by xbar into g
                                orderby g.Key
                                select g;

            // The query is deferred, so Count and each Single below run the splitting and grouping
            // again over the list.
            var transectCount = transectGroups.Count();

            Assert.AreEqual(2, transectCount);

            // Group "1" holds "GeometryPoint 1/1" and "GeometryPoint 2/1" in list order, so index
            // 1 is the 2/1 id.
            var g1 = transectGroups.Single(t => t.Key == "1");
            Assert.AreEqual("GeometryPoint 2/1", g1.ElementAt(1));

            // Group "2" starts with "GeometryPoint 1/2", the first id in the list that ends in /2.
            var g2 = transectGroups.Single(t => t.Key == "2");
            Assert.AreEqual("GeometryPoint 1/2", g2.ElementAt(0));
        }
    }
}
