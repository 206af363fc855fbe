using System.Collections.Generic;
using System.IO;
using System.Linq;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Dam.TestHelper;
using Quarovan.Geotechnics.TestUtils;
using Quarovan.Standard;

namespace Quarovan.Dam.Tests.DamData
{
    [TestFixture]
    public class DamProjectCalculatorTests
    {
        /// <summary>
        /// The project's one location on the tutorial dike (no traffic load), clay weighing 1 from 5
        /// on fine sand from -5 (D70 0.00015) for piping, polder level 0, river at 3, no damping, uplift
        /// criterion 1: as
        /// in PipingCalculatorBlighTests, at the dike toe (50.5) 5 m of clay against 9.81 * 8 gives
        /// uplift factor 0.063710; seepage length 50.5 - 10 = 40.5 with creep factor 18 gives the
        /// critical head 2.25, the head 3 - 0 - 0.3 * 5 = 1.5: Bligh factor 1.5 in the project's row.
        /// </summary>
        [Test]
        public void ProjectCalculationGivesTheBlighPipingFactorOfTheLocationsProfile()
        {
            using (var data = CreateProjectForPiping(PipingModelType.Bligh))
            {
                var scenario = data.WaterBoard.Dikes[0].Locations[0].Scenarios[0];

                var rows = CreateCalculator(data).Calculate(data, new List<Scenario> { scenario });

                Assert.AreEqual(1, rows.Count);
                var row = rows[0].Single();
                Assert.AreEqual(1.5, row.BlighPipingFactor.Value, 1e-9);
                Assert.AreEqual(2.25, row.BlighHCritical.Value, 1e-9);
                Assert.AreEqual(0.063710, row.UpliftFactor.Value, 1e-6);
                Assert.AreEqual(CalculationResult.Succeeded, row.CalculationResult);
                Assert.AreSame(row, data.DesignCalculations.Single());
            }
        }

        /// <summary>
        /// The Sellmeijer (VNK) model is not in the build: the profile's row carries the message and
        /// a failed result, and the scenario the error.
        /// </summary>
        [Test]
        public void ProjectCalculationWithAPipingModelNotAvailableGivesAFailedRow()
        {
            using (var data = CreateProjectForPiping(PipingModelType.SellmeijerVnk))
            {
                var scenario = data.WaterBoard.Dikes[0].Locations[0].Scenarios[0];

                var row = CreateCalculator(data).Calculate(data, new List<Scenario> { scenario })[0].Single();

                Assert.AreEqual("\"1 - Piping model SellmeijerVnk is not available\"", row.ResultMessage);
                Assert.AreEqual(CalculationResult.RunFailed, row.CalculationResult);
                Assert.IsNull(row.BlighPipingFactor);
                StringAssert.StartsWith("Piping model SellmeijerVnk is not available in location 'Location1'", scenario.Errors[0]);
            }
        }

        /// <summary>Profiles of the mechanism and those without one apply; others do not.</summary>
        [Test]
        public void ProfilesOfTheMechanismAndWithoutOneAreSelected()
        {
            var none = new SoilGeometryProbability { SoilGeometry2DName = "none" };
            var piping = new SoilGeometryProbability { SoilGeometry2DName = "piping", SegmentFailureMechanismType = FailureMechanismSystemType.Piping };
            var inside = new SoilGeometryProbability { SoilGeometry2DName = "inside", SegmentFailureMechanismType = FailureMechanismSystemType.StabilityInside };

            var selected = DamFailureMechanismeCalculator.SelectProbabilitiesForFailureMechanism(
                FailureMechanismSystemType.Piping, new[] { none, piping, inside });

            CollectionAssert.AreEqual(new[] { none, piping }, selected.ToList());
        }

