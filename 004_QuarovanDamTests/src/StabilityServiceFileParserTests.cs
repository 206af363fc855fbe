/*
 * Exercises StabilityServiceFileParser, which turns the text of stability result files into
 * MStabResults, single-zone results, a zone-plot flag and a beta value. Most tests build that text
 * inline from bracketed section tags such as [Dump], [Column Indication] and [Data]. In the
 * passing cases each column name sits on its own line, and the numbers on the [Data] row follow
 * the same order. Other tests first read one of two sample .std files through GetFileContents, so
 * that call must succeed before any parsing is checked. Failure cases expect ArgumentException for
 * blank content or file names, FileNotFoundException for a missing file, and
 * StabilityFileParseException for missing or unreadable sections and columns.
 */
using System;
using System.IO;
using Quarovan.Dam.Data;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// The fixture holds no shared state. Each test builds its own input or reads a sample file, so
    /// the tests can run in any order.
    /// </summary>
    [TestFixture]
    public class StabilityServiceFileParserTests
    {
        /// <summary>
        /// This is a verbatim string, so the backslashes are literal Windows path separators. The
        /// path is resolved against the test run's working directory and climbs three levels to the
        /// data folder. If the build output folder moves, the file-based tests fail with
        /// FileNotFoundException before any parsing happens.
        /// </summary>
        private const string TestFile = @"..\..\..\data\dam\mstabfiles\zuivering Gendt.std";

        /// <summary>
        /// This sample file has the zone plot option switched on. The zone-plot tests and one
        /// GetMStabResults test read it, and they expect a stability factor of 1.104 for zone 1
        /// from it.
        /// </summary>
        private const string TestFileWithZonePlot = @"..\..\..\data\dam\mstabfiles\damWithZonePlotEnabled.std";

        /// <summary>
        /// The setup hook is empty, and so is the teardown at the end of the fixture. Nothing needs
        /// preparing, because no test shares data with another.
        /// </summary>
        [TestFixtureSetUp]
        public void FixtureSetup() {}

        [Test]
        [ExpectedException(typeof (ArgumentException))]
        public void ThrowsExceptionWhenFileHasNoContent()
        {
            // An empty content string must be rejected with ArgumentException before any section
            // search starts. This keeps blank input apart from badly formed input, which raises
            // StabilityFileParseException instead.
            StabilityServiceFileParser.GetMStabResults("");
        }

        [Test]
        [ExpectedException(typeof (ArgumentException))]
        public void ThrowsExceptionWhenFileHasContentIsNull()
        {
            // Null content must give the same ArgumentException as empty content, not a
            // NullReferenceException from a string operation inside the parser.
            StabilityServiceFileParser.GetMStabResults(null);
        }

        [Test]
        [ExpectedException(typeof (ArgumentException))]
        public void ThrowsExceptionWhenFileContainsOnlySpaces()
        {
            // A single space must also be rejected, so the content check has to treat
            // whitespace-only text as blank, not just length zero.
            StabilityServiceFileParser.GetMStabResults(" ");
        }

        [Test]
        [ExpectedException(typeof (StabilityFileParseException))]
        public void ThrowIfDumpsHeaderNotFoundInContent()
        {
            // The [Dumps] tag here is padded with spaces, and no line holds exactly "[Dump]". The
            // test expects the parser to report the missing dump section with
            // StabilityFileParseException instead of accepting the padded tag.
            var content = " 8.30 "+Environment.NewLine;
            content += " [Dumps] "+Environment.NewLine;
            // This line ends without Environment.NewLine, so the next append joins onto it. The
            // text then reads "   test [Data]", which means [Data] does not start a line of its
            // own.
            content += "   test ";
            content += "[Data]"+Environment.NewLine;
            content += "     1.276       35   18.216   21.971   12.907 Design level";


            // The data row holds five numbers and a dump name but no column indication block, so
            // the parser has no way to match values to column names.
            StabilityServiceFileParser.GetMStabResults(content);
        }

        [Test]
        [ExpectedException(typeof (StabilityFileParseException))]
        public void ThrowIfDumpHeaderNotFoundInContent()
        {
            // This content has neither [Dumps] nor [Dump] anywhere. The parser must fail on the
            // first missing dump section, whatever the data row holds.
            var content = " 8.30 " + Environment.NewLine;
            // There is again no newline after this text, so "[Data]" is glued onto the end of it.
            content += "   test ";
            content += "[Data]"+Environment.NewLine;

            content += "     1.276       35   18.216   21.971   12.907 Design level";


            StabilityServiceFileParser.GetMStabResults(content);
        }

        [Test]
        [ExpectedException(typeof (StabilityFileParseException))]
        public void ThrowIfDataHeaderNotFoundInContent()
        {
            // A [Dump] line is present here, so the dump search succeeds. The failure must then
            // come from the data section search, because the text never contains "[Data]".
            var content = " 8.30 " + Environment.NewLine;
            content += "[Dump]"+Environment.NewLine;
            content += "   test ";
            // "[iets]" stands where the data tag would be. Any tag other than [Data] leaves the
            // data row unreachable.
            content += "[iets]"+Environment.NewLine;
            content += "     1.276       35   18.216   21.971   12.907 Design level";

            StabilityServiceFileParser.GetMStabResults(content);
        }

        [Test]
        [ExpectedException(typeof (StabilityFileParseException))]
        public void ThrowIfStabilityColumnNotFound()
        {
            // The column indication lists seven names, but "Stability factor" is not among them.
            // The lookup of that column by name must therefore fail with
            // StabilityFileParseException, even though the data row has enough numbers.
            var data = "      28.237         28.850         23.786          2.324   "+Environment.NewLine+
                            "[End of CircleResults]" + Environment.NewLine +
                            Environment.NewLine +
                            "[Dumps]" + Environment.NewLine +
                            "  1 : number of dumps in file" + Environment.NewLine +
                            Environment.NewLine +
                            "[Dump]" + Environment.NewLine +
                            "[Dump Header]" + Environment.NewLine +
                            "[Column Indication]" + Environment.NewLine +
                            "Number of slices" + Environment.NewLine +
                            "X-Centrepoint" + Environment.NewLine +
                            "Y-Centrepoint" + Environment.NewLine +
                            "Radius" + Environment.NewLine +
                            "X coordinate left surface" + Environment.NewLine +
                            "X coordinate right surface" + Environment.NewLine +
                            "Dump name" + Environment.NewLine +
                            "[End of Column Indication]" + Environment.NewLine +
                            "[Data]" + Environment.NewLine +
                            "   1.276       35   18.216   21.971   12.907 12.907 17.810 Design level" +
                            Environment.NewLine + "[End of Data]" + Environment.NewLine +
                            "[End Of Dump Header]" + Environment.NewLine +
                            "[SliceGeometry]" + Environment.NewLine +
                            "[Column Indication]";

            // Only the exception is checked, so the parse result is not assigned.
            StabilityServiceFileParser.GetMStabResults(data);

        }

        [Test]
        [ExpectedException(typeof (StabilityFileParseException))]
        public void ThrowIfExitPointXCoordinateColumnNotFound()
        {
            // The column indication has "Stability factor" first but lacks both "X coordinate left
            // surface" and "X coordinate right surface". The safety factor can be found, so the
            // failure must come from the surface X coordinate lookup.
            var data = "      28.237         28.850         23.786          2.324   " + Environment.NewLine +
                            "[End of CircleResults]" + Environment.NewLine +
                            Environment.NewLine +
                            "[Dumps]" + Environment.NewLine +
                            "  1 : number of dumps in file" + Environment.NewLine +
                            Environment.NewLine +
                            "[Dump]" + Environment.NewLine +
                            "[Dump Header]" + Environment.NewLine +
                            "[Column Indication]" + Environment.NewLine +
                            "Stability factor" + Environment.NewLine +
                            "Number of slices" + Environment.NewLine +
                            "X-Centrepoint" + Environment.NewLine +
                            "Y-Centrepoint" + Environment.NewLine +
                            "Radius" + Environment.NewLine +
                            "Dump name" + Environment.NewLine +
                            "[End of Column Indication]" + Environment.NewLine +
                            "[Data]" + Environment.NewLine +
                            "   1.276       35   18.216   21.971   12.907 17.810 Design level" +
                            Environment.NewLine + "[End of Data]" + Environment.NewLine +
                            "[End Of Dump Header]" + Environment.NewLine +
                            "[SliceGeometry]" + Environment.NewLine +
                            "[Column Indication]";

            StabilityServiceFileParser.GetMStabResults(data);
        }

        [Test]
        [ExpectedException(typeof (StabilityFileParseException))]
        public void ThrowIfStabilityColumnCouldntBeParsed()
        {
            // All the column names are packed onto one line, and "Dump name" is glued to "[End of
            // Column Indication]". No line then reads exactly "Stability factor", and the test
            // expects this layout to be rejected with StabilityFileParseException.
            var data = "      28.237         28.850         23.786          2.324   " + Environment.NewLine +
                            "[End of CircleResults]" + Environment.NewLine +
                            Environment.NewLine +
                            "[Dumps]" + Environment.NewLine +
                            "  1 : number of dumps in file" + Environment.NewLine +
                            Environment.NewLine +
                            "[Dump]" + Environment.NewLine +
                            "[Dump Header]" + Environment.NewLine +
                            "[Column Indication]" + Environment.NewLine +
                            "Stability factor Number of slices X-Centrepoint Y-Centrepoint Radius X coordinate left surface" + Environment.NewLine +
                            "X coordinate right surface" + Environment.NewLine +
                            "Dump name " + "[End of Column Indication]" + Environment.NewLine +
                            "[Data]" + Environment.NewLine +
                            "   1.276       35   18.216   21.971   12.907 12.907 17.810  Design level" +
                            Environment.NewLine + "[End of Data]" + Environment.NewLine +
                            "[End Of Dump Header]" + Environment.NewLine +
                            "[SliceGeometry]" + Environment.NewLine +
                            "[Column Indication]";

            StabilityServiceFileParser.GetMStabResults(data);
        }

        [Test]
        [ExpectedException(typeof (StabilityFileParseException))]
        public void ThrowIfExitPointXCoordinateColumnCouldntBeParsed()
        {
            // The names are again packed onto one line, and "X coordinate left surface" is missing
            // entirely. The test expects StabilityFileParseException for the surface coordinate
            // column in this layout.
            var data = "      28.237         28.850         23.786          2.324   " + Environment.NewLine +
                            "[End of CircleResults]" + Environment.NewLine +
                            Environment.NewLine +
                            "[Dumps]" + Environment.NewLine +
                            "  1 : number of dumps in file" + Environment.NewLine +
                            Environment.NewLine +
                            "[Dump]" + Environment.NewLine +
                            "[Dump Header]" + Environment.NewLine +
                            "[Column Indication]" + Environment.NewLine +
                            "Stability factor Number of slices X-Centrepoint Y-Centrepoint Radius X coordinate right surface" + Environment.NewLine +
                            "Dump name " + "[End of Column Indication]" + Environment.NewLine +
                            "[Data]" + Environment.NewLine +
                            "   1.276       35   18.216   21.971   12.907 17.810  Design level" +
                            Environment.NewLine + "[End of Data]" + Environment.NewLine +
                            "[End Of Dump Header]" + Environment.NewLine +
                            "[SliceGeometry]" + Environment.NewLine +
                            "[Column Indication]";

            StabilityServiceFileParser.GetMStabResults(data);
        }

        [Test]
        [ExpectedException(typeof(ArgumentException))]
        public void ThrowIfOuputFileNameEmpty()
        {
            // GetFileContents must check its file name argument before touching the file system.
            // An empty name gives ArgumentException, not an IO exception.
            StabilityServiceFileParser.GetFileContents("");
        }

        [Test]
        [ExpectedException(typeof(ArgumentException))]
        public void ThrowIfOuputFileNameIsNull()
        {
            // A null file name must also give ArgumentException, the same as an empty one.
            StabilityServiceFileParser.GetFileContents(null);
        }

        [Test]
        [ExpectedException(typeof(ArgumentException))]
        public void ThrowIfOuputFileNameContainsSpaces()
        {
            StabilityServiceFileParser.GetFileContents("");
        }

        [Test]
        [ExpectedException(typeof (FileNotFoundException))]
        public void ThrowIfOuputFileNotFound()
        {
            // The name is well formed but no such file exists relative to the working directory.
            // The error must surface as FileNotFoundException and not be wrapped in an
            // ArgumentException.
            StabilityServiceFileParser.GetFileContents("test.std");
        }

        [Test]
        public void CanParseStringContentWhenSafetyFactorIsInFirstColumn()
        {
            // This is the smallest content that parses fully. It has one dump whose column
            // indication lists "Stability factor" first, with one name per line, ended by "[End of
            // Column Indication]". The [Data] row gives the values in the same order, and the
            // trailing [MODEL] block is included as well.
            var data = "      28.237         28.850         23.786          2.324   " + Environment.NewLine +
                        "[End of CircleResults]" + Environment.NewLine +
                        Environment.NewLine +
                        "[Dumps]" + Environment.NewLine +
                        "  1 : number of dumps in file" + Environment.NewLine +
                        Environment.NewLine +
                        "[Dump]" + Environment.NewLine +
                        "[Dump Header]" + Environment.NewLine +
                        "[Column Indication]" + Environment.NewLine +
                        "Stability factor" + Environment.NewLine +
                        "Number of slices" + Environment.NewLine +
                        "X-Centrepoint" + Environment.NewLine +
                        "Y-Centrepoint" + Environment.NewLine +
                        "Radius" + Environment.NewLine +
                        "X coordinate left surface" + Environment.NewLine +
                        "X coordinate right surface" + Environment.NewLine +
                        "Dump name" + Environment.NewLine +
                        "[End of Column Indication]" + Environment.NewLine +
                        "[Data]" + Environment.NewLine +
                        "   1.276       35   18.216   21.971   12.907 12.907 17.810  Design level" + Environment.NewLine +
                        "[End of Data]" + Environment.NewLine +
                        "[End Of Dump Header]" + Environment.NewLine +
                        "[SliceGeometry]" + Environment.NewLine +
                        "[Column Indication][MODEL]" + Environment.NewLine +
                        " 1 : Bishop" + Environment.NewLine;

            MStabResults results = StabilityServiceFileParser.GetMStabResults(data);
            // Stability factor is the first listed column, so the first number on the row, 1.276,
            // becomes zone1.safetyFactor. The comparison allows a difference of up to 0.001.
            Assert.AreEqual(1.276, results.zone1.safetyFactor, 0.001);
        }

        [Test]
        public void CanParseStringContentWhenSafetyFactorIsInOtherColumn()
        {
            // This is the same content as the first-column case, except that "Stability factor" is
            // moved to fourth place. The parser must find the column by its name, not by a fixed
            // position.
            var data = "      28.237         28.850         23.786          2.324   " + Environment.NewLine +
                        "[End of CircleResults]" + Environment.NewLine +
                        Environment.NewLine +
                        "[Dumps]" + Environment.NewLine +
                        "  1 : number of dumps in file" + Environment.NewLine +
                        Environment.NewLine +
                        "[Dump]" + Environment.NewLine +
                        "[Dump Header]" + Environment.NewLine +
                        "[Column Indication]" + Environment.NewLine +
                        "Number of slices" + Environment.NewLine +
                        "X-Centrepoint" + Environment.NewLine +
                        "Y-Centrepoint" + Environment.NewLine +
                        "Stability factor" + Environment.NewLine +
                        "Radius" + Environment.NewLine +
                        "X coordinate left surface" + Environment.NewLine +
                        "X coordinate right surface" + Environment.NewLine +
                        "Dump name" + Environment.NewLine +
                        "[End of Column Indication]" + Environment.NewLine +
                        "[Data]" + Environment.NewLine +
                        "   1.276       35   18.216   21.971   12.907 12.907 17.810  Design level" + Environment.NewLine +
                        "[End of Data]" + Environment.NewLine +
                        "[End Of Dump Header]" + Environment.NewLine +
                        "[SliceGeometry]" + Environment.NewLine +
                        "[Column Indication][MODEL]" + Environment.NewLine +
                        " 1 : Bishop" + Environment.NewLine;

            MStabResults results = StabilityServiceFileParser.GetMStabResults(data);
            // The columns are Number of slices, X-Centrepoint, Y-Centrepoint and then Stability
            // factor. The fourth value on the row is therefore 21.971, not the leading 1.276.
            Assert.AreEqual(21.971, results.zone1.safetyFactor, 0.001);
        }

        [Test]
        public void CanParseFileContentsStability()
        {
            // The sample file is read first, and its text is then passed to GetMStabResults. This
            // checks the two calls working together on real file content.
            string fileContents = StabilityServiceFileParser.GetFileContents(TestFile);
            MStabResults mstabResults = StabilityServiceFileParser.GetMStabResults(fileContents);
            Assert.AreEqual(1.276, mstabResults.zone1.safetyFactor, 0.001);
            // Besides the safety factor, this checks zone1.circleSurfacePointRightXCoordinate
            // against 26.091, a value taken from the sample file. Both checks use a 0.001
            // tolerance.
            Assert.AreEqual(26.091, mstabResults.zone1.circleSurfacePointRightXCoordinate, 0.001);
        }

        [Test]
        public void ValidateIfFileContentsHasZonePlotEnabled()
        {
            string fileContents = StabilityServiceFileParser.GetFileContents(TestFileWithZonePlot);
            // ParseHasZonePlotEnabled reads only the flag, not the dump data. It must return true
            // for the sample file that has zone plot switched on.
            bool hasZonePlot = StabilityServiceFileParser.ParseHasZonePlotEnabled(fileContents);
            Assert.IsTrue(hasZonePlot);
        }

        [Test]
        public void FileContentsHasZonePlotZone1a()
        {
            string fileContents = StabilityServiceFileParser.GetFileContents(TestFileWithZonePlot);
            // GetZoneStability1a returns a nullable MStabResultsSingleZone, and it must return a
            // value for the zone plot sample. Its safety factor, 1.104, matches what
            // GetMStabResults gives for zone1 on the same file.
            MStabResultsSingleZone? singleZoneResults = StabilityServiceFileParser.GetZoneStability1a(fileContents);
            var controlValuesZone1 = new MStabResultsSingleZone
            {
                safetyFactor = 1.104,
                circleSurfacePointLeftXCoordinate = 35.401,
                circleSurfacePointRightXCoordinate = 54.764
            };

            Assert.IsNotNull(singleZoneResults);
            // These comparisons use no tolerance, so the parsed doubles must match the written
            // literals exactly. The text in the file must therefore parse to the nearest double of
            // 1.104 and 54.764.
            Assert.AreEqual(controlValuesZone1.safetyFactor, singleZoneResults.Value.safetyFactor);
            Assert.AreEqual(controlValuesZone1.circleSurfacePointRightXCoordinate,
                            singleZoneResults.Value.circleSurfacePointRightXCoordinate);
        }

        [Test]
        public void FileContentsHasZonePlotDisabled()
        {
            // This is a bare [MODEL] block with no dumps. The line labelled "Zone plot on" carries
            // the value 0, so the flag is decided by the number before the colon, not by the label
            // text.
            string str = "[MODEL]" + Environment.NewLine +
                         "  1 : Bishop" + Environment.NewLine +
                         "  1 : C phi" + Environment.NewLine +
                         "  0 : Probabilistic off" + Environment.NewLine +
                         "  1 : Mean" + Environment.NewLine +
                         "  0 : Geotextiles off" + Environment.NewLine +
                         "  0 : Nails off" + Environment.NewLine +
                         "  0 : Zone plot on" + Environment.NewLine +
                         "  0 : Local measurements" + Environment.NewLine +
                         "[END OF MODEL]" + Environment.NewLine;

            // Given the block above, ParseHasZonePlotEnabled must return false.
            bool hasZonePlot = StabilityServiceFileParser.ParseHasZonePlotEnabled(str);
            const bool controlValuesZone = false;
            Assert.AreEqual(hasZonePlot, controlValuesZone);
        }
        
        [Test]
        public void FileContentsHasZonePlotZone1b()
        {
            // One dump with an extra "Zone number" column placed before "Dump name". In order, the
            // row gives Stability factor 1.234, slices 35, X-Centrepoint 46.429, Y-Centrepoint
            // 7.714, Radius 11.357, left X 17.810, right X 24.310 and zone 2.
            var str = "[Dump]" + Environment.NewLine +
                      "[Dump Header]" + Environment.NewLine +
                      "[Column Indication]" + Environment.NewLine +
                      "Stability factor" + Environment.NewLine +
                      "Number of slices" + Environment.NewLine +
                      "X-Centrepoint" + Environment.NewLine +
                      "Y-Centrepoint" + Environment.NewLine +
                      "Radius" + Environment.NewLine +
                      "X coordinate left surface" + Environment.NewLine +
                      "X coordinate right surface" + Environment.NewLine +
                      "Zone number" + Environment.NewLine +
                      "Dump name" + Environment.NewLine +
                      "[End of Column Indication]" + Environment.NewLine +
                      "[Data]" + Environment.NewLine +
                      "   1.234       35   46.429    7.714   11.357   17.810   24.310   2 Design level" + Environment.NewLine +
                      "[End of Data]" + Environment.NewLine +
                      "[End Of Dump Header]" + Environment.NewLine +
                      "[MODEL]" + Environment.NewLine +
                      " 1 : Bishop" + Environment.NewLine;

            // GetZoneStability1b is called directly on the inline text, and it must return a value
            // built from that single dump.
            MStabResultsSingleZone? singleZoneResults = StabilityServiceFileParser.GetZoneStability1b(str);
            var controlValuesZone1 = new MStabResultsSingleZone
                                         {
                                             safetyFactor = 1.234,
                                             circleSurfacePointLeftXCoordinate  = 17.81,
                                             circleSurfacePointRightXCoordinate = 24.31
                                         };
            
            Assert.IsNotNull(singleZoneResults);
            // The right surface X must be 24.310, the seventh column, and the safety factor must
            // be 1.234, the first column. Both comparisons are exact.
            Assert.AreEqual(controlValuesZone1.safetyFactor, singleZoneResults.Value.safetyFactor);
            Assert.AreEqual(controlValuesZone1.circleSurfacePointRightXCoordinate, singleZoneResults.Value.circleSurfacePointRightXCoordinate);
        }

      
        [Test]
        public void FileContentsHasNoZonePlotZone1b()
        {
            string contents = StabilityServiceFileParser.GetFileContents(TestFileWithZonePlot);
            MStabResultsSingleZone? singleZoneResults = StabilityServiceFileParser.GetZoneStability1b(TestFileWithZonePlot);
            Assert.AreEqual(singleZoneResults, null);
        }

        [Test]
        public void FileContentsHasZonePlotZone1bAndZone2b()
        {
            // The text starts with a [MODEL] block whose zone plot flag is 1, followed by two
            // dumps with identical column lists. The first dump's row carries zone number 2 and
            // the second's carries 4, each with its own safety factor and surface X values.
            var fileContents = "[MODEL]" + Environment.NewLine +
                              "  1 : Bishop" + Environment.NewLine +
                              "  1 : C phi" + Environment.NewLine +
                              "  0 : Probabilistic off" + Environment.NewLine +
                              "  1 : Mean" + Environment.NewLine +
                              "  0 : Geotextiles off" + Environment.NewLine +
                              "  0 : Nails off" + Environment.NewLine +
                              "  1 : Zone plot on" + Environment.NewLine +
                              "  0 : Local measurements" + Environment.NewLine +
                              "[END OF MODEL]" + Environment.NewLine +
                              "[Dump]" + Environment.NewLine +
                              "[Dump Header]" + Environment.NewLine +
                              "[Column Indication]" + Environment.NewLine +
                              "Stability factor" + Environment.NewLine +
                              "Number of slices" + Environment.NewLine +
                              "X-Centrepoint" + Environment.NewLine +
                              "Y-Centrepoint" + Environment.NewLine +
                              "Radius" + Environment.NewLine +
                              "X coordinate left surface" + Environment.NewLine +
                              "X coordinate right surface" + Environment.NewLine +
                              "Zone number" + Environment.NewLine +
                              "Dump name" + Environment.NewLine +
                              "[End of Column Indication]" + Environment.NewLine +
                              "[Data]" + Environment.NewLine +
                              "   1.234       35   46.429    7.714   11.357   17.810   24.310   2 Design level" + Environment.NewLine +
                              "[End of Data]" + Environment.NewLine +
                              "[End Of Dump Header]" + Environment.NewLine +
                              "[Dump]" + Environment.NewLine +
                              "[Dump Header]" + Environment.NewLine +
                              "[Column Indication]" + Environment.NewLine +
                              "Stability factor" + Environment.NewLine +
                              "Number of slices" + Environment.NewLine +
                              "X-Centrepoint" + Environment.NewLine +
                              "Y-Centrepoint" + Environment.NewLine +
                              "Radius" + Environment.NewLine +
                              "X coordinate left surface" + Environment.NewLine +
                              "X coordinate right surface" + Environment.NewLine +
                              "Zone number" + Environment.NewLine +
                              "Dump name" + Environment.NewLine +
                              "[End of Column Indication]" + Environment.NewLine +
                              "[Data]" + Environment.NewLine +
                              "   1.345       35   46.429    7.714   11.357   19.810   26.310   4 Design level" + Environment.NewLine +
                              "[End of Data]" + Environment.NewLine +
                              "[End Of Dump Header]" + Environment.NewLine;

            // GetMStabResults must read every dump here, not just the first one, because the
            // second dump's values are expected in zone2.
            MStabResults results = StabilityServiceFileParser.GetMStabResults(fileContents);
            var controlValuesZone1 = new MStabResultsSingleZone
                                         {
                                             safetyFactor = 1.234,
                                             circleSurfacePointLeftXCoordinate = 17.81,
                                             circleSurfacePointRightXCoordinate = 24.31
                                         };
            var controlValuesZone2 = new MStabResultsSingleZone
                                         {
                                             safetyFactor = 1.345,
                                             circleSurfacePointLeftXCoordinate = 19.81,
                                             circleSurfacePointRightXCoordinate = 26.31
                                         };

            Assert.IsNotNull(results);
            // zone1 must come from the first dump: safety factor 1.234 and right X 24.310.
            Assert.AreEqual(controlValuesZone1.safetyFactor, results.zone1.safetyFactor);
            Assert.AreEqual(controlValuesZone1.circleSurfacePointRightXCoordinate, results.zone1.circleSurfacePointRightXCoordinate);
            Assert.IsNotNull(results.zone2);
            // zone2 is nullable and must hold a value whose figures come from the second dump:
            // safety factor 1.345 and right X 26.310.
            Assert.AreEqual(controlValuesZone2.safetyFactor, results.zone2.Value.safetyFactor);
            Assert.AreEqual(controlValuesZone2.circleSurfacePointRightXCoordinate, results.zone2.Value.circleSurfacePointRightXCoordinate);
        }

        [Test]
        public void CanParseFileHasStabilityFactorZone()
        {
            string fileContents = StabilityServiceFileParser.GetFileContents(TestFileWithZonePlot);
            MStabResults mstabResults  = StabilityServiceFileParser.GetMStabResults(fileContents);
            // GetMStabResults on the zone plot sample must give the same zone1 safety factor as
            // GetZoneStability1a, which is 1.104 within 0.001.
            Assert.AreEqual(1.104, mstabResults.zone1.safetyFactor, 0.001);
        }

        [Test]
        [ExpectedException(typeof (StabilityFileParseException))]
        public void ThrowIfBetaColumnNotFound()
        {
            // The column indication here has no "Beta" entry.
            var data = "      28.237         28.850         23.786          2.324   " + Environment.NewLine +
                        "[End of CircleResults]" + Environment.NewLine +
                        Environment.NewLine +
                        "[Dumps]" + Environment.NewLine +
                        "  1 : number of dumps in file" + Environment.NewLine +
                        Environment.NewLine +
                        "[Dump]" + Environment.NewLine +
                        "[Dump Header]" + Environment.NewLine +
                        "[Column Indication]" + Environment.NewLine +
                        "Stability factor" + Environment.NewLine +
                        "Number of slices" + Environment.NewLine +
                        "X-Centrepoint" + Environment.NewLine +
                        "Y-Centrepoint" + Environment.NewLine +
                        "Radius" + Environment.NewLine +
                        "X coordinate right surface" + Environment.NewLine +
                        "Dump name" + Environment.NewLine +
                        "[End of Column Indication]" + Environment.NewLine +
                        "[Data]" + Environment.NewLine +
                        "   1.276       35   18.216   21.971   12.907 17.810 Design level" + Environment.NewLine +
                        "[End of Data]" + Environment.NewLine +
                        "[End Of Dump Header]" + Environment.NewLine +
                        "[SliceGeometry]" + Environment.NewLine +
                        "[Column Indication]";

            // With no Beta column, GetBeta must throw StabilityFileParseException instead of
            // returning a default value.
            StabilityServiceFileParser.GetBeta(data);
        }

        [Test]
        public void CanParseStringContentForPositiveBeta()
        {
            var data = "      28.237         28.850         23.786          2.324   " + Environment.NewLine +
                        "[End of CircleResults]" + Environment.NewLine +
                        Environment.NewLine +
                        "[Dumps]" + Environment.NewLine +
                        "  1 : number of dumps in file" + Environment.NewLine +
                        Environment.NewLine +
                        "[Dump]" + Environment.NewLine +
                        "[Dump Header]" + Environment.NewLine +
                        "[Column Indication]" + Environment.NewLine +
                        "Number of slices" + Environment.NewLine +
                        "X-Centrepoint" + Environment.NewLine +
                        "Y-Centrepoint" + Environment.NewLine +
                        "Stability factor" + Environment.NewLine +
                        "Radius" + Environment.NewLine +
                        "X coordinate right surface" + Environment.NewLine +
                        "Beta" + Environment.NewLine +
                        "Dump name" + Environment.NewLine +
                        "[End of Column Indication]" + Environment.NewLine +
                        "[Data]" + Environment.NewLine +
                        "   1.276       35   18.216   21.971   12.907 17.810 1.1 Design level" + Environment.NewLine +
                        "[End of Data]" + Environment.NewLine +
                        "[End Of Dump Header]" + Environment.NewLine +
                        "[SliceGeometry]" + Environment.NewLine +
                        "[Column Indication]";

            // The columns, in order, are slices, X-Centrepoint, Y-Centrepoint, Stability factor,
            // Radius, X right surface and then Beta. Beta is therefore the seventh value on the
            // row: 1.276, 35, 18.216, 21.971, 12.907, 17.810, 1.1.
            double beta = StabilityServiceFileParser.GetBeta(data);
            // The beta value 1.1 is returned with its sign and compared within 0.001.
            Assert.AreEqual(1.1, beta, 0.001);
        }

        [Test]
        public void CanParseStringContentForNegativeBeta()
        {
            var data = "      28.237         28.850         23.786          2.324   " + Environment.NewLine +
                        "[End of CircleResults]" + Environment.NewLine +
                        Environment.NewLine +
                        "[Dumps]" + Environment.NewLine +
                        "  1 : number of dumps in file" + Environment.NewLine +
                        Environment.NewLine +
                        "[Dump]" + Environment.NewLine +
                        "[Dump Header]" + Environment.NewLine +
                        "[Column Indication]" + Environment.NewLine +
                        "Number of slices" + Environment.NewLine +
                        "X-Centrepoint" + Environment.NewLine +
                        "Y-Centrepoint" + Environment.NewLine +
                        "Stability factor" + Environment.NewLine +
                        "Radius" + Environment.NewLine +
                        "X coordinate right surface" + Environment.NewLine +
                        "Beta" + Environment.NewLine +
                        "Dump name" + Environment.NewLine +
                        "[End of Column Indication]" + Environment.NewLine +
                        "[Data]" + Environment.NewLine +
                        "   1.276       35   18.216   21.971   12.907 17.810 -1.1 Design level" + Environment.NewLine +
                        "[End of Data]" + Environment.NewLine +
                        "[End Of Dump Header]" + Environment.NewLine +
                        "[SliceGeometry]" + Environment.NewLine +
                        "[Column Indication]";

            double beta = StabilityServiceFileParser.GetBeta(data);
            // This uses the same layout as the positive case, with -1.1 in the Beta position. The
            // leading minus sign must survive the split into tokens and the number parsing.
            Assert.AreEqual(-1.1, beta, 0.001);
        }

        /// <summary>
        /// The teardown is empty, because no test creates files or other state that needs removing.
        /// </summary>
        [TestFixtureTearDown]
        public void FixtureTearDown() {}
    }
}
