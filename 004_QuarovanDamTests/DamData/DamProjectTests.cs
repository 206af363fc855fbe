/*
 * Tests saving and opening project files, and deleting results. SetUp gives each test a temporary
 * .damx path named after the test, and TearDown deletes the file. The round-trip test builds data
 * with DamDataTestFactory, adds a design result, saves it and reopens it through one DamProject.
 * It then checks the values, which objects are shared and the job result derived from the result.
 * Other tests edit saved XML to copy an older file layout, check the log after opening, check a
 * missing file, and check DeleteResults.
 */
using System.IO;
using System.Linq;
using System.Xml;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Tests.DamData
{
    [TestFixture]
    public class DamProjectTests
    {
        /// <summary>
        /// Set anew for each test in SetUp.
        /// </summary>
        private string fileName;

        [SetUp]
        public void SetUp()
        {
            // The test name is in the file name, so each test writes its own file and none reads
            // another's.
            fileName = Path.Combine(Path.GetTempPath(), "DamProjectTests_" + TestContext.CurrentContext.Test.Name + ".damx");
        }

        [TearDown]
        public void TearDown()
        {
            // The missing-file test never creates the file, so the file is deleted only when it
            // exists.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
        }

        [Test]
        public void SavedProjectOpensWithTheSameContent()
        {
            using (var saved = DamDataTestFactory.CreateProject())
            using (var project = new DamProject())
            {
                // Run is set to true so that reopening can show the flag is kept.
                saved.LocationJobs[0].Run = true;
                var savedScenario = saved.Locations[0].Scenarios[0];
                // A safety factor of 1.05 is below the scenario's required 1.1, so after opening
                // the job is expected to be Bad.
                var savedResult = new CsvExportData("done", saved.Dike, saved.DamProjectCalculationSpecification.CurrentSpecification, savedScenario,
                                                    saved.Dike.SoilProfiles[0], null, AnalysisType.NoAdaption, 0, ProbabilisticType.Deterministic)
                {
                    StabilitySafetyFactor = 1.05,
                    CalculationResult = CalculationResult.Succeeded
                };
                savedScenario.CalculationResult = CalculationResult.Succeeded;
                savedScenario.CalculationResults.Add(savedResult);
                // The factory's data is saved, not the project's own; opening then makes the read
                // data the project's DamProjectData, which is checked next.
                project.SaveXMLProject(fileName, saved);

                var opened = project.OpenXMLProject(fileName);

                Assert.AreSame(opened, project.DamProjectData);
                Assert.AreEqual(fileName, project.ProjectFileName);
                Assert.AreEqual("Board", opened.WaterBoard.Name);
                var dike = opened.Dike;
                Assert.AreEqual("Dike 1", dike.Name);
                // The soils come back in the order they were saved.
                Assert.AreEqual(new[] { "Clay", "Sand" }, dike.DamSoils.Select(s => s.Name).ToArray());

                var location = opened.Locations.Single();
                Assert.AreEqual("Location 1", location.Name);
                Assert.AreEqual(-1, location.PolderLevel);
                Assert.AreEqual(13, location.TrafficLoad);
                Assert.AreEqual(1.25, location.HeadPl3);
                // HeadPl4 was never set, and it comes back as null rather than as a number.
                Assert.IsNull(location.HeadPl4);
                Assert.AreEqual(MStabZonesType.ZoneAreas, location.StabilityZoneType);
                Assert.AreEqual(1.2, location.ModelFactors.UpliftCriterionStability);
                // Values left at their defaults come back as such.
                Assert.AreEqual(PLLineCreationMethod.RingtoetsStandard, location.PLLineCreationMethod);
                // 1.0 / 3.0 is not exact in binary, so it is compared with a tolerance.
                Assert.AreEqual(1.0 / 3.0, location.StabilityShoulderGrowSlope, 1e-12);

                // The location shares its surface line and segment with the dike and water board.
                Assert.AreSame(dike.SurfaceLines2[0], location.SurfaceLine2);
                // These checks use identity, not equality: after opening, the references point to
                // single shared objects and not to copies.
                Assert.AreSame(opened.WaterBoard.Segments[0], location.Segment);
                var savedLine = saved.Locations[0].SurfaceLine2;
                // The surface lines are compared through their ToString text, as the line objects
                // differ.
                Assert.AreEqual(savedLine.ToString(), location.SurfaceLine2.ToString());
                // The river crest is at distance 20: 20 * 0.8 + 2000 = 2016.
                Assert.AreEqual(20 * 0.8 + 2000, location.SurfaceLine2.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver).Y, 1e-9);

                var probability = location.Segment.SoilProfileProbabilities.Single();
                Assert.AreSame(dike.SoilProfiles[0], probability.SoilProfile);
                // The probability is read back through stability inside, the mechanism it was
                // stored for.
                Assert.AreEqual(80, location.Segment.GetSoilProfileProbability(probability.SoilProfile, FailureMechanismSystemType.StabilityInside));
                Assert.AreEqual(new[] { "Clay", "Sand" }, probability.SoilProfile.Layers.Select(l => l.Soil.Name).ToArray());
                // The layer's soil is the dike's own sand object, not a copy.
                Assert.AreSame(dike.DamSoils[1], probability.SoilProfile.Layers[1].Soil);
                Assert.AreEqual(40, dike.DamSoils[0].TrafficLoadDegreeOfConsolidation);
                Assert.IsTrue(probability.SoilProfile.Layers[1].IsAquifer);

                var scenario = location.Scenarios.Single();
                Assert.AreSame(location, scenario.Location);
                Assert.AreEqual("1", scenario.LocationScenarioID);
                Assert.AreEqual(4, scenario.RiverLevel);
                Assert.AreEqual(0.7, scenario.PlLineOffsetBelowDikeTopAtRiver);
                Assert.AreEqual(1.1, scenario.RequiredSafetyFactorStabilityInnerSlope);

                // The location job points to the reopened location, and its Run flag was kept.
                Assert.AreSame(location, opened.LocationJobs.Single().Location);
                Assert.AreEqual(true, opened.LocationJobs[0].Run);
                Assert.AreEqual(FailureMechanismSystemType.StabilityInside, opened.DamProjectCalculationSpecification.FailureMechanismSystemType);
                Assert.AreEqual(MStabModelType.UpliftVan, opened.DamProjectCalculationSpecification.StabilityModelType);
                // The design result comes back with its scenario: 1.05 is below the required 1.1.
                var result = opened.DesignCalculations.Single();
                Assert.AreSame(scenario, result.Scenario);
                Assert.AreEqual(1.05, result.SafetyFactor);
                Assert.AreEqual("Profile 1", result.ProfileName);
                // Bad is derived from the reopened result: 1.05 is below the required 1.1.
                Assert.AreEqual(JobResult.Bad, opened.LocationJobs[0].Result);
                // The location takes the dike's soils for its material look-ups.
                Assert.AreEqual("Clay", location.GetDikeEmbankmentSoil().Name);
            }
        }

        /// <summary>
        /// A file of an older version has the PL-line offsets and heads on the location only; its
        /// scenarios take them when opened. Made here by removing them from the scenario of a
        /// saved file: the scenario gets the location's 0.5 (not its own 0.7) and head 1.25.
        /// </summary>
        [Test]
        public void OldProjectGivesScenariosTheOffsetsOfTheirLocation()
        {
            // The data is saved and disposed before the XML is edited.
            using (var saved = DamDataTestFactory.CreateProject())
            {
                DamProject.SaveData(fileName, saved);
            }
            var document = new XmlDocument();
            document.Load(fileName);
            // The first child of the first Scenarios element is the factory's only scenario.
            var scenarioElement = (XmlElement)document.GetElementsByTagName("Scenarios")[0].FirstChild;
            // Removing these attributes copies a file whose scenarios have no offsets, heads or
            // polder level of their own.
            foreach (var name in new[] { "PlLineOffsetBelowDikeTopAtRiver", "PlLineOffsetBelowDikeTopAtPolder", "PlLineOffsetBelowShoulderBaseInside",
                                         "PlLineOffsetBelowDikeToeAtPolder", "HeadPl3", "PolderLevel" })
            {
                scenarioElement.RemoveAttribute(name);
            }
            document.Save(fileName);

            using (var opened = DamProject.LoadData(fileName))
            {
                var scenario = opened.Locations[0].Scenarios[0];
                // The location's 0.5 is expected here; the scenario's own 0.7 was removed. The
                // polder level -1 also comes from the location, while RiverLevel 4 was not removed
                // and stays the scenario's own.
                Assert.AreEqual(0.5, scenario.PlLineOffsetBelowDikeTopAtRiver);
                Assert.AreEqual(1.25, scenario.HeadPl3);
                Assert.AreEqual(-1, scenario.PolderLevel);
                Assert.AreEqual(4, scenario.RiverLevel);
            }
        }

        /// <summary>
        /// File > Open reports "opened with warnings" when the log holds messages after opening:
        /// messages left from before (an import) are no part of the opening.
        /// </summary>
        [Test]
        public void OpeningAProjectLeavesOnlyItsOwnMessagesInTheLog()
        {
            using (var saved = DamDataTestFactory.CreateProject())
            using (var project = new DamProject())
            {
                project.SaveXMLProject(fileName, saved);
                // The warning is logged after saving and before opening, as a message from an
                // earlier action would be.
                LogManager.Add(new LogMessage(LogMessageType.Warning, saved, "left from an import"));

                project.OpenXMLProject(fileName);

                // A count of zero shows that opening cleared the earlier message and added none of
                // its own.
                Assert.AreEqual(0, LogManager.Messages.Count);
            }
        }

        [Test]
        public void OpeningAMissingFileThrows()
        {
            // This test never creates fileName, so opening it must throw.
            Assert.Throws<FileNotFoundException>(() => new DamProject().OpenXMLProject(fileName));
        }

        /// <summary>
        /// Deleting the results clears the design results and every scenario's results; the job
        /// is then not calculated again. A result with safety factor 1.0 below the required 1.1
        /// made the job bad before.
        /// </summary>
        [Test]
        public void DeleteResultsClearsDesignAndScenarioResults()
        {
            using (var project = new DamProject { DamProjectData = DamDataTestFactory.CreateProject() })
            {
                var data = project.DamProjectData;
                var scenario = data.Locations[0].Scenarios[0];
                // A safety factor of 1.0 is below the required 1.1, which makes the job Bad before
                // the delete.
                var result = new CsvExportData("", data.Dike, data.DamProjectCalculationSpecification.CurrentSpecification, scenario,
                                               data.Dike.SoilProfiles[0], null, AnalysisType.NoAdaption, 0, ProbabilisticType.Deterministic)
                {
                    StabilitySafetyFactor = 1.0,
                    CalculationResult = CalculationResult.Succeeded
                };
                scenario.CalculationResult = CalculationResult.Succeeded;
                scenario.CalculationResults.Add(result);
                // The same result object is put in both the scenario's results and the design
                // results, so the delete must clear both lists.
                data.DesignCalculations.Add(result);
                Assert.IsTrue(data.HasResults());
                Assert.AreEqual(JobResult.Bad, data.LocationJobs[0].Result);
                // The design result is found through the first job that has design results.
                Assert.AreSame(result, data.GetFirstLocationJobWithDesignResults().GetFirstDesignResult());

                // This is the single call under test; everything after it checks what it cleared.
                project.DeleteResults();

                Assert.IsFalse(data.HasResults());
                Assert.AreEqual(0, data.DesignCalculations.Count);
                Assert.AreEqual(0, scenario.CalculationResults.Count);
                // The scenario goes back to NoRun, and its job to NotCalculated.
                Assert.AreEqual(CalculationResult.NoRun, scenario.CalculationResult);
                Assert.AreEqual(JobResult.NotCalculated, data.LocationJobs[0].Result);
            }
        }
    }
}
