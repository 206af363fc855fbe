using System;
using System.Linq;
using NUnit.Framework;
using Quarovan.DamEngine.Interface;
using Quarovan.DamEngine.Io;
using Quarovan.DamEngine.Io.XmlInput;
using Quarovan.DamEngine.Io.XmlOutput;
using DesignResult = Quarovan.DamEngine.Io.XmlOutput.DesignResult;
using SurfaceLine = Quarovan.DamEngine.Io.XmlInput.SurfaceLine;
using SurfaceLinePoint = Quarovan.DamEngine.Io.XmlInput.SurfaceLinePoint;

namespace Quarovan.Dam.Tests.Engine
{
    [TestFixture]
    public class EngineInterfaceTests
    {
        /// <summary>
        /// One location: a dike from X 10 (outer toe, level 0) over a crest at level 4 (X 16 to 20)
        /// to the inner toe at X 26, polder surface at level 0 up to X 60. Soil profile: clay down to
        /// -3, sand (aquifer) from -3 to -13. River level 3, polder level 0, no damping, so the head
        /// in the sand is 3 everywhere and the phreatic line is at the surface behind the dike.
        /// </summary>
        private static Input CreateInput(InputFailureMechanismSystemType mechanism, InputPipingModelType pipingModel)
        {
            return new Input
            {
                DamProjectType = InputDamProjectType.Design,
                FailureMechanismSystemType = mechanism,
                PipingModelType = pipingModel,
                PipingModelTypeSpecified = true,
                StabilityModelType = InputStabilityModelType.Bishop,
                StabilityModelTypeSpecified = true,
                ProjectPath = System.IO.Path.GetTempPath(),
                CalculationMap = "EngineTests",
                Soils = new[]
                {
                    new Soil { Name = "Clay", AbovePhreaticLevel = 17, BelowPhreaticLevel = 17, Cohesion = 5, FrictionAngle = 25 },
                    new Soil
                    {
                        Name = "Sand", AbovePhreaticLevel = 18, BelowPhreaticLevel = 20, FrictionAngle = 30, PermeabKx = 1e-4,
                        DiameterD50 = 0.0002, DiameterD70 = 0.0003
                    }
                },
                SoilProfiles1D = new[]
                {
                    new SoilProfile1D
                    {
                        Name = "Profile1", BottomLevel = -13,
                        Layers1D = new[]
                        {
                            new SoilProfile1DLayer1D { Name = "L1", SoilName = "Clay", TopLevel = 5 },
                            new SoilProfile1DLayer1D { Name = "L2", SoilName = "Sand", TopLevel = -3, IsAquifer = true }
                        }
                    }
                },
                Segments = new[]
                {
                    new Segment
                    {
                        Name = "Segment1",
                        SoilGeometryProbabilities = new[] { new SegmentSoilGeometryProbability { SoilProfileName = "Profile1", Probability = 100 } }
                    }
                },
                SurfaceLines = new[]
                {
                    new SurfaceLine
                    {
                        Name = "Line1",
                        Points = new[]
                        {
                            new SurfaceLinePoint { X = 0, Z = 0, PointType = 1 },
                            new SurfaceLinePoint { X = 10, Z = 0, PointType = 5 },
                            new SurfaceLinePoint { X = 16, Z = 4, PointType = 8 },
                            new SurfaceLinePoint { X = 20, Z = 4, PointType = 12 },
                            new SurfaceLinePoint { X = 26, Z = 0, PointType = 15 },
                            new SurfaceLinePoint { X = 60, Z = 0, PointType = 25 }
                        }
                    }
                },
                Locations = new[]
                {
                    new Location
                    {
                        Name = "Loc1", SurfaceLineName = "Line1", SegmentName = "Segment1", PolderLevel = 0, DikeEmbankmentMaterial = "Clay",
                        DesignScenarios = new[] { new LocationDesignScenario { Id = "1", RiverLevel = 3 } }
                    }
                }
            };
        }

        private static DesignResult RunSingleResult(Input input)
        {
            var engine = new EngineInterface(input);
            Assert.AreEqual("", engine.Validate());
            var output = DamXmlSerialization.LoadOutputFromXmlString(engine.Run());
            Assert.AreEqual(1, output.Results.CalculationResults.Length);
            var result = output.Results.CalculationResults[0];
            Assert.AreEqual("Loc1", result.LocationName);
            Assert.AreEqual("1", result.ScenarioName);
            Assert.AreEqual(0, result.CalculationResult);
            return result;
        }

