using System;
using System.IO;
using System.Linq;
using NUnit.Framework;
using Quarovan.DamEngine.Calculators.KernelWrappers.Common;
using Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon;
using Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityInwards;
using Quarovan.DamEngine.Calculators.PlLinesCreator;
using Quarovan.DamEngine.Calculators.Uplift;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.General.PlLines;
using Quarovan.DamEngine.Data.Geometry;
using Quarovan.DamEngine.Data.Geotechnics;
using Quarovan.DamEngine.Data.Standard.Calculation;

namespace Quarovan.Dam.Tests.Engine
{
    [TestFixture]
    public class MacroStabilityCommonHelperTests
    {
        private static readonly Soil dike = new Soil { Name = "Dike", AbovePhreaticLevel = 18, BelowPhreaticLevel = 19, Cohesion = 3, FrictionAngle = 30 };
        private static readonly Soil clay = new Soil { Name = "Clay", AbovePhreaticLevel = 17, BelowPhreaticLevel = 17, Cohesion = 5, FrictionAngle = 25 };
        private static readonly Soil sand = new Soil { Name = "Sand", AbovePhreaticLevel = 18, BelowPhreaticLevel = 20, FrictionAngle = 30 };

        /// <summary>
        /// Outer toe X 10, crest X 16 to 20 at level 4, inner toe X 26, polder at level 0 to X 60.
        /// </summary>
        private static SurfaceLine2 CreateSurfaceLine(params double[] extraPoints)
        {
            var surfaceLine = new SurfaceLine2 { Name = "Line1" };
            var points = new[] { 0, 0, 10, 0, 16, 4, 20, 4, 26, 0, 60, 0 }.Select(v => (double) v).Concat(extraPoints).ToArray();
            var types = new[] { CharacteristicPointType.SurfaceLevelOutside, CharacteristicPointType.DikeToeAtRiver, CharacteristicPointType.DikeTopAtRiver,
                                CharacteristicPointType.DikeTopAtPolder, CharacteristicPointType.DikeToeAtPolder, CharacteristicPointType.SurfaceLevelInside };
            for (var i = 0; i < points.Length / 2; i++)
            {
                surfaceLine.CharacteristicPoints.Add(new CharacteristicPoint
                {
                    Point = new Point2D(points[2 * i], points[2 * i + 1]), CharacteristicPointType = i < types.Length ? types[i] : CharacteristicPointType.None
                });
            }
            surfaceLine.CharacteristicPoints.Sort((p1, p2) => p1.Point.X.CompareTo(p2.Point.X));
            return surfaceLine;
        }

        /// <summary>
        /// Clay from topLevel to -3, sand (aquifer, unless no aquifer is asked) to -13.
        /// </summary>
        private static DamKernelInput CreateInput(double topLevel, bool withAquifer = true)
        {
            var profile = new SoilProfile1D { Name = "P.1", BottomLevel = -13 };
            profile.Layers.Add(new SoilLayer1D { Name = "L1", Soil = clay, TopLevel = topLevel });
            profile.Layers.Add(new SoilLayer1D { Name = "L2", Soil = sand, TopLevel = -3, IsAquifer = withAquifer });
            return new DamKernelInput
            {
                Location = new Location { Name = "Loc1", SurfaceLine = CreateSurfaceLine(), DikeEmbankmentSoil = dike },
                SubSoilScenario = new SoilGeometryProbability { SoilProfile1D = profile, SoilProfileType = SoilProfileType.SoilProfile1D },
                DamFailureMechanismeCalculationSpecification = new DamFailureMechanismeCalculationSpecification(),
                FilenamePrefix = "Loc1"
            };
        }

        private static object[] Column(SoilProfile2D profile, double x)
        {
            var column = profile.GetSoilProfile1D(x);
            return column.Layers.SelectMany(l => new object[] { l.Soil.Name, Math.Round(l.TopLevel, 6) }).Concat(new object[] { column.BottomLevel }).ToArray();
        }

