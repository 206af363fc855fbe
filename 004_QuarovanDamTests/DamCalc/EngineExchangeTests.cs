using System.Linq;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.DamEngineIo;
using Quarovan.Dam.Tests.DamData;
using Quarovan.DamEngine.Interface;
using Quarovan.DamEngine.Io;

namespace Quarovan.Dam.Tests.DamCalc
{
    /// <summary>
    /// A project's location calculated as the program does it: the engine's input made from the
    /// project, the engine run, its output put back on the project.
    /// </summary>
    [TestFixture]
    public class EngineExchangeTests
    {
        /// <summary>
        /// The engine's and the results' files go to the temporary folder (the working path of the
        /// location other than the documents folder), not the user's documents.
        /// </summary>
        [SetUp]
        public void SetUp()
        {
            DamProject.ProjectWorkingPathLocation = ProjectPathLocation.Sql;
        }

        [TearDown]
        public void TearDown()
        {
            DamProject.ProjectWorkingPathLocation = ProjectPathLocation.DocumentsFolder;
        }

        /// <summary>
        /// The test project (local X: river toe 10, crest 20 to 25 at level 5, inner toe 35,
        /// polder surface at level 0 up to 60; clay down to -3, sand below), river level 3, polder
        /// level 0, no damping nor PL3 head, piping by Bligh with a required safety factor of 1.2.
        /// </summary>
        private static DamProjectData CreatePipingProject()
        {
            DamProjectCalculationSpecification.SelectedAnalysisType = AnalysisType.NoAdaption;
            var data = DamDataTestFactory.CreateProject();
            var clay = data.Dike.DamSoils.First(s => s.Name == "Clay");
            clay.AbovePhreaticLevel = 17;
            clay.BelowPhreaticLevel = 17;
            var sand = data.Dike.DamSoils.First(s => s.Name == "Sand");
            sand.AbovePhreaticLevel = 18;
            sand.BelowPhreaticLevel = 20;
            sand.PermeabKx = 1e-4;
            sand.DiameterD50 = 0.0002;
            sand.DiameterD70 = 0.0003;
            var location = data.Locations[0];
            location.PolderLevel = 0;
            location.DampingFactorPL3 = 0;
            location.HeadPl3 = null;
            location.Scenarios[0].RiverLevel = 3;
            location.Scenarios[0].RequiredSafetyFactorPiping = 1.2;
            location.Segment.SoilProfileProbabilities[0].SegmentFailureMechanismType = FailureMechanismSystemType.Piping;
            data.DamProjectCalculationSpecification.FailureMechanismSystemType = FailureMechanismSystemType.Piping;
            data.DamProjectCalculationSpecification.PipingModelType = PipingModelType.Bligh;
            data.LocationJobs[0].Run = true;
            return data;
        }

        private static void Calculate(DamProjectData data)
        {
            var input = FillXmlInputFromDamUi.CreateInput(data);
            var engine = new EngineInterface(input);
            Assert.AreEqual("", engine.Validate());
            var output = DamXmlSerialization.LoadOutputFromXmlString(engine.Run());
            FillDamUiFromXmlOutput.AddOutputToDamProjectData(data, output);
        }

        [Test]
        public void PipingByBlighOfALocationComesBackOnItsScenario()
        {
            var data = CreatePipingProject();
            Calculate(data);

            // Behind the dike 3 m clay (0 to -3) under the phreatic line at the surface: weight
            // 3·17 = 51 kPa against an upward water pressure of 9.81·(3 - -3) = 58.86 kPa, uplift
            // factor 0.8665 < 1 everywhere, so the exit point is the first point, the inner toe X 35.
            // Bligh: seepage length 35 - 10 = 25; the sand's D50 of 200 µm gives creep factor 15,
            // Hc = 25/15 = 1.6667; reduced fall 3 - 0 - 0.3·3 = 2.1; factor 1.6667/2.1 = 0.79365.
            var scenario = data.Locations[0].Scenarios[0];
            Assert.AreEqual(1, scenario.CalculationResults.Count);
            var result = scenario.CalculationResults[0];
            Assert.AreSame(result, data.DesignCalculations.Single());
            Assert.AreEqual("Profile 1", result.ProfileName);
            Assert.AreEqual(35, result.LocalPipingExitPointX.Value, 1e-9);
            Assert.AreEqual(51 / 58.86, result.UpliftFactor.Value, 1e-6);
            Assert.IsTrue(result.IsUplift.Value);
            Assert.AreEqual(25.0 / 15 / 2.1, result.BlighPipingFactor.Value, 1e-6);
            Assert.AreEqual(25.0 / 15 + 0.9, result.BlighHCritical.Value, 1e-6);
            // 0.79 is below the required 1.2 of the scenario.
            Assert.AreEqual(0.79365, result.SafetyFactor.Value, 1e-5);
            Assert.AreEqual(JobResult.Bad, data.LocationJobs[0].Result);
        }

        [Test]
        public void ResultsAreGatheredFromTheScenariosAndResetForTheLocationsRun()
        {
            var data = CreatePipingProject();
            Calculate(data);
            var result = data.DesignCalculations.Single();

            // Gathered again from the scenarios (one result), after the list was emptied.
            data.DesignCalculations.Clear();
            data.UpdateCalculations();
            Assert.AreSame(result, data.DesignCalculations.Single());

            // An aborted run: the scenarios of the locations chosen to run lose their results.
            data.ResetCalculatedScenarios();
            Assert.IsEmpty(data.DesignCalculations);
            Assert.IsEmpty(data.Locations[0].Scenarios[0].CalculationResults);
            Assert.AreEqual(JobResult.NotCalculated, data.LocationJobs[0].Result);
        }
    }
}