        [Test]
        public void PipingByBlighGivesFactorAtExitPointOfLowestUplift()
        {
            var result = RunSingleResult(CreateInput(InputFailureMechanismSystemType.Piping, InputPipingModelType.Bligh));

            // Behind the dike: 3 m clay under water, weight 3·17 = 51 kPa; upward pressure
            // 9.81·(3 - -3) = 58.86 kPa; uplift factor 51/58.86 = 0.8665 < 1, the same everywhere,
            // so the exit point is the first point, the inner toe at X 26.
            // Bligh: seepage length 26 - 10 = 16; D50 200 µm gives creep factor 15, so
            // Hc = 16/15 = 1.0667; reduced fall 3 - 0 - 0.3·3 = 2.1; factor 1.0667/2.1 = 0.5079;
            // critical river level 1.0667 + 0 + 0.9 = 1.9667.
            var piping = result.PipingDesignResults;
            Assert.AreEqual(26, piping.ExitPointX, 1e-9);
            Assert.AreEqual(51 / 58.86, piping.UpliftFactor, 1e-6);
            Assert.IsTrue(piping.UpliftSituation.IsUplift);
            Assert.AreEqual(16.0 / 15 / 2.1, piping.BlighFactor, 1e-6);
            Assert.AreEqual(16.0 / 15 + 0.9, piping.BlighHcritical, 1e-6);
        }

        [Test]
        public void PipingByWti2017GivesSellmeijerUpliftAndHeave()
        {
            var result = RunSingleResult(CreateInput(InputFailureMechanismSystemType.Piping, InputPipingModelType.Wti2017));

            // Exit point X 26 as for Bligh, cover 3 m, PhiExit 3, HExit 0.
            // Uplift: effective stress 51 - 9.81·3 = 21.57 kPa, DeltaPhiCu = 21.57/9.81 = 2.1988,
            // factor 2.1988/3 = 0.7329. Heave: gradient 3/3 = 1, factor 0.3/1 = 0.3.
            // Sellmeijer 2011 (L 16, D 10, k 1e-4, D70 300 µm, defaults): FRes 0.31686,
            // FScale 0.40079, FGeom 1.06900, Hc = 16·FRes·FScale·FGeom = 2.1721, factor 2.1721/2.1 =
            // 1.0343, critical river level 2.1721 + 0.9 = 3.0721.
            // Overall: the largest factor, 1.0343, and the largest critical level, 3.0721.
            var piping = result.PipingDesignResults;
            Assert.AreEqual(21.57, piping.Wti2017EffectiveStress, 1e-6);
            Assert.AreEqual(21.57 / 9.81 / 3, piping.Wti2017UpliftFactor, 1e-6);
            Assert.AreEqual(1.0, piping.Wti2017Gradient, 1e-9);
            Assert.AreEqual(0.3, piping.Wti2017HeaveFactor, 1e-9);
            Assert.AreEqual(2.17213, piping.Wti2017BackwardErosionDeltaPhiC, 1e-4);
            Assert.AreEqual(1.03435, piping.Wti2017BackwardErosionFactor, 1e-4);
            Assert.AreEqual(1.03435, piping.Wti2017FactorOverall, 1e-4);
            Assert.AreEqual(3.07213, piping.Wti2017HcriticalOverall, 1e-4);
        }

        [Test]
        public void PipingDesignWidensShoulderUntilRequiredFactorIsMet()
        {
            var input = CreateInput(InputFailureMechanismSystemType.Piping, InputPipingModelType.Bligh);
            input.AnalysisType = InputAnalysisType.AdaptGeometry;
            input.AnalysisTypeSpecified = true;

            var result = RunSingleResult(input);

            // Required factor 1 (default): Bligh needs a seepage length of 15 · 1 · 2.1 = 31.5 m.
            // The shoulder is half the dike height, 2 m, against the inner slope (1 : 1.5) from
            // X 20 + 1.5 · 2 = 23; with width w its outer slope reaches the polder at 26 + w, the
            // new exit point (the uplift factor there is again 0.8665). Widening by 2 m: w = 14
            // gives 30 m (factor 0.952), w = 16 gives 32 m, factor 32/15/2.1 = 1.0159.
            var piping = result.PipingDesignResults;
            Assert.AreEqual(42, piping.ExitPointX, 1e-6);
            Assert.AreEqual(32.0 / 15 / 2.1, piping.BlighFactor, 1e-6);
            var points = piping.RedesignedSurfaceLine.Points;
            Assert.That(points.Select(p => p.PointType), Is.EqualTo(new[] { 1, 5, 8, 12, 13, 14, 15, 25 }));
            Assert.That(points.Select(p => p.X), Is.EqualTo(new[] { 0, 10, 16, 20, 23, 39, 42, 60 }).Within(1e-6));
            Assert.That(points.Select(p => p.Z), Is.EqualTo(new[] { 0, 0, 4, 4, 2, 2, 0, 0 }).Within(1e-6));
        }