        /// <summary>
        /// The tutorial crest lies at 5: no dike table height or one of at most 5 keeps the line; a
        /// higher one would need the dike raised, which the calculation does not do.
        /// </summary>
        [Test]
        public void SurfaceLineIsKeptUpToTheCrestAndNotRaised()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                var scenario = new Scenario();
                Assert.AreSame(surfaceLine, DamFailureMechanismeCalculator.RedesignSurfaceLineHeight(FailureMechanismSystemType.StabilityInside, scenario, surfaceLine));
                scenario.DikeTableHeight = 5.0;
                Assert.AreSame(surfaceLine, DamFailureMechanismeCalculator.RedesignSurfaceLineHeight(FailureMechanismSystemType.StabilityInside, scenario, surfaceLine));
                scenario.DikeTableHeight = 5.5;
                Assert.Throws<DamFailureMechanismeCalculatorException>(() =>
                    DamFailureMechanismeCalculator.RedesignSurfaceLineHeight(FailureMechanismSystemType.StabilityInside, scenario, surfaceLine));
            }
        }

        /// <summary>
        /// A BishopUpliftVan specification is run as a Bishop and an Uplift-Van copy: each copy has
        /// its own MStab parameters with its model, the original keeps its own.
        /// </summary>
        [Test]
        public void CopiesOfASpecificationHaveTheirOwnStabilityModel()
        {
            var original = new DamFailureMechanismeCalculationSpecification { CalculationModel = MStabModelType.BishopUpliftVan };
            var bishop = new DamFailureMechanismeCalculationSpecification();
            bishop.Assign(original);
            bishop.CalculationModel = MStabModelType.Bishop;
            var upliftVan = new DamFailureMechanismeCalculationSpecification();
            upliftVan.Assign(original);
            upliftVan.CalculationModel = MStabModelType.UpliftVan;

            Assert.AreEqual(MStabModelType.BishopUpliftVan, original.FailureMechanismeParamatersMStab.MStabParameters.Model);
            Assert.AreEqual(MStabModelType.Bishop, bishop.FailureMechanismeParamatersMStab.MStabParameters.Model);
            Assert.AreEqual(MStabModelType.UpliftVan, upliftVan.FailureMechanismeParamatersMStab.MStabParameters.Model);
            Assert.AreEqual(MStabModelType.UpliftVan, upliftVan.StabilityModelType);
        }

        /// <summary>
        /// The Dupuit PL-lines: the input files are written (the polder level constant at each of
        /// the 4 daily water levels, days 0 to 3) before the program is run; a missing program is
        /// refused.
        /// </summary>
        [Test]
        public void DupuitCreatorWritesThePolderLevelAtTheWaterLevelTimesAndNeedsTheProgram()
        {
            var folder = Path.Combine(Path.GetTempPath(), "PLLinesCreatorDupuitTest");
            var creator = new PLLinesCreatorDupuit
            {
                Geometry2DData = FactoryForDupuitCalculatorTest.CreateExampleGeometry2D(),
                SurfaceLine = FactoryForDupuitCalculatorTest.CreateExampleSurfaceLine(),
                SoilList = FactoryForDupuitCalculatorTest.CreateSoilList(),
                WaterLevelTimeserie = FactoryForDupuitCalculatorTest.CreateWaterLevelTimeSerie(),
                PolderLevel = -0.7,
                DupuitProgramPath = Path.Combine(folder, "NoDikeFlow.exe"),
                ProjectFileNameBase = Path.Combine(folder, "Dupuit")
            };

            Assert.Throws<DupuitCalculatorException>(creator.CreateAllPlLines);

            var polderLevels = File.ReadAllLines(Path.Combine(folder, "Dupuit" + DupuitCalculatorFileIO.polderLevelFilenameExt));
            CollectionAssert.AreEqual(new[]
            {
                "polderwaterlevel", "4  2  1", "0.000000e+000  -7.000000e-001", "1.000000e+000  -7.000000e-001",
                "2.000000e+000  -7.000000e-001", "3.000000e+000  -7.000000e-001"
            }, polderLevels);
            Assert.IsNull(creator.DupuitPlLinesTimeSerie);
        }

        /// <summary>The calculator with the stability program (checked for every mechanism) beside the tests.</summary>
        private static DamProjectCalculator CreateCalculator(DamProjectData data)
        {
            return new DamProjectCalculator(data)
            {
                MStabProgramPath = Path.Combine(TestContext.CurrentContext.TestDirectory, "DGeoStability.exe")
            };
        }

        private static DamProjectData CreateProjectForPiping(PipingModelType pipingModel)
        {
            var profile = FactoryForSoilProfileTests.CreateClaySandProfileForPipingBligh();
            var segment = new Segment { Name = "Segment1" };
            segment.AddSoilProfileProbability(profile, 100, FailureMechanismSystemType.Piping);
            var location = new Location("Location1")
            {
                Segment = segment,
                SegmentId = segment.Name,
                SurfaceLine2 = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false),
                PolderLevel = 0,
                ModelFactors = { UpliftCriterionPiping = 1.0, RequiredSafetyFactorPiping = 1.0 }
            };
            location.Scenarios.Add(new Scenario { LocationScenarioID = "1", Location = location, RiverLevel = 3, PolderLevel = 0 });
            var dike = new Dike { Name = "Dike" };
            dike.Locations.Add(location);

            var data = new DamProjectData();
            data.WaterBoard.Dikes.Add(dike);
            data.DamProjectCalculationSpecification.DamCalculationSpecifications.Add(new DamFailureMechanismeCalculationSpecification
            {
                FailureMechanismSystemType = FailureMechanismSystemType.Piping,
                PipingModelType = pipingModel
            });
            DamProjectCalculationSpecification.SelectedAnalysisType = AnalysisType.NoAdaption;
            return data;
        }
    }
}
