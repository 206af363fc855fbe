/*
 * Tests for the stix writer. CreateInput builds a small two-layer Bishop model, the test writes it
 * into a fresh temp directory, and reads the archive back through PersistenceFactory to check
 * soils, layers, waternet, load, state, settings and the ids that link them. Other tests change
 * that input to make StixModelData.FillDataModel throw, and check the exception type and message,
 * or check that WriteStixFile writes a log instead of the file. One test calls
 * PolygonUtils.DetermineSafeCentroid directly. SetUp and TearDown give each test its own directory
 * and remove it afterwards.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Components.Persistence.Stability.Version2;
using Components.Persistence.Stability.Version2.Data;
using NUnit.Framework;
using Quarovan.MacroStability.CSharpWrapper;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.CSharpWrapper.Output;
using Quarovan.MacroStability.CSharpWrapper.Water;
using Quarovan.StixFileWriter;

namespace Quarovan.Dam.Tests.StixFileWriter
{
    /// <summary>
    /// Writes a .stix file from a small Bishop input: clay (Mohr-Coulomb) over peat (sigma-tau table),
    /// each a 10 m wide layer (clay z 0..-5, peat z -5..-10), a phreatic line, one head line with its
    /// reference line, one uniform load and a fixed POP in the peat.
    /// </summary>
    [TestFixture]
    public class StixWriterTests
    {
        private string directory;

        [SetUp]
        public void SetUp()
        {
            // The random suffix gives each test its own directory, so a .stix or .log file left by
            // another test cannot affect the File.Exists or log checks.
            directory = Path.Combine(Path.GetTempPath(), "StixWriterTests" + Path.GetRandomFileName());
            Directory.CreateDirectory(directory);
        }

        [TearDown]
        public void TearDown()
        {
            // The recursive flag also removes the .stix and .log files the tests write; without it
            // Directory.Delete throws on a non-empty directory.
            Directory.Delete(directory, true);
        }

        [Test]
        public void WriteStixFile_SmallInput_IsReadBackWithSoilsLayersAndWaternet()
        {
            MacroStabilityInput input = CreateInput();
            string fileName = Path.Combine(directory, "dike.stix");
            var writer = new StixWriter();
            // Only the third argument is checked below, as settings.Bishop.Circle.Radius = 9.
            writer.FillCalculatedCircle(5, 4, 9);

            writer.WriteStixFile(fileName, input);
            PersistableDataModel model;
            // The reader is disposed before the assertions, so all checks run on the model already
            // read into memory.
            using (var reader = new PersistenceFactory().CreateArchiveReader(fileName))
            {
                model = reader.Read();
            }

            // Ids are handed out in the order of StixModelData: soils 1 and 2, settings 3, geometry 4
            // with layers 5 and 6, soil layers 7, waternet 8 with phreatic line 9, head line 10 and
            // reference line 11, loads 12, state 13, scenario 14, stage 15, calculation 16.
            List<PersistableSoil> soils = model.Soils.Soils.ToList();
            // Each code is the soil name plus a suffix equal to the soil's id in the order of
            // Soils: Clay 1, Peat 2.
            Assert.That(soils.Select(s => s.Code), Is.EqualTo(new[] { "Clay-1", "Peat-2" }));
            // The input's MohrCoulomb model comes back as MohrCoulombAdvanced.
            Assert.That(soils[0].ShearStrengthModelTypeAbovePhreaticLevel, Is.EqualTo(PersistableShearStrengthModelType.MohrCoulombAdvanced));
            Assert.That(soils[0].MohrCoulombAdvancedShearStrengthModel.FrictionAngle, Is.EqualTo(30));
            Assert.That(soils[1].ShearStrengthModelTypeBelowPhreaticLevel, Is.EqualTo(PersistableShearStrengthModelType.SigmaTauTable));
            // The peat's Tau values 0 and 12 come back as shear strengths, in table order.
            Assert.That(soils[1].SigmaTauTable.SigmaTauTablePoints.Select(p => p.ShearStrength), Is.EqualTo(new[] { 0.0, 12.0 }));
            Assert.That(soils[1].VolumetricWeightBelowPhreaticLevel, Is.EqualTo(11));

            List<PersistableLayer> layers = model.Geometry.Single().Layers.ToList();
            Assert.That(layers.Select(l => l.Id), Is.EqualTo(new[] { "5", "6" }));
            // Rectangle(-5, -10) gives the peat the loop points (0, -5), (10, -5), (10, -10), (0,
            // -10), so the z values come back as -5, -5, -10, -10.
            Assert.That(layers[1].Points.Select(p => p.Z), Is.EqualTo(new[] { -5.0, -5.0, -10.0, -10.0 }));
            // Each pair links a geometry layer to its soil: layer 5 to clay 1 and layer 6 to peat
            // 2.
            Assert.That(model.SoilLayers.Single().SoilLayers.Select(l => l.LayerId + ":" + l.SoilId), Is.EqualTo(new[] { "5:1", "6:2" }));

            PersistableWaternet waternet = model.Waternets.Single();
            Assert.That(waternet.PhreaticLineId, Is.EqualTo("9"));
            // The phreatic line is also written as the first head line, labelled with its Name.
            Assert.That(waternet.HeadLines.Select(h => h.Label), Is.EqualTo(new[] { "Phreatic line", "Head line 1" }));
            // The phreatic line ends at (10, -1).
            Assert.That(waternet.HeadLines.First().Points.Last().Z, Is.EqualTo(-1));
            PersistableReferenceLine referenceLine = waternet.ReferenceLines.Single();
            Assert.That(referenceLine.TopHeadLineId, Is.EqualTo("10"));

            // The load from x = 8 to x = 2 is written from 2 to 8; only the peat has a consolidation
            // value (60 %), the clay gets the default 100 %.
            PersistableUniformLoad load = model.Loads.Single().UniformLoads.Single();
            // XStart 8 and XEnd 2 come back ordered as start 2 and end 8. Pressure 13 comes back
            // as the magnitude.
            Assert.That(new[] { load.Start, load.End, load.Magnitude }, Is.EqualTo(new[] { 2.0, 8.0, 13.0 }));
            // There is one consolidation per layer, in layer order.
            Assert.That(load.Consolidations.Select(c => c.Degree), Is.EqualTo(new[] { 100.0, 60.0 }));

            // The peat's POP gives no state point: its sigma-tau table does not use POP.
            Assert.That(model.States.Single().StatePoints, Is.Empty);

            PersistableCalculationSettings settings = model.CalculationSettings.Single();
            Assert.That(settings.Bishop.Circle.Radius, Is.EqualTo(9));
            PersistableScenario scenario = model.Scenarios.Single();
            PersistableStage stage = scenario.Stages.Single();
            // The stage refers to each part by the id given in the list of ids above.
            Assert.That(new[] { stage.GeometryId, stage.SoilLayersId, stage.WaternetId, stage.LoadsId, stage.StateId },
                Is.EqualTo(new[] { "4", "7", "8", "12", "13" }));
            Assert.That(scenario.Calculations.Single().CalculationSettingsId, Is.EqualTo("3"));
        }

        [Test]
        public void WriteStixFile_PopOfSuSoil_IsWrittenAsStatePointAtLayerCentroid()
        {
            // The peat uses the Su (Shansep) model, which reads its POP from the state.
            MacroStabilityInput input = CreateInput();
            // Shansep is set both above and below the phreatic level, so neither side of the peat
            // keeps the sigma-tau model.
            Soil peat = input.StabilityModel.Soils.Last();
            peat.ShearStrengthAbovePhreaticLevelModel = ShearStrengthModelType.Shansep;
            peat.ShearStrengthBelowPhreaticLevelModel = ShearStrengthModelType.Shansep;
            string fileName = Path.Combine(directory, "dike.stix");

            // No circle is filled here, because the checks below only concern the state.
            new StixWriter().WriteStixFile(fileName, input);
            PersistableDataModel model;
            using (var reader = new PersistenceFactory().CreateArchiveReader(fileName))
            {
                model = reader.Read();
            }

            // The POP point lies at the centroid of the peat rectangle: (5, -7.5).
            PersistableStatePoint statePoint = model.States.Single().StatePoints.Single();
            // The rectangle spans x 0..10 and z -5..-10, so its centroid is (5, -7.5). The POP of
            // 25 comes from the FixedSoilStress on the peat.
            Assert.That(new[] { statePoint.Point.X, statePoint.Point.Z, statePoint.Stress.Pop }, Is.EqualTo(new[] { 5.0, -7.5, 25.0 }));
            // The point belongs to the peat layer, id 6.
            Assert.That(statePoint.LayerId, Is.EqualTo("6"));
        }

        [Test]
        public void DetermineSafeCentroid_UShapedLayer_ReturnsPointInsideLayer()
        {
            // A U open at the top: its centroid (5, 4.08) lies in the opening, and so does the
            // centroid of the first three points (6.67, 3.33). The next three points give the
            // centroid of a corner of the right leg.
            var polygon = new List<Point2D>
            {
                new Point2D(0, 0), new Point2D(10, 0), new Point2D(10, 10), new Point2D(8, 10),
                new Point2D(8, 2), new Point2D(2, 2), new Point2D(2, 10), new Point2D(0, 10)
            };

            Point2D centroid = PolygonUtils.DetermineSafeCentroid(polygon);

            // 28/3 and 20/3 are the centroid of (10, 0), (10, 10), (8, 10): (10 + 10 + 8) / 3 and
            // (0 + 10 + 10) / 3. The tolerance covers the rounding of these divisions.
            Assert.That(centroid.X, Is.EqualTo(28.0 / 3).Within(1e-9));
            Assert.That(centroid.Z, Is.EqualTo(20.0 / 3).Within(1e-9));
        }

        [Test]
        public void WriteStixFile_HeadLineWithOnePoint_IsLoggedAndNoFileWritten()
        {
            MacroStabilityInput input = CreateInput();
            HeadLine headLine = input.StabilityModel.ConstructionStages.Single().Waternet.HeadLines.Single();
            // One point is fewer than the two a head line needs.
            headLine.Points = new List<Point2D> { new Point2D(0, -2) };
            string fileName = Path.Combine(directory, "dike.stix");

            // FillDataModel throws the exception itself. Passing null for the last two arguments
            // is enough to reach the head line check.
            Assert.Throws<LessThanTwoPointsOnHeadLineException>(() => new StixModelData().FillDataModel(fileName, input, null, null));
            // WriteStixFile does not let the exception through: it writes no .stix file and writes
            // the error to a log instead.
            new StixWriter().WriteStixFile(fileName, input);

            Assert.That(File.Exists(fileName), Is.False);
            // The log has the same path as the target file, with the .log extension.
            Assert.That(File.ReadAllText(Path.ChangeExtension(fileName, ".log")), Does.StartWith(StixWriterErrorStrings.LessThanTwoPointsOnHeadLineErrorString));
        }

        [Test]
        public void FillDataModel_TwoConstructionStages_Throws()
        {
            MacroStabilityInput input = CreateInput();
            // Adding an empty stage makes the count 2; the message below reports that count.
            input.StabilityModel.ConstructionStages.Add(new ConstructionStage());

            var exception = Assert.Throws<NumberOfConstructionStagesNotEqualToOneException>(() =>
                new StixModelData().FillDataModel(Path.Combine(directory, "dike.stix"), input, null, null));
            Assert.That(exception.Message, Does.StartWith("Number of construction stages which are present is 2, but only 1 is allowed."));
        }

        [Test]
        public void FillDataModel_OpenLoop_Throws()
        {
            // The clay loop's last curve ends at (0, -4) instead of its begin (0, 0).
            MacroStabilityInput input = CreateInput();
            Loop loop = input.StabilityModel.ConstructionStages.Single().SoilProfile.SoilSurfaces.First().Surface.OuterLoop;
            // In Rectangle(0, -5) the last curve ends at points[0] = (0, 0). Moving that end to
            // (0, -4) leaves the loop open, and the message reports the first curve's head and the
            // moved end.
            loop.Curves.Last().EndPoint = new Point2D(0, -4);

            var exception = Assert.Throws<StixWriterException>(() =>
                new StixModelData().FillDataModel(Path.Combine(directory, "dike.stix"), input, null, null));
            Assert.That(exception.Message, Does.StartWith("One of the loops has the begin coordinates (0, 0) and the end coordinate (0, -4)."));
        }

        private static MacroStabilityInput CreateInput()
        {
            // Clay uses Mohr-Coulomb on both sides of the phreatic level. The friction angle 30 is
            // checked after read-back.
            var clay = new Soil
            {
                Name = "Clay", AbovePhreaticLevel = 17, BelowPhreaticLevel = 18, Cohesion = 5, FrictionAngle = 30,
                ShearStrengthAbovePhreaticLevelModel = ShearStrengthModelType.MohrCoulomb,
                ShearStrengthBelowPhreaticLevelModel = ShearStrengthModelType.MohrCoulomb
            };
            // Peat has no cohesion or friction angle. Its strength is the table from (0, 0) to
            // (50, 12).
            var peat = new Soil
            {
                Name = "Peat", AbovePhreaticLevel = 10, BelowPhreaticLevel = 11,
                ShearStrengthAbovePhreaticLevelModel = ShearStrengthModelType.SigmaTauTable,
                ShearStrengthBelowPhreaticLevelModel = ShearStrengthModelType.SigmaTauTable,
                SigmaTauTable = new List<SigmaTauTablePoint> { new SigmaTauTablePoint { Sigma = 0, Tau = 0 }, new SigmaTauTablePoint { Sigma = 50, Tau = 12 } }
            };
            // The surfaces are listed top down. This order gives clay layer id 5 and peat layer id
            // 6.
            var claySurface = new SoilProfileSurface { Name = "Clay layer", Soil = clay, Surface = Rectangle(0, -5) };
            var peatSurface = new SoilProfileSurface { Name = "Peat layer", Soil = peat, Surface = Rectangle(-5, -10) };
            var phreaticLine = new HeadLine { Name = "Phreatic line", Points = new List<Point2D> { new Point2D(0, -0.5), new Point2D(10, -1) } };
            var headLine = new HeadLine { Name = "Head line 1", Points = new List<Point2D> { new Point2D(0, -2), new Point2D(10, -2) } };
            // XStart is greater than XEnd. The first test checks that the writer stores them in
            // ascending order.
            var load = new UniformLoad { Name = "Traffic", XStart = 8, XEnd = 2, Pressure = 13 };
            var stage = new ConstructionStage
            {
                SoilProfile = new SoilProfile { SoilSurfaces = new List<SoilProfileSurface> { claySurface, peatSurface } },
                Waternet = new Waternet
                {
                    PhreaticLine = phreaticLine,
                    HeadLines = new List<HeadLine> { headLine },
                    ReferenceLines = new List<ReferenceLine>
                    {
                        new ReferenceLine { Name = "Reference line 1", AssociatedHeadLine = headLine, Points = new List<Point2D> { new Point2D(0, -5), new Point2D(10, -5) } }
                    }
                },
                UniformLoads = new List<UniformLoad> { load },
                ConsolidationValues = new List<ConsolidationValue> { new ConsolidationValue { Consolidator = load, Consolidated = peatSurface, Value = 60 } },
                FixedSoilStresses = new List<FixedSoilStress> { new FixedSoilStress { Soil = peat, POP = 25 } }
            };
            var input = new MacroStabilityInput();
            input.StabilityModel.ModelOption = StabilityModelOptionType.Bishop;
            input.StabilityModel.Soils = new List<Soil> { clay, peat };
            input.StabilityModel.ConstructionStages.Add(stage);
            return input;
        }

        /// <summary>A rectangle from x = 0 to 10 between top and bottom, as a loop of four curves.</summary>
        private static Surface Rectangle(double top, double bottom)
        {
            var points = new[] { new Point2D(0, top), new Point2D(10, top), new Point2D(10, bottom), new Point2D(0, bottom) };
            return new Surface
            {
                OuterLoop = new Loop { Curves = points.Select((p, i) => new Curve { HeadPoint = p, EndPoint = points[(i + 1) % 4] }).ToList() }
            };
        }
    }
}