        [Test]
        public void MacroStabilityByBishopGivesSafetyFactorAndCircleOfTheGrid()
        {
            var result = RunSingleResult(CreateInput(InputFailureMechanismSystemType.StabilityInside, InputPipingModelType.Bligh));

            // The kernel's Bishop factor itself is checked against a hand calculation in the kernel's
            // tests; here the engine must pass on the critical circle of its search grid: centres
            // over the inner slope, X 20 to 26 and Z 4 + 1 = 5 to 5 + 4 = 9 in steps of 1.5 and 1,
            // tangent lines from 0 - 0.5 = -0.5 down to the aquifer top -3 in steps of 0.625, so the
            // radius is the centre level minus one of those levels.
            var stability = result.StabilityDesignResults;
            Assert.AreEqual(DesignResultStabilityDesignResultsStabilityModelType.Bishop, stability.StabilityModelType);
            Assert.IsTrue(stability.SafetyFactorSpecified);
            Assert.That(stability.SafetyFactor, Is.GreaterThan(0.3).And.LessThan(5.0));
            var circle = (SlidingCircleMinimumSafetyCurveType) stability.SlipCircleDefinition;
            Assert.That(new[] { 20, 21.5, 23, 24.5, 26 }, Has.Some.EqualTo(circle.Center.X).Within(1e-6));
            Assert.That(new[] { 5.0, 6, 7, 8, 9 }, Has.Some.EqualTo(circle.Center.Z).Within(1e-6));
            Assert.That(new[] { -0.5, -1.125, -1.75, -2.375, -3 }, Has.Some.EqualTo(circle.Center.Z - circle.Radius).Within(1e-6));
            Assert.That(circle.Slices.Length, Is.GreaterThan(0));
            // The uplift factor behind the dike is 0.8665 (see the Bligh test), below the default
            // criterion 1.
            Assert.IsTrue(stability.UpliftSituation.IsUplift);
        }

        [Test]
        public void MacroStabilityByUpliftVanAndByBothTakesLowestFactor()
        {
            var bishop = RunStability(InputStabilityModelType.Bishop);
            var upliftVan = RunStability(InputStabilityModelType.UpliftVan);
            var both = RunStability(InputStabilityModelType.BishopUpliftVan);

            // Uplift-Van: active centres over the crest (X 16 to 20, Z 5 to 9), passive centres over
            // the polder (X 26 to 34, Z 1 to 5); the tangent lines at -3, -2.25 and -1.5 (aquifer top up
            // to halfway to the toe level 0); each radius reaches the same tangent line.
            var dual = (DualSlidingCircleMinimumSafetyCurveType) upliftVan.SlipCircleDefinition;
            Assert.That(dual.ActiveCircleCenter.X, Is.InRange(16.0, 20.0));
            Assert.That(dual.PassiveCircleCenter.X, Is.InRange(26.0, 34.0));
            var tangent = dual.ActiveCircleCenter.Z - dual.ActiveCircleRadius;
            Assert.That(new[] { -3, -2.25, -1.5 }, Has.Some.EqualTo(tangent).Within(1e-6));
            Assert.AreEqual(tangent, dual.PassiveCircleCenter.Z - dual.PassiveCircleRadius, 1e-6);

            // Uplift occurs (factor 0.8665), so both models run and the lower factor governs, with
            // the slip plane of its model.
            Assert.AreEqual(Math.Min(bishop.SafetyFactor, upliftVan.SafetyFactor), both.SafetyFactor, 1e-9);
            var governingIsUpliftVan = upliftVan.SafetyFactor < bishop.SafetyFactor;
            Assert.AreEqual(governingIsUpliftVan, both.SlipCircleDefinition is DualSlidingCircleMinimumSafetyCurveType);
            Assert.AreEqual(DesignResultStabilityDesignResultsStabilityModelType.BishopUpliftVan, both.StabilityModelType);
        }

