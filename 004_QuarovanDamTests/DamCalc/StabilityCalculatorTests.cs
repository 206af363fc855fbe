using System.IO;
using System.Linq;
using System.Xml.Linq;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.Assemblers;
using Quarovan.Dam.TestHelper;
using Quarovan.Geotechnics.TestUtils;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Tests.DamCalc
{
    [TestFixture]
    public class StabilityCalculatorTests
    {
        private ProjectPathLocation pathLocation;

        /// <summary>The calculations of a test write to a folder of their own in the temporary folder.</summary>
        [SetUp]
        public void SetUp()
        {
            pathLocation = DamProject.ProjectWorkingPathLocation;
            DamProject.ProjectWorkingPathLocation = ProjectPathLocation.Sql;
            StabilityCalculator.ModelSubDirectory = System.Guid.NewGuid().ToString();
        }

        [TearDown]
        public void TearDown()
        {
            LogManager.Clear();
            if (Directory.Exists(StabilityCalculator.GetStabilityCalculationDirectory()))
            {
                Directory.Delete(StabilityCalculator.GetStabilityCalculationDirectory(), true);
            }
            StabilityCalculator.ModelSubDirectory = "";
            DamProject.ProjectWorkingPathLocation = pathLocation;
        }

        /// <summary>
        /// The iteration is added from 0 on; the dot in "Loc.1" and the slash in "A/B" become "_".
        /// </summary>
        [Test]
        public void CalculationFilenameHasIterationFromZeroAndNoPathCharacters()
        {
            Assert.AreEqual("Loc(Loc_1)_Sce(1)_Pro(A_B)_Ite(0)", StabilityCalculator.DetermineCalculationFilename("Loc.1", "1", "A/B", 0));
            Assert.AreEqual("Loc(Loc_1)_Sce(1)_Pro(A_B)", StabilityCalculator.DetermineCalculationFilename("Loc.1", "1", "A/B", -1));
        }

        /// <summary>
        /// Scenarios run in parallel threads: a model subdirectory set on another thread (an
        /// Uplift-Van run beside this one) leaves this thread's calculation directory as it was.
        /// </summary>
        [Test]
        public void ModelSubDirectoryOfAnotherThreadLeavesThisThreadsDirectory()
        {
            var directory = StabilityCalculator.GetStabilityCalculationDirectory();
            var thread = new System.Threading.Thread(() => StabilityCalculator.ModelSubDirectory = "UpliftVan");
            thread.Start();
            thread.Join();

            Assert.AreEqual(directory, StabilityCalculator.GetStabilityCalculationDirectory());
        }

        /// <summary>
        /// The input document of the tutorial dike at river level 3: the project file, a 1D geometry
        /// with clay as dike material, the calculator's traffic load (10), minimal circle depth (1) and
        /// required safety factor (1.1), the polder level -0.5, the three layers of the profile and the
        /// PL-lines made for the river level: PL1 starts at the river level, 3, at the outer end (X 0)
        /// and lies 0.5 below it (2.5) under the crest at the river side (X 34.5, the offset below
        /// DikeTopAtRiver).
        /// </summary>
        [Test]
        public void InputDocumentHoldsTheScenarioProfileAndPLLines()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            using (var location = new Location("Location1"))
            using (var calculator = CreateCalculator())
            {
                var scenario = FactoryForStabilityTests.CreateScenarioForLocation(location, surfaceLine);
                var profile = FactoryForStabilityTests.CreateSoilProfile();

                var xDoc = calculator.CreateMStabXmlDoc("project.sti", scenario, profile, null, scenario.RiverLevel, null, location.LocalXZSurfaceLine2);

                var input = Element(xDoc, DamMStabAssembler.XmlElementDamMStabInput);
                Assert.AreEqual("project.sti", (string)input.Attribute("ProjectFileName"));
                Assert.AreEqual("SoilGeometry1D", (string)input.Attribute("SoilGeometryType"));
                Assert.AreEqual("Clay", (string)input.Attribute("MaterialForDike"));
                Assert.AreEqual(10.0, (double)input.Attribute("TrafficLoad"));
                Assert.AreEqual(1.0, (double)input.Attribute("MinimalCircleDepth"));
                Assert.AreEqual(1.1, (double)input.Attribute("RequiredSafetyFactor"));
                Assert.AreEqual(3.0, (double)input.Attribute("RiverLevel"));
                Assert.AreEqual(-0.5, (double)input.Attribute("PolderLevel"));
                Assert.AreEqual(3, xDoc.Descendants().Count(e => e.Name.LocalName == "Layer"));

                var pl1 = xDoc.Descendants().First(e => e.Name.LocalName == DamMStabAssembler.XmlElementPLLine &&
                                                        (string)e.Attribute(DamMStabAssembler.XmlAttributePLLineType) == "PL1");
                var points = pl1.Elements().Select(p => new { X = (double)p.Attribute("XCoord"), Z = (double)p.Attribute("YCoord") }).ToList();
                Assert.AreEqual(0.0, points[0].X, 1e-6);
                Assert.AreEqual(3.0, points[0].Z, 1e-6);
                Assert.AreEqual(2.5, points.First(p => p.X == 34.5).Z, 1e-6);
            }
        }

        /// <summary>
        /// A calculation that does not succeed (here the stability program's path is not there) leaves
        /// no results for the profile, but one error naming location and profile in the scenario, its
        /// result message and an error in the log.
        /// </summary>
        [Test]
        public void FailedCalculationGivesItsMessageAndNoResults()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            using (var location = new Location("Location1"))
            using (var calculator = CreateCalculator())
            {
                var scenario = FactoryForStabilityTests.CreateScenarioForLocation(location, surfaceLine);
                var profile = FactoryForStabilityTests.CreateSoilProfile();

                calculator.Calculate(scenario, profile);

                Assert.IsNull(scenario.GetMStabResults(profile, null));
                Assert.AreEqual(1, scenario.Errors.Count);
                StringAssert.StartsWith("Location1 (Tutorial1Profile): ", scenario.Errors[0]);
                Assert.IsNotEmpty(scenario.GetResultMessage(profile, null));
                Assert.AreEqual(1, LogManager.Messages.Count(m => m.MessageType == LogMessageType.Error));
            }
        }

        /// <summary>
        /// A calculation that succeeds stores the program's results for the profile and leaves the
        /// project file, named after location, scenario and profile, with its results file beside it.
        /// </summary>
        [Test]
        public void CalculationStoresTheResultsForTheProfile()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            using (var location = new Location("Location1"))
            using (var calculator = CreateCalculator(Path.Combine(TestContext.CurrentContext.TestDirectory, "DGeoStability.exe")))
            {
                var scenario = FactoryForStabilityTests.CreateScenarioForLocation(location, surfaceLine);
                var profile = FactoryForStabilityTests.CreateSoilProfile();

                calculator.Calculate(scenario, profile);

                CollectionAssert.IsEmpty(scenario.Errors);
                Assert.Greater(scenario.GetMStabResults(profile, null).Value.zone1.safetyFactor, 0);
                var projectFile = Path.Combine(StabilityCalculator.GetStabilityCalculationDirectory(), "Loc(Location1)_Sce(1)_Pro(Tutorial1Profile)");
                Assert.IsTrue(File.Exists(projectFile + ".sti") && File.Exists(projectFile + ".std"));
            }
        }

        private static StabilityCalculator CreateCalculator(string programPath = "NoSuchFolder/DGeoStability.exe")
        {
            var parameters = new FailureMechanismeParamatersMStab { MStabParameters = FactoryForStabilityTests.CreateMStabParameters() };
            return new StabilityCalculator(parameters, ProgramType.MStab, new ModelParametersForPLLines(), 10.0, 1.0, 1.1,
                programPath, "NoSuchFolder/Slope2.exe", null, null, null, null);
        }

        private static XElement Element(XDocument xDoc, string name)
        {
            return xDoc.Descendants().First(e => e.Name.LocalName == name);
        }
    }
}