        [Test]
        public void CombineSoilProfileWithSurfaceLineFillsTheDikeAndCutsTheProfile()
        {
            // The profile starts at the polder level 0; the dike body above it is of the embankment
            // material: one area from X 10 to 26 (bottom at 0 through X 10, 16, 20, 26, top along
            // the surface line), clay and sand one area each over X 0 to 60.
            var input = CreateInput(0);
            var scenario = input.SubSoilScenario;
            var profile = MacroStabilityCommonHelper.CombineSoilProfileWithSurfaceLine(scenario, input.Location.SurfaceLine, dike);

            Assert.AreEqual(SoilProfileType.SoilProfile2D, scenario.SoilProfileType);
            Assert.AreEqual("P.1", scenario.SoilProfile2DName);
            Assert.AreEqual(3, profile.Surfaces.Count);
            Assert.AreEqual(6, profile.Surfaces.Single(s => s.Soil == dike).OuterLoop.Count);
            Assert.That(Column(profile, 18), Is.EqualTo(new object[] { "Dike", 4.0, "Clay", 0.0, "Sand", -3.0, -13.0 }));
            // On the outer slope at X 13 the surface lies at 3 / 6 * 4 = 2.
            Assert.That(Column(profile, 13), Is.EqualTo(new object[] { "Dike", 2.0, "Clay", 0.0, "Sand", -3.0, -13.0 }));
            Assert.That(Column(profile, 40), Is.EqualTo(new object[] { "Clay", 0.0, "Sand", -3.0, -13.0 }));

            // Again with a new surface line (now of the 2D profile): an inner berm at level 2 from
            // X 23 to 30 (down to 0 at X 32) and a ditch from X 40 to 44 (bottom -1.5 from X 41 to
            // 43). At X 24 the old dike ended at 4 - 4 * 4 / 6 = 1.333; the embankment fills up to 2.
            // In the ditch the clay ends at -1.5.
            var newSurfaceLine = CreateSurfaceLine(23, 2, 30, 2, 32, 0, 40, 0, 41, -1.5, 43, -1.5, 44, 0);
            newSurfaceLine.CharacteristicPoints.RemoveAll(p => p.CharacteristicPointType == CharacteristicPointType.DikeToeAtPolder);
            profile = MacroStabilityCommonHelper.CombineSoilProfileWithSurfaceLine(scenario, newSurfaceLine, dike);

            Assert.That(Column(profile, 24), Is.EqualTo(new object[] { "Dike", 2.0, "Dike", 1.333333, "Clay", 0.0, "Sand", -3.0, -13.0 }));
            Assert.That(Column(profile, 28), Is.EqualTo(new object[] { "Dike", 2.0, "Clay", 0.0, "Sand", -3.0, -13.0 }));
            Assert.That(Column(profile, 42), Is.EqualTo(new object[] { "Clay", -1.5, "Sand", -3.0, -13.0 }));
            Assert.That(Column(profile, 50), Is.EqualTo(new object[] { "Clay", 0.0, "Sand", -3.0, -13.0 }));
        }

        [TestCase(true, new[] { -0.5, -1.125, -1.75, -2.375, -3 }, TestName = "BishopGrid: tangent lines down to the top of the aquifer")]
        [TestCase(false, new[] { -0.5, -3.375, -6.25, -9.125, -12 }, TestName = "BishopGrid: without aquifer down to 1 m above the bottom")]
        public void DetermineBishopCalculationGridLiesOverTheInnerSlope(bool withAquifer, double[] tangentLines)
        {
            // Clay from 5 (cut to the surface line) to -3, sand to -13. Centres from the inner crest
            // point (20, 4) to the inner toe (26, 0), from 4 + 1 = 5 up by the slope height 4 to 9;
            // tangent lines from the toe level 0 - 0.5 down to the aquifer top -3 in the column
            // under the middle of the grid (X 23), else to -13 + 1 = -12, in 4 equal steps.
            var input = CreateInput(5, withAquifer);
            MacroStabilityCommonHelper.CombineSoilProfileWithSurfaceLine(input.SubSoilScenario, input.Location.SurfaceLine, dike);

            var grid = MacroStabilityCommonHelper.DetermineBishopCalculationGrid(input);

            Assert.That(new[] { grid.GridXLeft, grid.GridXRight, grid.GridZBottom, grid.GridZTop }, Is.EqualTo(new[] { 20, 26, 5, 9 }).Within(1e-9));
            Assert.That(new[] { grid.GridXCount, grid.GridZCount, grid.TangentLineCount }, Is.EqualTo(new[] { 5, 5, 5 }));
            Assert.That(grid.TangentLineLevels, Is.EqualTo(tangentLines).Within(1e-9));
        }