        [Test]
        public void MacroStabilityOnProfileBelowDikeAndCutByDitch()
        {
            // The profile now starts at the polder level 0 (clay to -1, peat to -3): the dike body
            // above it is of the embankment material, and a ditch (X 40 to 44, bottom -1.5) cuts
            // through the clay, which so falls apart in two areas. The kernel accepts the geometry
            // only when no point lies inside a curve of a neighbouring area.
            var input = CreateInput(InputFailureMechanismSystemType.StabilityInside, InputPipingModelType.Bligh);
            input.Soils = input.Soils.Concat(new[]
            {
                new Soil { Name = "Dike", AbovePhreaticLevel = 18, BelowPhreaticLevel = 19, Cohesion = 3, FrictionAngle = 30 },
                new Soil { Name = "Peat", AbovePhreaticLevel = 11, BelowPhreaticLevel = 11, Cohesion = 4, FrictionAngle = 18 }
            }).ToArray();
            input.Locations[0].DikeEmbankmentMaterial = "Dike";
            var layers = input.SoilProfiles1D[0].Layers1D;
            layers[0].TopLevel = 0;
            input.SoilProfiles1D[0].Layers1D = new[] { layers[0], new SoilProfile1DLayer1D { Name = "L3", SoilName = "Peat", TopLevel = -1 }, layers[1] };
            var points = input.SurfaceLines[0].Points.ToList();
            points.InsertRange(5, new[]
            {
                new SurfaceLinePoint { X = 40, Z = 0, PointType = 16 }, new SurfaceLinePoint { X = 41, Z = -1.5, PointType = 17 },
                new SurfaceLinePoint { X = 43, Z = -1.5, PointType = 18 }, new SurfaceLinePoint { X = 44, Z = 0, PointType = 19 }
            });
            input.SurfaceLines[0].Points = points.ToArray();

            var engine = new EngineInterface(input);
            var result = RunSingleResult(input);

            Assert.IsTrue(result.StabilityDesignResults.SafetyFactorSpecified);
            Assert.That(DamXmlSerialization.LoadOutputFromXmlString(engine.Run()).Results.CalculationMessages
                                           .Where(m => m.MessageType == MessageMessageType.Error), Is.Empty);
        }

        private static DesignResultStabilityDesignResults RunStability(InputStabilityModelType model)
        {
            var input = CreateInput(InputFailureMechanismSystemType.StabilityInside, InputPipingModelType.Bligh);
            input.StabilityModelType = model;
            return RunSingleResult(input).StabilityDesignResults;
        }

        [Test]
        public void MacroStabilityDesignAdaptsInnerSideUntilRequiredFactorIsMet()
        {
            var input = CreateInput(InputFailureMechanismSystemType.StabilityInside, InputPipingModelType.Bligh);
            input.AnalysisType = InputAnalysisType.AdaptGeometry;
            input.AnalysisTypeSpecified = true;
            input.Locations[0].ModelFactors = new LocationModelFactors { RequiredSafetyFactorStabilityInnerSlope = 1.3, RequiredSafetyFactorStabilityInnerSlopeSpecified = true };

            var result = RunSingleResult(input);

            // Without adaption the factor is below 1.3 (see the Bishop test); the design ends at the
            // first geometry that reaches it, with a new inner toe further landwards than X 26.
            var stability = result.StabilityDesignResults;
            Assert.That(stability.SafetyFactor, Is.GreaterThanOrEqualTo(1.3));
            Assert.That(stability.NumberOfIterations, Is.GreaterThan(0));
            Assert.That(stability.RedesignedSurfaceLine.Points.Single(p => p.PointType == 15).X, Is.GreaterThan(26));
        }

        [Test]
        public void LocationWithoutSurfaceLineGivesValidationMessage()
        {
            var input = CreateInput(InputFailureMechanismSystemType.Piping, InputPipingModelType.Bligh);
            input.Locations[0].SurfaceLineName = "Unknown";

            var validation = new EngineInterface(input).Validate();

            var output = DamXmlSerialization.LoadOutputFromXmlString(validation);
            var message = output.ValidationResults.Single();
            Assert.AreEqual(MessageMessageType.Error, message.MessageType);
            Assert.AreEqual("Loc1: No surface lines defined.", message.Message1);
        }

        [TestCase(InputFailureMechanismSystemType.Piping, InputPipingModelType.SellmeijerVnk, "The engine can not calculate Piping SellmeijerVnk.")]
        [TestCase(InputFailureMechanismSystemType.StabilityOutside, InputPipingModelType.Bligh, "The engine can not calculate StabilityOutside.")]
        public void MechanismWithoutKernelGivesValidationMessage(InputFailureMechanismSystemType mechanism, InputPipingModelType pipingModel, string expected)
        {
            var validation = new EngineInterface(CreateInput(mechanism, pipingModel)).Validate();

            var message = DamXmlSerialization.LoadOutputFromXmlString(validation).ValidationResults.Single();
            Assert.AreEqual(expected, message.Message1);
        }
    }
}
