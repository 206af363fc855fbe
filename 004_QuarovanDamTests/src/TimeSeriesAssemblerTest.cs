/*
 * Tests TimeSeriesAssembler in both directions: building an XML document from an in-memory
 * TimeSerieCollection, and reading a sample XML file back into a collection. The assembler is
 * recreated before each test, so no state carries from one test to the next. The sample document
 * is loaded once for the whole fixture and is only read by CreateEntityFromDto. Both tests run the
 * assembler's schema validation before checking any content, so a malformed document fails with
 * the validation message rather than a null lookup. Every element lookup is qualified with the
 * assembler's ElementNamespace, while attributes are read unqualified.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.Assemblers;
using Quarovan.Standard.IO.DtoAssembler;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class TimeSeriesAssemblerTest
    {
        /// <summary>
        /// The path is relative to the test run's working directory, so the sample data must be
        /// copied next to the test binaries for the fixture setup to succeed.
        /// </summary>
        private const string testFileName = "TestData\\HoekscheWaard\\input_dam.xml";
        /// <summary>
        /// Tolerance used only for the TimeZone comparison; entry values in CreateEntityFromDto use
        /// their own, looser precision.
        /// </summary>
        private const double Precision = 1e-8;
        private XDocument testDoc;
        /// <summary>
        /// Replaced in TestSetup before every test.
        /// </summary>
        private TimeSeriesAssembler assembler;

        [SetUp]
        public void TestSetup()
        {
            //Create a TimeSeriesAssembler
            assembler = new TimeSeriesAssembler();
        }

        /// <summary>
        /// Runs once before any test in the fixture; if the file cannot be loaded, every test in
        /// the fixture fails.
        /// </summary>
        [TestFixtureSetUp]
        public void TestFixtureSetup()
        {
            testDoc = XDocument.Load(testFileName);
        }

        /// <summary>
        /// Testcase to create a DataTransferDocument from a domain entity.
        /// </summary>
        [Test]
        public void CreateDtoFromEntity()
        {
            #region Setup

            //Create a TimeSeriesset
            TimeSerieCollection timeSeriesCollection = new TimeSerieCollection();
            // A fractional time zone checks that the value is written as decimal text and parsed
            // back as 4.75, not truncated to a whole hour.
            timeSeriesCollection.TimeZone = 4.75;
            timeSeriesCollection.Version = "1.2";

            //serie 1
            TimeSerie serie1 = new TimeSerie();
            serie1.Type = "accumulative";
            serie1.LocationId = "LLANFAIR-04";
            serie1.ParameterId = "Train speed";
            // Unit, Multiplier and Divider end up as the timeStep attributes unit="hour",
            // multiplier=12 and divider=60 in the generated header.
            serie1.TimeStep.Unit = TimeStepUnit.Hour;
            serie1.TimeStep.Multiplier = 12;
            serie1.TimeStep.Divider = 60; 
            // Each DateTime is split into separate date and time attributes on output, so this
            // start becomes date "2009-04-13" and time "11:51:42".
            serie1.StartDateTime = new DateTime(2009, 4, 13, 11, 51, 42);
            serie1.EndDateTime = new DateTime(2009, 5, 18, 22, 4, 16);
            // MissVal is written as the text of the header's missVal element, not as an attribute.
            serie1.MissVal = 82.9;
            // The optional header fields from here to Region are all set on this series so their
            // output can be checked, while series 2 leaves them unset.
            serie1.LongName = "Llanfairpwllgwyngyllgogerychwyrndrobwllllantysiliogogogoch";
            serie1.StationName = "Llanfairpwllgwyngyllgogerychwyrndrobwllllantysiliogogogoch Railway Station";
            serie1.Units = "mph";
            serie1.SourceOrganisation = "British Rail";
            serie1.SourceSystem = "British railroad system";
            serie1.FileDescription = "Llanfair trains";
            // Unlike start and end dates, the creation moment is written as two separate elements,
            // creationDate and creationTime, holding the date and time as text.
            serie1.CreationDateTime = new DateTime(2009, 6, 3, 11, 54, 17);
            serie1.Region = "North Wales";
            // Each entry becomes one event element with date, time, value and flag attributes, and
            // the test expects them in the same order they were added.
            serie1.Entries.Add(new TimeSerieEntry() { DateTime = new DateTime(2009, 4, 13, 11, 51, 42), Value = 103.7, Flag = 0});
            serie1.Entries.Add(new TimeSerieEntry() { DateTime = new DateTime(2009, 4, 13, 12, 51, 42), Value = 88.4, Flag = 1 });
            serie1.Entries.Add(new TimeSerieEntry() { DateTime = new DateTime(2009, 4, 13, 13, 51, 42), Value = 120.53, Flag = 1 });
            serie1.Entries.Add(new TimeSerieEntry() { DateTime = new DateTime(2009, 4, 13, 14, 51, 42), Value = 108.5, Flag = 2 });
            // The comment is written as a child of the series node, next to the header and events,
            // not inside the header.
            serie1.Comment = "Who knows how to pronounce Llanfairpwllgwyngyllgogerychwyrndrobwllllantysiliogogogoch?";

            timeSeriesCollection.Series.Add(serie1);

            //serie 2
            TimeSerie serie2 = new TimeSerie();
            // This series sets only the required header fields, so the test can check that unset
            // optional fields and the comment produce no elements at all.
            serie2.Type = "instantaneous";
            serie2.LocationId = "GORSAF-13";
            serie2.ParameterId = "Bus speed";
            // A minute unit with multiplier 18 and divider 35 checks a second unit name and values
            // that differ from series 1.
            serie2.TimeStep.Unit = TimeStepUnit.Minute;
            serie2.TimeStep.Multiplier = 18;
            serie2.TimeStep.Divider = 35; 
            serie2.StartDateTime = new DateTime(2009, 3, 29, 13, 4, 17);
            serie2.EndDateTime = new DateTime(2009, 5, 4, 8, 52, 37);
            serie2.MissVal = 109.17;
            serie2.Entries.Add(new TimeSerieEntry() { DateTime = new DateTime(2009, 3, 29, 13, 4, 17), Value = 45.7, Flag = 0 });
            serie2.Entries.Add(new TimeSerieEntry() { DateTime = new DateTime(2009, 3, 29, 13, 5, 17), Value = 55.4, Flag = 1 });
            serie2.Entries.Add(new TimeSerieEntry() { DateTime = new DateTime(2009, 3, 29, 13, 6, 17), Value = 80.57, Flag = 1 });
            serie2.Entries.Add(new TimeSerieEntry() { DateTime = new DateTime(2009, 3, 29, 13, 7, 17), Value = 120.45, Flag = 3 });
            serie2.Entries.Add(new TimeSerieEntry() { DateTime = new DateTime(2009, 3, 29, 13, 8, 17), Value = 108.45, Flag = 1 });
            serie2.Entries.Add(new TimeSerieEntry() { DateTime = new DateTime(2009, 3, 29, 13, 9, 17), Value = 115.6, Flag = 2 });


            timeSeriesCollection.Series.Add(serie2);

            #endregion Setup

            //Create an XML document for the TimeSeries
            XDocument timeSeriesDoc = assembler.CreateDataTransferDocument(timeSeriesCollection);

            //Save the document
            Directory.CreateDirectory("TestResults");
            // The file is written before schema validation, so it is on disk even when the
            // validation below fails.
            timeSeriesDoc.Save("TestResults\\TestSeriesTestOut.xml");

            // Check schema validation first
            string validationMessage;
            // Validation runs before any content check; on failure the validator's message is put
            // into the test failure.
            if (!assembler.ValidateSchema(timeSeriesDoc, out validationMessage))
            {
                Assert.Fail("SCHEMA VALIDATION: " + validationMessage);
            }

            //Retrieve the common document namespace (without any message or data-type namespaces)
            XNamespace defaultNamespace = assembler.ElementNamespace;
            
            // Check top level
            Assert.AreEqual("1.2", timeSeriesDoc.Root.AttributeAs<string>("version"));
            // The invariant culture makes "4.75" parse the same on machines whose locale uses a
            // comma as the decimal separator.
            Assert.AreEqual(4.75, double.Parse(timeSeriesDoc.Root.Element(defaultNamespace + "timeZone").Value, System.Globalization.CultureInfo.InvariantCulture));
            // The series elements are expected in the same order as the collection's Series list,
            // so index 0 is LLANFAIR-04 and index 1 is GORSAF-13.
            XElement[] serieNodes = timeSeriesDoc.Root.Elements(defaultNamespace + "series").ToArray();
            Assert.AreEqual(2, serieNodes.Count());

            #region Serie 1

            // Check header
            XElement serieHeader = serieNodes[0].Element(defaultNamespace + "header");            
            Assert.AreEqual("accumulative", serieHeader.Element(defaultNamespace + "type").Value);
            Assert.AreEqual("LLANFAIR-04", serieHeader.Element(defaultNamespace + "locationId").Value);
            Assert.AreEqual("Train speed", serieHeader.Element(defaultNamespace + "parameterId").Value);
            XElement serieTimeStep = serieHeader.Element(defaultNamespace + "timeStep");
            Assert.AreEqual("hour", serieTimeStep.AttributeAs<string>("unit"));
            // Divider and multiplier are read as unsigned integers, so a negative or non-numeric
            // attribute would fail the conversion rather than the comparison.
            Assert.AreEqual(60, serieTimeStep.AttributeAs<uint>("divider"));
            Assert.AreEqual(12, serieTimeStep.AttributeAs<uint>("multiplier"));
            XElement serieStartDate = serieHeader.Element(defaultNamespace + "startDate");
            Assert.AreEqual("2009-04-13", serieStartDate.AttributeAs<string>("date"));
            Assert.AreEqual("11:51:42", serieStartDate.AttributeAs<string>("time"));
            XElement serieEndDate = serieHeader.Element(defaultNamespace + "endDate");
            Assert.AreEqual("2009-05-18", serieEndDate.AttributeAs<string>("date"));
            Assert.AreEqual("22:04:16", serieEndDate.AttributeAs<string>("time"));
            Assert.AreEqual(82.9, double.Parse(serieHeader.Element(defaultNamespace + "missVal").Value, System.Globalization.CultureInfo.InvariantCulture));
            Assert.AreEqual("Llanfairpwllgwyngyllgogerychwyrndrobwllllantysiliogogogoch", serieHeader.Element(defaultNamespace + "longName").Value);
            Assert.AreEqual("Llanfairpwllgwyngyllgogerychwyrndrobwllllantysiliogogogoch Railway Station", serieHeader.Element(defaultNamespace + "stationName").Value);
            Assert.AreEqual("mph", serieHeader.Element(defaultNamespace + "units").Value);
            Assert.AreEqual("British Rail", serieHeader.Element(defaultNamespace + "sourceOrganisation").Value);
            Assert.AreEqual("British railroad system", serieHeader.Element(defaultNamespace + "sourceSystem").Value);
            Assert.AreEqual("Llanfair trains", serieHeader.Element(defaultNamespace + "fileDescription").Value);
            Assert.AreEqual("2009-06-03", serieHeader.Element(defaultNamespace + "creationDate").Value);
            Assert.AreEqual("11:54:17", serieHeader.Element(defaultNamespace + "creationTime").Value);
            Assert.AreEqual("North Wales", serieHeader.Element(defaultNamespace + "region").Value);

            // Check series content
            XElement[] entries = serieNodes[0].Elements(defaultNamespace + "event").ToArray();
            Assert.AreEqual(4, entries.Count());
            Assert.AreEqual("2009-04-13", entries[0].AttributeAs<string>("date"));
            Assert.AreEqual("11:51:42", entries[0].AttributeAs<string>("time"));
            // Values are compared exactly, with no tolerance, so the double written out must read
            // back as the same double.
            Assert.AreEqual(103.7, entries[0].AttributeAs<double>("value"));
            Assert.AreEqual(0, entries[0].AttributeAs<int>("flag"));
            Assert.AreEqual("2009-04-13", entries[1].AttributeAs<string>("date"));
            Assert.AreEqual("12:51:42", entries[1].AttributeAs<string>("time"));
            Assert.AreEqual(88.4, entries[1].AttributeAs<double>("value"));
            Assert.AreEqual(1, entries[1].AttributeAs<int>("flag"));
            Assert.AreEqual("2009-04-13", entries[2].AttributeAs<string>("date"));
            Assert.AreEqual("13:51:42", entries[2].AttributeAs<string>("time"));
            Assert.AreEqual(120.53, entries[2].AttributeAs<double>("value"));
            Assert.AreEqual(1, entries[2].AttributeAs<int>("flag"));
            Assert.AreEqual("2009-04-13", entries[3].AttributeAs<string>("date"));
            Assert.AreEqual("14:51:42", entries[3].AttributeAs<string>("time"));
            Assert.AreEqual(108.5, entries[3].AttributeAs<double>("value"));
            Assert.AreEqual(2, entries[3].AttributeAs<int>("flag"));
            // The series comment sits after the events, under the series node, and is read as
            // plain element text.
            Assert.AreEqual("Who knows how to pronounce Llanfairpwllgwyngyllgogerychwyrndrobwllllantysiliogogogoch?", serieNodes[0].Element(defaultNamespace + "comment").Value);

            #endregion Serie 1

            #region Serie 2

            // Check header
            serieHeader = serieNodes[1].Element(defaultNamespace + "header");
            Assert.AreEqual("instantaneous", serieHeader.Element(defaultNamespace + "type").Value);
            Assert.AreEqual("GORSAF-13", serieHeader.Element(defaultNamespace + "locationId").Value);
            Assert.AreEqual("Bus speed", serieHeader.Element(defaultNamespace + "parameterId").Value);
            serieTimeStep = serieHeader.Element(defaultNamespace + "timeStep");
            Assert.AreEqual("minute", serieTimeStep.AttributeAs<string>("unit"));
            Assert.AreEqual(35, serieTimeStep.AttributeAs<uint>("divider"));
            Assert.AreEqual(18, serieTimeStep.AttributeAs<uint>("multiplier"));
            serieStartDate = serieHeader.Element(defaultNamespace + "startDate");
            Assert.AreEqual("2009-03-29", serieStartDate.AttributeAs<string>("date"));
            Assert.AreEqual("13:04:17", serieStartDate.AttributeAs<string>("time"));
            serieEndDate = serieHeader.Element(defaultNamespace + "endDate");
            Assert.AreEqual("2009-05-04", serieEndDate.AttributeAs<string>("date"));
            // An hour below ten is written with a leading zero, as in 08:52:37.
            Assert.AreEqual("08:52:37", serieEndDate.AttributeAs<string>("time"));
            Assert.AreEqual(109.17, double.Parse(serieHeader.Element(defaultNamespace + "missVal").Value, System.Globalization.CultureInfo.InvariantCulture));
            // Optional header fields left unset must be left out entirely; an empty element would
            // not be null here and would fail these checks.
            Assert.IsNull(serieHeader.Element(defaultNamespace + "longName"));
            Assert.IsNull(serieHeader.Element(defaultNamespace + "stationName"));
            Assert.IsNull(serieHeader.Element(defaultNamespace + "units"));
            Assert.IsNull(serieHeader.Element(defaultNamespace + "sourceOrganisation"));
            Assert.IsNull(serieHeader.Element(defaultNamespace + "sourceSystem"));
            Assert.IsNull(serieHeader.Element(defaultNamespace + "fileDescription"));
            Assert.IsNull(serieHeader.Element(defaultNamespace + "creationDate"));
            Assert.IsNull(serieHeader.Element(defaultNamespace + "creationTime"));
            Assert.IsNull(serieHeader.Element(defaultNamespace + "region"));

            // Check series content
            entries = serieNodes[1].Elements(defaultNamespace + "event").ToArray();
            Assert.AreEqual(6, entries.Count());
            Assert.AreEqual("2009-03-29", entries[0].AttributeAs<string>("date"));
            Assert.AreEqual("13:04:17", entries[0].AttributeAs<string>("time"));
            Assert.AreEqual(45.7, entries[0].AttributeAs<double>("value"));
            Assert.AreEqual(0, entries[0].AttributeAs<int>("flag"));
            Assert.AreEqual("2009-03-29", entries[1].AttributeAs<string>("date"));
            Assert.AreEqual("13:05:17", entries[1].AttributeAs<string>("time"));
            Assert.AreEqual(55.4, entries[1].AttributeAs<double>("value"));
            Assert.AreEqual(1, entries[1].AttributeAs<int>("flag"));
            Assert.AreEqual("2009-03-29", entries[2].AttributeAs<string>("date"));
            Assert.AreEqual("13:06:17", entries[2].AttributeAs<string>("time"));
            Assert.AreEqual(80.57, entries[2].AttributeAs<double>("value"));
            Assert.AreEqual(1, entries[2].AttributeAs<int>("flag"));
            Assert.AreEqual("2009-03-29", entries[3].AttributeAs<string>("date"));
            Assert.AreEqual("13:07:17", entries[3].AttributeAs<string>("time"));
            Assert.AreEqual(120.45, entries[3].AttributeAs<double>("value"));
            Assert.AreEqual(3, entries[3].AttributeAs<int>("flag"));
            Assert.AreEqual("2009-03-29", entries[4].AttributeAs<string>("date"));
            Assert.AreEqual("13:08:17", entries[4].AttributeAs<string>("time"));
            Assert.AreEqual(108.45, entries[4].AttributeAs<double>("value"));
            Assert.AreEqual(1, entries[4].AttributeAs<int>("flag"));
            Assert.AreEqual("2009-03-29", entries[5].AttributeAs<string>("date"));
            Assert.AreEqual("13:09:17", entries[5].AttributeAs<string>("time"));
            Assert.AreEqual(115.6, entries[5].AttributeAs<double>("value"));
            Assert.AreEqual(2, entries[5].AttributeAs<int>("flag"));
            
            // An unset comment is also left out rather than written as an empty element.
            Assert.IsNull(serieNodes[1].Element(defaultNamespace + "comment"));

            #endregion Serie 2
        }

        /// <summary>
        /// Tests the creation of a domain entity from a DTO.
        /// </summary>
        [Test]
        public void CreateEntityFromDto()
        {
            // Tolerance for entry values read from the file, looser than the fixture's Precision
            // constant.
            const double precision = 0.001;

            // Check schema validation first
            string validationMessage;
            // The shared sample document is validated first, so a broken data file shows up as a
            // schema failure rather than as wrong field values.
            if (!assembler.ValidateSchema(testDoc, out validationMessage))
            {
                Assert.Fail("SCHEMA VALIDATION: " + validationMessage);
            }

            //Retrieve the common document namespace (without any message or data-type namespaces)
            XNamespace defaultNamespace = assembler.ElementNamespace;
            
            //Create a TimeSeries-domain entity from the data-transfer-document
            TimeSerieCollection timeSeries = assembler.CreateDomainObject(testDoc);
            
            // Check timeseries
            Assert.IsNotNull(timeSeries);
            // The third argument of each assertion here labels the failure message.
            Assert.AreEqual("1.2", timeSeries.Version, "Version");
            Assert.AreEqual(0d, timeSeries.TimeZone, "TimeZone", Precision);
            // The sample file holds eight series; only the first is checked in detail below.
            Assert.AreEqual(8, timeSeries.Series.Count, "Number of series");

            // Check one serie
            TimeSerie serie = timeSeries.Series[0];
            Assert.AreEqual("instantaneous", serie.Type);
            Assert.AreEqual("LOC1", serie.LocationId);
            Assert.AreEqual("Waterlevel", serie.ParameterId);
            // The enum value is lowercased before comparing, because the file's unit text "second"
            // and the enum member name differ only in case.
            Assert.AreEqual("second", serie.TimeStep.Unit.ToString().ToLower());
            Assert.AreEqual(1, serie.TimeStep.Divider);
            Assert.AreEqual(3600, serie.TimeStep.Multiplier);
            // Start and end are 24 hours apart and 25 entries are expected, which fits a
            // 3600-second step counting both the first and the last moment.
            Assert.AreEqual("2009-06-17 08:00:00", serie.StartDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
            Assert.AreEqual("2009-06-18 08:00:00", serie.EndDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
            // The sample's missing-value marker is -999, read back as a double.
            Assert.AreEqual(-999d, serie.MissVal);
            // Header elements absent from the sample come back as null properties rather than
            // empty strings.
            Assert.IsNull(serie.LongName);
            Assert.AreEqual("point 1", serie.StationName);
            Assert.AreEqual("m", serie.Units);
            Assert.IsNull(serie.SourceOrganisation);
            Assert.IsNull(serie.SourceSystem);
            Assert.IsNull(serie.FileDescription);
            // CreationDateTime can be null, so reading a file without creation elements leaves it
            // unset instead of a default date.
            Assert.IsNull(serie.CreationDateTime);
            Assert.IsNull(serie.Region);

            // Check serie content
            Assert.AreEqual(25, serie.Entries.Count, "Number of entries");
            // Only the first entry is checked; its time equals the series start, 2009-06-17
            // 08:00:00.
            Assert.AreEqual("2009-06-17 08:00:00", serie.Entries[0].DateTime.ToString("yyyy-MM-dd HH:mm:ss"));
            // The stored value is compared within 0.001 of 2.32 to allow for the rounding in the
            // binary double.
            Assert.AreEqual(2.32, serie.Entries[0].Value, precision);
            Assert.AreEqual(0, serie.Entries[0].Flag);
            // The first series in the sample has no comment element, so Comment stays null.
            Assert.IsNull(serie.Comment);
        }
    }
}