        [Test]
        public void CreateWaternetFromPlLines()
        {
            // PL1 is the phreatic line; PL3 the head under a reference line at the top of the aquifer
            // (-3) raised by the penetration length 0.5: -2.5, over the surface line (X 0 to 60).
            var input = CreateInput(0);
            input.Location.ModelParametersForPlLines.PenetrationLength = 0.5;
            var plLines = new PlLines();
            plLines.Lines[PlLineType.Pl1] = new PlLine();
            plLines.Lines[PlLineType.Pl1].Points.AddRange(new[] { new Point2D(0, 3), new Point2D(16, 3), new Point2D(26, 0), new Point2D(60, 0) });
            plLines.Lines[PlLineType.Pl3] = new PlLine();
            plLines.Lines[PlLineType.Pl3].Points.AddRange(new[] { new Point2D(0, 3), new Point2D(10, 3), new Point2D(26, 1), new Point2D(60, 1) });

            Assert.Throws<ArgumentNullException>(() => MacroStabilityCommonHelper.CreateWaternet(input, plLines));
            MacroStabilityCommonHelper.CombineSoilProfileWithSurfaceLine(input.SubSoilScenario, input.Location.SurfaceLine, dike);
            var waternet = MacroStabilityCommonHelper.CreateWaternet(input, plLines);

            Assert.That(waternet.PhreaticLine.Points.Select(p => p.Z), Is.EqualTo(new[] { 3, 3, 0, 0 }));
            var line = waternet.WaternetLineList.Single();
            Assert.AreSame(waternet.HeadLineList.Single(), line.HeadLine);
            Assert.That(line.HeadLine.Points.Select(p => p.Z), Is.EqualTo(new[] { 3, 3, 1, 1 }));
            Assert.That(line.Points.Select(p => new[] { p.X, p.Z }), Is.EqualTo(new[] { new[] { 0, -2.5 }, new[] { 60, -2.5 } }));

            // From the 2D profile alone: the aquifer top at each surface line point.
            input.SubSoilScenario.SoilProfile1D = null;
            line = MacroStabilityCommonHelper.CreateWaternet(input, plLines).WaternetLineList.Single();
            Assert.That(line.Points.Select(p => p.X), Is.EqualTo(new[] { 0, 10, 16, 20, 26, 60 }));
            Assert.That(line.Points.Select(p => p.Z), Is.All.EqualTo(-2.5).Within(1e-9));
        }

        [Test]
        public void StabilityInputFileNameHasProfileAndIteration()
        {
            // Prefix "Loc1", profile "P.1" (the dot becomes "_"), iteration 2; iteration 0 has no
            // suffix. The folder Stability\Bishop under the calculation folder is made.
            var input = CreateInput(0);
            input.CalculationDir = Path.Combine(Path.GetTempPath(), "StabilityFileNames", Guid.NewGuid().ToString("N"));
            MacroStabilityCommonHelper.CombineSoilProfileWithSurfaceLine(input.SubSoilScenario, input.Location.SurfaceLine, dike);
            try
            {
                var fileName = MacroStabilityCommonHelper.GetStabilityInputFileName(input, 2, StabilityModelType.Bishop);
                Assert.AreEqual("Loc1_Pro(P_1)_Ite(2).skx", Path.GetFileName(fileName));
                Assert.IsTrue(Directory.Exists(Path.GetDirectoryName(fileName)));
                StringAssert.StartsWith(input.CalculationDir, fileName);
                Assert.AreEqual("Loc1_Pro(P_1).skx", Path.GetFileName(MacroStabilityCommonHelper.GetStabilityInputFileName(input, 0, StabilityModelType.Bishop)));
            }
            finally
            {
                Directory.Delete(input.CalculationDir, true);
            }
        }

