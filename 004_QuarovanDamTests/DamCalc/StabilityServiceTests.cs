using System;
using System.IO;
using System.Linq;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Geometry;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Tests.DamCalc
{
    /// <summary>
    /// The stability program's results file read back, and a 2D geometry cut into a 1D profile
    /// through the stability library (its stand-in).
    /// </summary>
    [TestFixture]
    public class StabilityServiceTests
    {
        private string directory;

        [SetUp]
        public void SetUp()
        {
            directory = Path.Combine(Path.GetTempPath(), "DamCalcStability" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(directory, true);
        }

        /// <summary>
        /// A dump of the results file: its columns, then its data line.
        /// </summary>
        private static string Dump(string columns, string data)
        {
            var nl = Environment.NewLine;
            return "[Dump]" + nl + "[Dump Header]" + nl + "[Column Indication]" + nl + columns.Replace("|", nl) + nl +
                   "[End of Column Indication]" + nl + "[Data]" + nl + data + nl + "[End of Data]" + nl + "[End Of Dump Header]" + nl;
        }

        private const string ZoneColumns = "Stability factor|Number of slices|X coordinate left surface|X coordinate right surface|Zone number|Dump name";

        private static string Model(int zonePlot)
        {
            return "[MODEL]" + Environment.NewLine + "  1 : Bishop" + Environment.NewLine + "  " + zonePlot + " : Zone plot on" +
                   Environment.NewLine + "[END OF MODEL]" + Environment.NewLine;
        }

        [Test]
        public void ResultsFileGivesTheZonesSafetyFactorsAndExitPoints()
        {
            // Without the zone plot the first dump is zone 1 (columns in any order).
            var plain = Model(0) + Dump("Number of slices|Stability factor|X coordinate left surface|X coordinate right surface|Beta|Dump name",
                                        "   35   1.276   12.907   17.810   -1.1 Design level");
            var results = StabilityServiceFileParser.GetMStabResults(plain);
            Assert.AreEqual(1.276, results.zone1.safetyFactor);
            Assert.AreEqual(12.907, results.zone1.circleSurfacePointLeftXCoordinate);
            Assert.AreEqual(17.810, results.zone1.circleSurfacePointRightXCoordinate);
            Assert.IsNull(results.zone2);
            Assert.AreEqual(-1.1, StabilityServiceFileParser.GetBeta(plain));

            // With the zone plot: zone numbers 2 (1b) and 3 (2a), the first is zone 1, the second
            // zone 2; there is no zone 1a.
            var zones = Model(1) + Dump(ZoneColumns, " 1.345 30 19.81 26.31 3 Design level") + Dump(ZoneColumns, " 1.234 35 17.81 24.31 2 Design level");
            results = StabilityServiceFileParser.GetMStabResults(zones);
            Assert.AreEqual(1.234, results.zone1.safetyFactor);
            Assert.AreEqual(26.31, results.zone2.Value.circleSurfacePointRightXCoordinate);
            Assert.IsNull(StabilityServiceFileParser.GetZoneStability1a(zones));
            Assert.IsNull(StabilityServiceFileParser.GetZoneStability1a("no dumps"));
        }

        [Test]
        public void ResultsFileWithoutWhatIsNeededIsRefused()
        {
            Assert.Throws<ArgumentException>(() => StabilityServiceFileParser.GetMStabResults(" "));
            // No dump, a dump without data, no stability factor, no right exit point, no beta.
            Assert.Throws<StabilityFileParseException>(() => StabilityServiceFileParser.GetMStabResults("[Dumps]\n[Data]\n 1.2"));
            Assert.Throws<StabilityFileParseException>(() => StabilityServiceFileParser.GetMStabResults("[Dump]\n[Column Indication]\nStability factor\n"));
            Assert.Throws<StabilityFileParseException>(() => StabilityServiceFileParser.GetMStabResults(Dump("Radius|X coordinate right surface", "3 4")));
            Assert.Throws<StabilityFileParseException>(() => StabilityServiceFileParser.GetMStabResults(Dump("Stability factor|Radius", "1.1 4")));
            Assert.Throws<StabilityFileParseException>(() => StabilityServiceFileParser.GetBeta(Dump("Stability factor|X coordinate right surface", "1.1 4")));
        }

        [Test]
        public void ServiceReadsTheResultsOfAProjectOrReportsTheProgramsError()
        {
            var project = Path.Combine(directory, "dike.sti");
            File.WriteAllText(project, "");
            using (var agent = new StabilityServiceAgent())
            {
                File.WriteAllText(Path.Combine(directory, "dike.std"), Model(0) + Dump("Stability factor|X coordinate right surface|Dump name", "0.987 22.5 Design level"));
                Assert.AreEqual(0.987, agent.ExtractStabilityResults(project).zone1.safetyFactor);

                // Without results the message of the program's error file (between the lines of
                // asterisks) is reported.
                File.Delete(Path.Combine(directory, "dike.std"));
                File.WriteAllLines(Path.Combine(directory, "dike.err"), new[] { "**********", "Geometry not closed", "**********" });
                var exception = Assert.Throws<StabilityServiceAgentException>(() => agent.ExtractStabilityResults(project));
                Assert.AreEqual("Geometry not closed", exception.Message);

                Assert.Throws<ArgumentException>(() => agent.ExtractStabilityResults(" "));
                Assert.Throws<FileNotFoundException>(() => agent.ExtractStabilityResults(Path.Combine(directory, "none.sti")));
            }
        }

        /// <summary>
        /// A 2D geometry from X 0 to 100: sand from -10 to -3, clay from -3 to 0 (a geometry file
        /// of three boundaries, each one curve).
        /// </summary>
        private string WriteGeometry()
        {
            var lines = new[]
            {
                "[GEOMETRY DATA]",
                "[POINTS]", "     6  - Number of geometry points -",
                "     1      0.000    -10.000      0.000", "     2    100.000    -10.000      0.000",
                "     3      0.000     -3.000      0.000", "     4    100.000     -3.000      0.000",
                "     5      0.000      0.000      0.000", "     6    100.000      0.000      0.000",
                "[END OF POINTS]",
                "[CURVES]", "     3 - Number of curves -",
                "     1 - Curve number", "     2 - number of points on curve,  next line(s) are pointnumbers", "       1      2",
                "     2 - Curve number", "     2 - number of points on curve,  next line(s) are pointnumbers", "       3      4",
                "     3 - Curve number", "     2 - number of points on curve,  next line(s) are pointnumbers", "       5      6",
                "[END OF CURVES]",
                "[BOUNDARIES]", "     3 - Number of boundaries -",
                "     0 - Boundary number", "     1 - number of curves on boundary, next line(s) are curvenumbers", "       1",
                "     1 - Boundary number", "     1 - number of curves on boundary, next line(s) are curvenumbers", "       2",
                "     2 - Boundary number", "     1 - number of curves on boundary, next line(s) are curvenumbers", "       3",
                "[END OF BOUNDARIES]",
                "[LAYERS]", "     2 - Number of layers -",
                "     1 - Layer number, next line is material of layer", "       Sand",
                "       0 - Piezometric level line at top of layer", "       0 - Piezometric level line at bottom of layer",
                "       1 - Boundarynumber at top of layer", "       0 - Boundarynumber at bottom of layer",
                "     2 - Layer number, next line is material of layer", "       Clay",
                "       0 - Piezometric level line at top of layer", "       0 - Piezometric level line at bottom of layer",
                "       2 - Boundarynumber at top of layer", "       1 - Boundarynumber at bottom of layer",
                "[END OF LAYERS]",
                "[END OF GEOMETRY DATA]"
            };
            var fileName = Path.Combine(directory, "geometry.sti");
            File.WriteAllLines(fileName, lines);
            return fileName;
        }

        /// <summary>
        /// A surface line of a dike: level 0 up to X 40, crest at level 2 from X 45 to 55, level 0
        /// again from X 60.
        /// </summary>
        private static SurfaceLine2 CreateSurfaceLine()
        {
            var line = new SurfaceLine2 { Name = "Dike", Geometry = new LocalizedGeometryPointString(), CharacteristicPoints = { GeometryMustContainPoint = true } };
            foreach (var xz in new[] { new[] { 0.0, 0 }, new[] { 40.0, 0 }, new[] { 45.0, 2 }, new[] { 55.0, 2 }, new[] { 60.0, 0 }, new[] { 100.0, 0 } })
            {
                line.AddCharacteristicPoint(new GeometryPoint(xz[0], 0, xz[1]), CharacteristicPointType.None);
            }
            return line;
        }

        [Test]
        public void GeometryIsCutIntoAProfileWithTheDikeOnTopAndTheSoilsOfTheProject()
        {
            var geometry = WriteGeometry();
            var soils = new SoilList();
            var clay = new Soil("Clay", 17, 17);
            var sand = new Soil("Sand", 18, 20);
            var dike = new Soil("Dike", 18, 18);
            soils.Add(clay);
            soils.Add(sand);
            soils.Add(dike);
            var converter = new Geometry2DTo1DConverter(geometry, CreateSurfaceLine(), dike, soils);

            // At X 50 the crest (level 2) is above the geometry's surface (0): dike material on top.
            // No soil is marked as an aquifer in the list, so the lowest layer is the aquifer.
            var profile = converter.Convert(50);
            CollectionAssert.AreEqual(new[] { 2.0, 0, -3 }, profile.Layers.Select(l => l.TopLevel));
            CollectionAssert.AreEqual(new[] { dike, clay, sand }, profile.Layers.Select(l => l.Soil));
            Assert.AreEqual(-10, profile.BottomLevel, 1e-6);
            CollectionAssert.AreEqual(new[] { false, false, true }, profile.Layers.Select(l => l.IsAquifer));

            // At X 20 the surface line is at the geometry's surface: no dike layer. The list marks
            // clay as no aquifer and sand as one.
            soils.AquiferDictionary[clay] = false;
            soils.AquiferDictionary[sand] = true;
            profile = converter.Convert(20);
            CollectionAssert.AreEqual(new[] { clay, sand }, profile.Layers.Select(l => l.Soil));
            Assert.IsTrue(profile.Layers[1].IsAquifer);
        }

        [Test]
        public void GeometryCutRefusesMissingSoilsAndFiles()
        {
            var geometry = WriteGeometry();
            var soils = new SoilList();
            soils.Add(new Soil("Sand", 18, 20));
            var converter = new Geometry2DTo1DConverter(geometry, CreateSurfaceLine(), null, soils);
            // Clay is not among the project's soils; at the crest there is no dike material.
            Assert.Throws<Geometry2DTo1DConverterException>(() => converter.Convert(20));
            Assert.Throws<Geometry2DTo1DConverterException>(() => converter.Convert(50));
            // The library reports a geometry file that does not exist.
            converter.SoilGeometry2DName = Path.Combine(directory, "none.sti");
            var exception = Assert.Throws<StabilityServiceAgentException>(() => converter.Convert(20));
            StringAssert.Contains("does not exist", exception.Message);
        }
    }
}
