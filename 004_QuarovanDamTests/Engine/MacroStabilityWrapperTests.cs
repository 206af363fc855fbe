/*
 * Tests for the macro-stability calculation pieces. UpliftVanGridCreator is checked for where it
 * places the Uplift-Van grids and tangent lines. InputConversionHelper is checked for its
 * conversions between engine and kernel types. DamMacroStabilityInwardsKernelWrapper is checked
 * for running the external program. All tests use the same dike, built by CreateLocation, and the
 * same two-layer profile, built by CreateProfile. SetUp gives each test a fresh temporary folder
 * and TearDown deletes it. Inputs built by CreateDamKernelInput point both the project and
 * calculation folders there. Expected factors from the external run are compared with the
 * in-process kernel, reached through RunInProcess.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NUnit.Framework;
using Quarovan.DamEngine.Calculators.KernelWrappers.Common;
using Quarovan.DamEngine.Calculators.KernelWrappers.DamMacroStabilityCommon;
using Quarovan.DamEngine.Calculators.KernelWrappers.DamMacroStabilityInwards;
using Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon;
using Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon.MacroStabilityIo;
using Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityInwards;
using Quarovan.DamEngine.Calculators.PlLinesCreator;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.General.Results;
using Quarovan.DamEngine.Data.Geometry;
using Quarovan.DamEngine.Data.Geotechnics;
using Quarovan.DamEngine.Data.Standard.Calculation;
using Quarovan.DamEngine.Data.Standard.Logging;
using Quarovan.MacroStability.Io.XmlInput;
using CharacteristicPointType = Quarovan.DamEngine.Data.Geotechnics.CharacteristicPointType;
using Soil = Quarovan.DamEngine.Data.Geotechnics.Soil;
using SoilProfileType = Quarovan.DamEngine.Data.General.SoilProfileType;
using UpliftVanCalculationGrid = Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon.UpliftVanCalculationGrid;

namespace Quarovan.Dam.Tests.Engine
{
    [TestFixture]
    public class MacroStabilityWrapperTests
    {
        /// <summary>
        /// Static instances are shared by every helper and test in the fixture, so a test that
        /// changed one of their properties would change it for all the tests that follow.
        /// </summary>
        private static readonly Soil clay = new Soil { Name = "Clay", AbovePhreaticLevel = 17, BelowPhreaticLevel = 17, Cohesion = 5, FrictionAngle = 25 };
        private static readonly Soil sand = new Soil { Name = "Sand", AbovePhreaticLevel = 18, BelowPhreaticLevel = 20, FrictionAngle = 30 };

        /// <summary>
        /// The dike of the engine tests: outer toe X 10 (level 0), crest X 16 to 20 at level 4, inner
        /// toe X 26, polder at level 0 to X 60; PointA at X 13 on the outer slope (level 2), the river
        /// uplift point at X 30. Profile: clay from 5 to -3, sand (aquifer) to -13.
        /// </summary>
        private static Location CreateLocation()
        {
            var surfaceLine = new SurfaceLine2 { Name = "Line1" };
            // Local helper that appends to the captured surface line; the points below are added
            // in ascending X, so no sort is needed afterwards.
            void Add(double x, double z, CharacteristicPointType type) =>
                surfaceLine.CharacteristicPoints.Add(new CharacteristicPoint { Point = new Point2D(x, z), CharacteristicPointType = type });
            Add(0, 0, CharacteristicPointType.SurfaceLevelOutside);
            Add(10, 0, CharacteristicPointType.DikeToeAtRiver);
            // PointA lies on the outer slope, which rises 4 over 6 m from X 10: at X 13 that gives
            // 3 × 4 / 6 = 2.
            Add(13, 2, CharacteristicPointType.PointA);
            Add(16, 4, CharacteristicPointType.DikeTopAtRiver);
            Add(20, 4, CharacteristicPointType.DikeTopAtPolder);
            Add(26, 0, CharacteristicPointType.DikeToeAtPolder);
            // The river uplift point at X 30 is the leftmost start allowed for the right grid.
            Add(30, 0, CharacteristicPointType.RiverUpliftPoint);
            Add(60, 0, CharacteristicPointType.SurfaceLevelInside);
            // The embankment soil is the clay, so filled-up dike parts get the clay's properties.
            return new Location { Name = "Loc1", SurfaceLine = surfaceLine, PolderLevel = 0, DikeEmbankmentSoil = clay, DikeEmbankmentMaterial = "Clay" };
        }

        private static SoilProfile1D CreateProfile()
        {
            var profile = new SoilProfile1D { Name = "Profile1", BottomLevel = -13 };
            // The top at 5 lies above the crest at 4, so the surface line cuts the clay; layers
            // are listed from the top down.
            profile.Layers.Add(new SoilLayer1D { Name = "L1", Soil = clay, TopLevel = 5 });
            // The top of this lowest layer, at -3, is where the specified tangent lines are
            // measured from.
            profile.Layers.Add(new SoilLayer1D { Name = "L2", Soil = sand, TopLevel = -3, IsAquifer = true });
            return profile;
        }

        /// <summary>
        /// Builds settings where the grid size and tangent lines are both specified. Grid extents
        /// follow as (count − 1) × distance. Left grid: (5 − 1) × 1 = 4 m wide and (3 − 1) × 2 = 4
        /// m high. Right grid: (4 − 1) × 2 = 6 m wide and (3 − 1) × 1 = 2 m high. The lowest-uplift
        /// X sets where the right grid ends.
        /// </summary>
        private static SlipCircleDefinition CreateSlipCircleDefinition(double xLowestUplift)
        {
            return new SlipCircleDefinition
            {
                UpliftVanGridSizeDetermination = GridSizeDetermination.Specified,
                UpliftVanTangentLinesDefinition = TangentLinesDefinition.Specified,
                UpliftVanTangentLinesDistance = 2.5,
                UpliftVanLeftGridHorizontalPointCount = 5,
                UpliftVanLeftGridHorizontalPointDistance = 1,
                UpliftVanLeftGridVerticalPointCount = 3,
                UpliftVanLeftGridVerticalPointDistance = 2,
                UpliftVanRightGridHorizontalPointCount = 4,
                UpliftVanRightGridHorizontalPointDistance = 2,
                UpliftVanRightGridVerticalPointCount = 3,
                UpliftVanRightGridVerticalPointDistance = 1,
                XCoordinateLowestUpliftFactorPoint = xLowestUplift
            };
        }

        /// <summary>
        /// Case 40 starts the grid at 40 − 6 = 34. Case 33 would start at 27, which is left of 30,
        /// so the grid is shifted to 30 to 36. Case 62 starts at 56 and its end is clipped from 62
        /// to 60, so that grid is only 4 m wide but keeps its 4 points.
        /// </summary>
        [TestCase(40, 34, 40, TestName = "UpliftVanGrid: right grid ends at the lowest uplift point")]
        [TestCase(33, 30, 36, TestName = "UpliftVanGrid: right grid starts no further left than the river uplift point")]
        [TestCase(62, 56, 60, TestName = "UpliftVanGrid: right grid clipped at the end of the surface line")]
        public void UpliftVanGridCreatorPlacesGridsAndTangentLines(double xLowestUplift, double rightXLeft, double rightXRight)
        {
            var definition = CreateSlipCircleDefinition(xLowestUplift);
            // The surface line is needed here for PointA, the outer toe, the river uplift point
            // and the line's end.
            var grid = UpliftVanGridCreator.DetermineGridsFromSettings(definition, CreateLocation().SurfaceLine);
            // Fills in the grid made above from the settings and the profile, so it must follow
            // DetermineGridsFromSettings.
            UpliftVanGridCreator.DetermineTangentLines(grid, definition, CreateProfile());

            // Left grid: midway between PointA (13) and the outer toe (10), X 11.5, on the surface
            // there (outer slope 4/6: Z 1.5·4/6 = 1); 5 points 1 m apart → X 11.5 to 15.5, 3 points
            // 2 m apart → Z 1 to 5.
            Assert.That(new[] { grid.LeftGridXLeft, grid.LeftGridXRight, grid.LeftGridZBottom, grid.LeftGridZTop }, Is.EqualTo(new[] { 11.5, 15.5, 1, 5 }).Within(1e-9));
            // Point counts are taken from the settings as they are; only the boundaries are
            // derived.
            Assert.That(new[] { grid.LeftGridXCount, grid.LeftGridZCount }, Is.EqualTo(new[] { 5, 3 }));
            // Right grid: 4 points 2 m apart = 6 m wide, ending at the lowest uplift point, but not
            // starting left of the river uplift point (30) nor ending beyond X 60; from 0.2 m above
            // the river uplift point (0.2) up 2 x 1 m (2.2).
            Assert.That(new[] { grid.RightGridXLeft, grid.RightGridXRight, grid.RightGridZBottom, grid.RightGridZTop }, Is.EqualTo(new[] { rightXLeft, rightXRight, 0.2, 2.2 }).Within(1e-9));
            Assert.That(new[] { grid.RightGridXCount, grid.RightGridZCount }, Is.EqualTo(new[] { 4, 3 }));
            // Tangent lines every 2.5 m from 2.5 below the top of the lowest layer (-3 - 2.5 = -5.5)
            // up to the first level at or above the top of the profile (5): -5.5, -3, -0.5, 2, 4.5, 7,
            // listed from the top down.
            Assert.That(grid.TangentLineLevels, Is.EqualTo(new[] { 7, 4.5, 2, -0.5, -3, -5.5 }).Within(1e-9));
            // The count equals the number of levels; the top and bottom are the first and last
            // entries of the top-down list.
            Assert.That(new[] { grid.TangentLineZTop, grid.TangentLineZBottom, grid.TangentLineCount }, Is.EqualTo(new[] { 7, -5.5, 6 }).Within(1e-9));

            // Automatic: only the flag, all boundaries 0 (the kernel places the grids).
            definition.UpliftVanGridSizeDetermination = GridSizeDetermination.Automatic;
            // In automatic mode the surface line is passed as null and the call still returns a
            // grid.
            grid = UpliftVanGridCreator.DetermineGridsFromSettings(definition, null);
            Assert.IsTrue(grid.IsGridsAutomatic);
            // A sum of 0 over the four upper boundaries stands as one check that none of them was
            // set.
            Assert.AreEqual(0, grid.LeftGridXRight + grid.RightGridXRight + grid.LeftGridZTop + grid.RightGridZTop);
        }

        [Test]
        public void InputConversionHelperConvertsSoilTablesAndModels()
        {
            // RatioCuPc is set alongside the Su table; the assertions below only check the table,
            // the model and the exponent.
            var soil = new Soil { Name = "Su", ShearStrengthModel = ShearStrengthModel.SuTable, RatioCuPc = 0.25 };
            // A SigmaSuPoint takes sigma first and Su second: (10, 3) and (50, 12).
            soil.SuTableCurve.Points.Add(new SigmaSuPoint(10, 3));
            soil.SuTableCurve.Points.Add(new SigmaSuPoint(50, 12));

            var kernelSoil = InputConversionHelper.ConvertToMacroStabilitySoil(soil);

            // An Su table with no exponent set gets exponent 1; sigma goes to EffectiveStress.
            Assert.AreEqual(1.0, kernelSoil.StrengthIncreaseExponent);
            Assert.AreEqual(ShearStrengthModelType.Sutable, kernelSoil.ShearStrengthAbovePhreaticLevelModel);
            Assert.That(kernelSoil.SuTable.Select(p => p.EffectiveStress), Is.EqualTo(new[] { 10.0, 50 }));
            Assert.That(kernelSoil.SuTable.Select(p => p.Su), Is.EqualTo(new[] { 3.0, 12 }));
            // A soil with an Su table gets an empty sigma-tau array, not a filled one.
            Assert.AreEqual(0, kernelSoil.SigmaTauTable.Length);
            // Converting back to the engine soil must give the Su table model and the same sigma
            // values again.
            var back = InputConversionHelper.ConvertToDamSoil(kernelSoil);
            Assert.AreEqual(ShearStrengthModel.SuTable, back.ShearStrengthModel);
            Assert.That(back.SuTableCurve.Points.Select(p => p.Sigma), Is.EqualTo(new[] { 10.0, 50 }));

            // Bishop is the kernel's modified Uplift-Van option, both ways; HRDStress comes back as HRD.
            Assert.AreEqual(StabilityModelType.Bishop, InputConversionHelper.ConvertToDamStabilityModelType(
                InputConversionHelper.ConvertToMacroStabilityModelOption(StabilityModelType.Bishop)));
            Assert.AreEqual(CharacteristicPointType.HRD, InputConversionHelper.ConvertToDamCharacteristicPointType(
                InputConversionHelper.ConvertToMacroStabilityCharacteristicPointType(CharacteristicPointType.HRDStress)));
            // UpliftVan has no kernel model option, so the conversion is expected to throw rather
            // than map it.
            Assert.Throws<ArgumentException>(() => InputConversionHelper.ConvertToMacroStabilityModelOption(StabilityModelType.UpliftVan));
        }

        /// <summary>
        /// Static so the static input builders can use it; SetUp sets it anew before each test.
        /// </summary>
        private static string workDir;

        [SetUp]
        public void SetUp()
        {
            // A GUID folder name keeps runs and tests from sharing files.
            workDir = Path.Combine(Path.GetTempPath(), "DamMacroStabilityTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(workDir);
        }

        [TearDown]
        public void TearDown()
        {
            // A recursive delete is needed because the external program and the wrapper leave
            // files and subfolders in the folder.
            Directory.Delete(workDir, true);
        }

        /// <summary>
        /// The MStab model type chooses which programs and combinations the external wrapper runs.
        /// The PL lines are created from the location for river level 3, the same value as
        /// RiverLevelHigh. The program's path is resolved in the test directory.
        /// </summary>
        private static DamKernelInput CreateDamKernelInput(MStabModelType model)
        {
            var location = CreateLocation();
            return new DamKernelInput
            {
                Location = location,
                SubSoilScenario = new SoilGeometryProbability { SoilProfile1D = CreateProfile(), SegmentFailureMechanismType = SegmentFailureMechanismType.StabilityInner },
                RiverLevelHigh = 3,
                PlLines = PlLinesCreator.CreatePlLines(location, 3),
                ProjectDir = workDir,
                CalculationDir = workDir,
                FilenamePrefix = "Loc1",
                DamFailureMechanismeCalculationSpecification = new DamFailureMechanismeCalculationSpecification
                {
                    FailureMechanismParametersMStab = new FailureMechanismParametersMStab
                    {
                        DGeoStabilityExePath = Path.Combine(TestContext.CurrentContext.TestDirectory, "DGeoStability.exe"),
                        MStabParameters = new MStabParameters { Model = model }
                    }
                }
            };
        }

        /// <summary>
        /// Drives the external wrapper in its required order: Prepare, Validate, Execute,
        /// PostProcess. Prepare must succeed and Validate must report zero errors. The messages
        /// returned are those of Execute, which replace Validate's.
        /// </summary>
        private static List<DesignResult> RunExternal(DamKernelInput damKernelInput, out DamMacroStabilityOutput output, out List<LogMessage> messages)
        {
            // The wrapper takes the MStab parameters directly, so they are copied from the
            // calculation specification rather than read from the input.
            var wrapper = new DamMacroStabilityInwardsKernelWrapper { FailureMechanismParametersMStab = damKernelInput.DamFailureMechanismeCalculationSpecification.FailureMechanismParametersMStab };
            Assert.AreEqual(PrepareResult.Successful, wrapper.Prepare(damKernelInput, 0, out var input, out var kernelOutput));
            Assert.AreEqual(0, wrapper.Validate(input, kernelOutput, out messages));
            wrapper.Execute(input, kernelOutput, out messages);
            wrapper.PostProcess(damKernelInput, kernelOutput, new DesignScenario { LocationScenarioID = "1" }, "", out var results);
            output = (DamMacroStabilityOutput) kernelOutput;
            return results;
        }

        private static double RunInProcess(StabilityModelType model)
        {
            // The in-process kernel uses the StabilityModelType set on the next line, so the MStab
            // model type passed here only serves to build the input.
            var damKernelInput = CreateDamKernelInput(MStabModelType.StabilityInwardsWaternetFixedAndStabilityInwardsDefault);
            damKernelInput.DamFailureMechanismeCalculationSpecification.StabilityModelType = model;
            var wrapper = new MacroStabilityInwardsKernelWrapper();
            wrapper.Prepare(damKernelInput, 0, out var input, out var output);
            wrapper.Execute(input, output, out _);
            // The governing item's factor is the reference the external results are compared with.
            return ((MacroStabilityOutput) output).GoverningItem.SafetyFactor;
        }

        [Test]
        public void ExternalWrapperRunsBothModelsThroughTheProgramAndTakesTheLowestFactor()
        {
            // The Fixed and Fixed mode combines two runs and adds a third result holding the lower
            // factor.
            var results = RunExternal(CreateDamKernelInput(MStabModelType.StabilityInwardsWaternetFixedAndStabilityInwardsFixed), out var output, out var messages);

            // Uplift below the polder (factor 0.8665 < 1, see the engine tests), so the combined mode
            // runs the default model (Bishop in the stand-in) and the one without interpretation
            // (Uplift-Van); the program's results file gives their factors (to 3 decimals) and the
            // slip plane's entry and exit.
            Assert.IsTrue(output.UpliftSituation.IsUplift);
            Assert.That(messages, Is.Empty);
            // Input files go under Stability\<model type name> as prefix_Pro(profile).sti. The
            // .xml and .std files are written next to it.
            var inputFile = Path.Combine(workDir, "Stability", "StabilityInwardsWaternetFixedAndStabilityInwardsDefault", "Loc1_Pro(Profile1).sti");
            Assert.IsTrue(File.Exists(inputFile + ".xml") && File.Exists(inputFile) && File.Exists(Path.ChangeExtension(inputFile, ".std")));
            // Results come in a fixed order: index 0 for Bishop, 1 for Uplift-Van, 2 for the
            // combination.
            Assert.AreEqual(3, results.Count);
            Assert.That(results.Select(r => r.CalculationResult), Is.All.EqualTo(CalculationResult.Converged));
            var bishop = results[0].StabilityDesignResults;
            var upliftVan = results[1].StabilityDesignResults;
            // A tolerance of 0.0005 is half a unit in the third decimal, so a correctly rounded
            // factor still passes.
            Assert.AreEqual(RunInProcess(StabilityModelType.Bishop), bishop.SafetyFactor.Value, 0.0005);
            Assert.AreEqual(RunInProcess(StabilityModelType.UpliftVan), upliftVan.SafetyFactor.Value, 0.0005);
            Assert.AreEqual(MStabModelType.StabilityInwardsWaternetFixedAndStabilityInwardsNoInterpretation, upliftVan.MStabModelType);
            Assert.That(bishop.LocalZone1EntryPointX, Is.LessThan(bishop.LocalZone1ExitPointX));
            // The combined result must carry exactly the lower of the two factors.
            Assert.AreEqual(Math.Min(bishop.SafetyFactor.Value, upliftVan.SafetyFactor.Value), results[2].StabilityDesignResults.SafetyFactor.Value, 1e-9);
            Assert.AreEqual(MStabModelType.StabilityInwardsWaternetFixedAndStabilityInwardsFixed, results[2].StabilityDesignResults.MStabModelType);
        }

        [Test]
        public void ExternalWrapperReportsTheFailedRunsOfThePrograms()
        {
            // A 2D geometry: the converter passes it on, the stand-in program cannot calculate it and
            // reports so in its error file; the item has no results and the message is passed on.
            var damKernelInput = CreateDamKernelInput(MStabModelType.StabilityInwardsWaternetFixedAndStabilityInwardsDefault);
            // Switching the scenario to 2D makes the wrapper look for the .sti file under the
            // project folder plus the location's 2D geometries path.
            damKernelInput.SubSoilScenario.SoilProfileType = SoilProfileType.SoilProfile2D;
            damKernelInput.SubSoilScenario.StiFileName = "dike.sti";
            damKernelInput.Location.StabilityOptions.SoilGeometries2DPath = "Geometries";
            var geometryFile = Path.Combine(workDir, "Geometries", "dike.sti");
            Directory.CreateDirectory(Path.GetDirectoryName(geometryFile));
            // The file only has to exist; its content is plain text.
            File.WriteAllText(geometryFile, "geometry");

            var results = RunExternal(damKernelInput, out var output, out var messages);

            Assert.AreEqual(CalculationResult.NoResultsAvailable, output.StabilityOutputItems.Single().CalculationResult);
            Assert.AreEqual(LogMessageType.ErrorMessage, messages.Single().MessageType);
            StringAssert.Contains("1D soil profiles only", messages.Single().Message);
            Assert.AreEqual(CalculationResult.NoResultsAvailable, results.Single().CalculationResult);
            // Without results the design result keeps a null factor rather than 0.
            Assert.IsNull(results.Single().StabilityDesignResults.SafetyFactor);

            // Without the geometry file the converter fails: no input file (under a new name, the
            // converter leaves an earlier one as it is), so Prepare throws.
            File.Delete(geometryFile);
            // A new prefix means a new input file name, so a file left by the run above cannot be
            // picked up.
            damKernelInput.FilenamePrefix = "Loc2";
            var wrapper = new DamMacroStabilityInwardsKernelWrapper { FailureMechanismParametersMStab = damKernelInput.DamFailureMechanismeCalculationSpecification.FailureMechanismParametersMStab };
            // A missing geometry file makes Prepare throw a MacroStabilityException rather than
            // return a failed PrepareResult.
            var exception = Assert.Throws<MacroStabilityException>(() => wrapper.Prepare(damKernelInput, 0, out _, out _));
            StringAssert.Contains("2D geometry file is not found", exception.Message);
        }
    }
}