        [Test]
        public void UpliftVanWithSpecifiedGridRunsThroughTheHelperGrids()
        {
            // Clay from 5 to -3 (cut to the surface line), sand (aquifer) to -13; PointA at X 13 on
            // the outer slope (level 2), river uplift point at X 30; PL lines for river level 3.
            var input = CreateInput(5);
            var points = input.Location.SurfaceLine.CharacteristicPoints;
            points.Add(new CharacteristicPoint { Point = new Point2D(13, 2), CharacteristicPointType = CharacteristicPointType.PointA });
            points.Add(new CharacteristicPoint { Point = new Point2D(30, 0), CharacteristicPointType = CharacteristicPointType.RiverUpliftPoint });
            points.Sort((p1, p2) => p1.Point.X.CompareTo(p2.Point.X));
            input.PlLines = PlLinesCreator.CreatePlLines(input.Location, 3);
            input.CalculationDir = Path.Combine(Path.GetTempPath(), "UpliftVanSpecified", Guid.NewGuid().ToString("N"));
            var specification = input.DamFailureMechanismeCalculationSpecification;
            specification.StabilityModelType = StabilityModelType.UpliftVan;
            specification.FailureMechanismParametersMStab.MStabParameters.SlipCircleDefinition = new SlipCircleDefinition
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
                UpliftVanRightGridVerticalPointDistance = 1
            };
            var lowestUplift = UpliftLocationDeterminator.GetLocationWithLowestUpliftFactor(input.Location.SurfaceLine, input.SubSoilScenario.SoilProfile1D, input.PlLines).X;
            var wrapper = new MacroStabilityInwardsKernelWrapper();
            try
            {
                wrapper.Prepare(input, 0, out var kernelDataInput, out var kernelDataOutput);
                Assert.AreEqual(0, wrapper.Validate(kernelDataInput, kernelDataOutput, out _));
                wrapper.Execute(kernelDataInput, kernelDataOutput, out _);

                // Left grid midway between PointA (13) and the outer toe (10): X 11.5 to 15.5 (5 x 1
                // m), Z from the surface there (1) to 5 (3 x 2 m). Right grid 6 m wide ending at the
                // point of lowest uplift, not left of X 30; Z 0.2 to 2.2. Tangent lines every 2.5 m
                // from the top of the lowest layer in the column under the middle of the left grid
                // (X 13.5, sand at -3) minus 2.5 = -5.5 up to the first at or above its top (the
                // surface, 3.5 / 6 * 4 = 2.33): -5.5, -3, -0.5, 2, 4.5, top first. The kernel's
                // grid comes back so in the output.
                var output = (MacroStabilityOutput) kernelDataOutput;
                Assert.AreEqual(CalculationResult.Succeeded, output.CalculationResult);
                var item = output.StabilityOutputItems.Single();
                Assert.That(item.SafetyFactor, Is.GreaterThan(0));
                var grid = item.InputUpliftVanCalculationGrid;
                var rightXLeft = Math.Max(lowestUplift - 6, 30);
                Assert.That(new[] { grid.LeftGridXLeft, grid.LeftGridXRight, grid.LeftGridZBottom, grid.LeftGridZTop }, Is.EqualTo(new[] { 11.5, 15.5, 1, 5 }).Within(1e-9));
                Assert.That(new[] { grid.RightGridXLeft, grid.RightGridXRight, grid.RightGridZBottom, grid.RightGridZTop },
                            Is.EqualTo(new[] { rightXLeft, Math.Min(rightXLeft + 6, 60), 0.2, 2.2 }).Within(1e-9));
                Assert.That(new[] { grid.LeftGridXCount, grid.LeftGridZCount, grid.RightGridXCount, grid.RightGridZCount }, Is.EqualTo(new[] { 5, 3, 4, 3 }));
                Assert.That(grid.TangentLineLevels, Is.EqualTo(new[] { 4.5, 2, -0.5, -3, -5.5 }).Within(1e-9));
                Assert.That(item.PassiveCenterPoint.X, Is.InRange(rightXLeft, rightXLeft + 6));
            }
            finally
            {
                Directory.Delete(input.CalculationDir, true);
            }
        }
    }
}
