using System;
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using Quarovan.MacroStability.CSharpWrapper;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.CSharpWrapper.Output;
using Quarovan.MacroStability.CSharpWrapper.Water;

namespace Quarovan.Dam.Tests.MacroStability
{
    using Geometry = Quarovan.MacroStability.CSharpWrapper.Input.Geometry;

    /// <summary>
    /// Runs the macro stability kernel through its wrapper on a dry, homogeneous slope:
    /// crest z = 10 for x &lt;= 0, slope 1:1 down to the toe at (10, 0), level ground z = 0 for x &gt;= 10,
    /// bottom z = -10, one soil with unit weight 18 kN/m³, c' = 5 kPa, phi' = 25°, no water.
    /// </summary>
    [TestFixture]
    public class MacroStabilityWrapperTests
    {
        private const double UnitWeight = 18.0;
        private const double Cohesion = 5.0;
        private const double FrictionAngle = 25.0;
        private const double UnitWeightWater = 9.81;

        [Test]
        public void Bishop_SingleCircle_GivesSafetyFactorOfHandCalculation()
        {
            // One centre (5, 14) and one tangent line z = -1: radius 15, the circle enters the crest at
            // x = 5 - sqrt(15² - 4²) = -9.457 and leaves the level ground at x = 5 + sqrt(15² - 14²) = 10.385.
            MacroStabilityInput input = CreateSingleCircleInput();

            MacroStabilityOutput output = new Calculator(input).Calculate();

            Assert.That(output.StabilityOutput.Succeeded, Is.True, Describe(output));
            var slipPlane = (BishopCalculatedSlipPlane) output.StabilityOutput.CalculatedSlipPlanes.Single();
            Assert.That(slipPlane.Center.X, Is.EqualTo(5.0).Within(1e-6));
            Assert.That(slipPlane.Center.Z, Is.EqualTo(14.0).Within(1e-6));
            Assert.That(slipPlane.Radius, Is.EqualTo(15.0).Within(1e-6));
            double expected = BishopByHand(5, 14, 15, Cohesion, FrictionAngle);
            Assert.That(output.StabilityOutput.SafetyFactor, Is.EqualTo(expected).Within(0.01 * expected));
            Assert.That(slipPlane.SafetyFactor, Is.EqualTo(output.StabilityOutput.SafetyFactor).Within(1e-9));
        }

        [Test]
        public void Bishop_NoDilatancy_ReducesCohesionAndFriction()
        {
            // With dilatancy psi = 0 instead of phi the kernel reduces the strength for non-associated flow:
            // c* = c cos(psi) cos(phi) / (1 - sin(psi) sin(phi)) = c cos(phi) = 5 cos 25° = 4.532 kPa and
            // tan(phi*) = cos(psi) sin(phi) / (1 - sin(psi) sin(phi)) = sin 25° = 0.4226, phi* = 22.91°.
            // The hand calculation with these values gives F = 1.352 (against 1.491 unreduced).
            MacroStabilityInput input = CreateSingleCircleInput();
            input.StabilityModel.Soils.Single().Dilatancy = 0;

            StabilityOutput output = new Calculator(input).Calculate().StabilityOutput;

            double phi = FrictionAngle * Math.PI / 180;
            double expected = BishopByHand(5, 14, 15, Cohesion * Math.Cos(phi), Math.Atan(Math.Sin(phi)) * 180 / Math.PI);
            Assert.That(output.SafetyFactor, Is.EqualTo(expected).Within(0.01 * expected));
            Assert.That(output.SafetyFactor, Is.LessThan(BishopByHand(5, 14, 15, Cohesion, FrictionAngle)));
        }

        [Test]
        public void Bishop_PhreaticLine_ReducesFrictionByPorePressure()
        {
            // Phreatic line (-10, 6) - (5, 3) - (10, -0.5) - (30, -0.5), below the surface everywhere: the pore
            // pressure u = 9.81 (phreatic level - z) on the circle bottom lowers the friction term to (W - u b) tan(phi);
            // the driving moment is the same. The hand calculation gives F = 1.146 (1.491 dry).
            MacroStabilityInput input = CreateSingleCircleInput();
            var phreaticLine = new List<Point2D> { new Point2D(-10, 6), new Point2D(5, 3), new Point2D(10, -0.5), new Point2D(30, -0.5) };
            input.StabilityModel.ConstructionStages.Single().Waternet.PhreaticLine.Points = phreaticLine;

            StabilityOutput output = new Calculator(input).Calculate().StabilityOutput;

            double expected = BishopByHand(5, 14, 15, Cohesion, FrictionAngle, x => Interpolate(phreaticLine, x));
            Assert.That(output.SafetyFactor, Is.EqualTo(expected).Within(0.01 * expected));
        }

        [Test]
        public void Bishop_PhreaticLine_UsesDryWeightAboveAndWetWeightBelowIt()
        {
            // The phreatic line of the test above with a soil of 16 kN/m³ above and 20 kN/m³ below it: the slice
            // weights take the dry weight above the phreatic level and the wet weight below it. The hand calculation
            // gives F = 1.178 (1.116 with the two weights swapped).
            MacroStabilityInput input = CreateSingleCircleInput();
            var phreaticLine = new List<Point2D> { new Point2D(-10, 6), new Point2D(5, 3), new Point2D(10, -0.5), new Point2D(30, -0.5) };
            input.StabilityModel.ConstructionStages.Single().Waternet.PhreaticLine.Points = phreaticLine;
            Soil soil = input.StabilityModel.Soils.Single();
            soil.AbovePhreaticLevel = 16;
            soil.BelowPhreaticLevel = 20;

            StabilityOutput output = new Calculator(input).Calculate().StabilityOutput;

            double expected = BishopByHand(5, 14, 15, Cohesion, FrictionAngle, x => Interpolate(phreaticLine, x), 16, 20);
            Assert.That(output.SafetyFactor, Is.EqualTo(expected).Within(0.01 * expected));
        }

        [Test]
        public void Bishop_MirroredSlope_GivesSameSafetyFactor()
        {
            // The same slope and circle mirrored in x = 10 (centre (15, 14)): the soil now slides towards smaller x,
            // the driving moment changes sign, and the factor must stay that of the hand calculation.
            MacroStabilityInput input = CreateInput(StabilityModelOptionType.Bishop, true);
            input.StabilityModel.BishopCalculationCircle = new BishopCalculationCircle
            {
                Grid = new CalculationGrid { GridXLeft = 15, GridXRight = 15, GridXNumber = 1, GridZTop = 14, GridZBottom = 14, GridZNumber = 1 },
                TangentLines = new List<double> { -1.0 }
            };

            StabilityOutput output = new Calculator(input).Calculate().StabilityOutput;

            Assert.That(output.Succeeded, Is.True);
            double expected = BishopByHand(5, 14, 15, Cohesion, FrictionAngle);
            Assert.That(output.SafetyFactor, Is.EqualTo(expected).Within(0.01 * expected));
        }

        [Test]
        public void Bishop_Grid_FindsLowestSafetyFactorOfItsCircles()
        {
            // 3 x 3 centres and two tangent lines: the result is the lowest factor of the 18 circles,
            // and no circle of the grid, worked out by hand, is lower than it.
            MacroStabilityInput input = CreateInput(StabilityModelOptionType.Bishop);
            input.StabilityModel.BishopCalculationCircle = new BishopCalculationCircle
            {
                Grid = new CalculationGrid { GridXLeft = 3, GridXRight = 7, GridXNumber = 3, GridZTop = 16, GridZBottom = 12, GridZNumber = 3 },
                TangentLines = new List<double> { -1.0, 2.0 }
            };

            StabilityOutput output = new Calculator(input).Calculate().StabilityOutput;

            Assert.That(output.Succeeded, Is.True);
            List<BishopCalculatedSlipPlane> planes = output.CalculatedSlipPlanes.Cast<BishopCalculatedSlipPlane>().ToList();
            Assert.That(planes.Count, Is.GreaterThan(1));
            Assert.That(output.SafetyFactor, Is.EqualTo(planes.Min(p => p.SafetyFactor)).Within(1e-9));
            double lowestByHand = new[] { 3.0, 5.0, 7.0 }.SelectMany(x => new[] { 12.0, 14.0, 16.0 }.SelectMany(z =>
                new[] { -1.0, 2.0 }.Select(tangent => BishopByHand(x, z, z - tangent, Cohesion, FrictionAngle)))).Min();
            Assert.That(output.SafetyFactor, Is.EqualTo(lowestByHand).Within(0.01 * lowestByHand));
        }

        [Test]
        public void UpliftVan_TwoCircles_GivesSafetyFactorAndSlipPlane()
        {
            // Left (active) circle centred at (2, 10), right (passive) circle at (14, 4), both touching the
            // tangent line z = -1 (radii 11 and 5): the slip plane enters the crest at x = -9, runs horizontally at
            // z = -1 from x = 2 to x = 14 and leaves the level ground at x = 17.
            MacroStabilityInput input = CreateInput(StabilityModelOptionType.UpliftVan);
            input.StabilityModel.UpliftVanCalculationGrid = new UpliftVanCalculationGrid
            {
                LeftGrid = new CalculationGrid { GridXLeft = 2, GridXRight = 2, GridXNumber = 1, GridZTop = 10, GridZBottom = 10, GridZNumber = 1 },
                RightGrid = new CalculationGrid { GridXLeft = 14, GridXRight = 14, GridXNumber = 1, GridZTop = 4, GridZBottom = 4, GridZNumber = 1 },
                TangentLines = new List<double> { -1.0 }
            };

            StabilityOutput output = new Calculator(input).Calculate().StabilityOutput;

            Assert.That(output.Succeeded, Is.True, string.Join("; ", output.Messages?.Select(m => m.Content) ?? new string[0]));
            var slipPlane = (UpliftVanCalculatedSlipPlane) output.CalculatedSlipPlanes.Single();
            Assert.That(slipPlane.TangentHeight, Is.EqualTo(-1.0).Within(1e-6));
            Assert.That(new[] { slipPlane.LeftCenter.X, slipPlane.RightCenter.X }.OrderBy(x => x), Is.EqualTo(new[] { 2.0, 14.0 }).Within(1e-6));
            Assert.That(output.SafetyFactor, Is.EqualTo(slipPlane.SafetyFactor).Within(1e-9));
            // A slip plane reaching deeper than the Bishop circle through the same soil: more resistance
            // along the horizontal part, still a positive factor of the order of the Bishop factors.
            Assert.That(output.SafetyFactor, Is.GreaterThan(0.5).And.LessThan(5.0));
        }

        [Test]
        public void Validate_ValidInput_HasNoErrors()
        {
            MacroStabilityInput input = CreateSingleCircleInput();

            ValidationOutput validation = new Validator(input).Validate();

            Assert.That(validation.Messages.Where(m => m.MessageType == MessageType.Error).Select(m => m.Content), Is.Empty);
            Assert.That(validation.IsValid, Is.True);
        }

        [Test]
        public void Validate_BadInput_ReportsErrors()
        {
            // A negative cohesion, a negative friction angle and a negative minimum effective stress: each is
            // below its lower bound of 0.
            MacroStabilityInput input = CreateSingleCircleInput();
            Soil soil = input.StabilityModel.Soils.Single();
            soil.Cohesion = -5;
            soil.FrictionAngle = -10;
            input.StabilityModel.MinimumEffectiveStress = -1;

            ValidationOutput validation = new Validator(input).Validate();

            Assert.That(validation.IsValid, Is.False);
            List<string> errors = validation.Messages.Where(m => m.MessageType == MessageType.Error).Select(m => m.Content).ToList();
            Assert.That(errors.Count(e => e.StartsWith("Clay")), Is.EqualTo(2), string.Join("; ", errors));
            Assert.That(errors.Count, Is.EqualTo(3), string.Join("; ", errors));
        }

        /// <summary>
        /// Simplified Bishop for a circle through the slope, worked out independently of the kernel with 40000 slices
        /// of equal width over the width of the circle (slices where the circle lies above the surface count for
        /// nothing):
        ///   F = sum[(c b + W tan(phi)) / m] / sum[W sin(alpha)],  m = cos(alpha) + sin(alpha) tan(phi) / F,
        /// with W = gamma b (surface - circle) at the slice centre (the dry gamma above the phreatic level, the wet
        /// gamma below it; less u b for the friction, u = gamma_w (phreatic level - circle) where the phreatic line is above
        /// the circle) and alpha = asin((xc - x) / R), the angle of the
        /// circle bottom, positive where it rises towards the crest (the slip moves towards larger x). Iterated from
        /// F = 1. For the circle (5, 14), R = 15 (entry x = -9.457 on the crest, exit x = 10.385) this gives
        /// F = 1.491; the kernel must agree within 1 %.
        /// </summary>
        private static double BishopByHand(double xc, double zc, double radius, double cohesion, double frictionAngle,
                                           Func<double, double> phreaticLevel = null,
                                           double unitWeightAbove = UnitWeight, double unitWeightBelow = UnitWeight)
        {
            const int n = 40000;
            double width = 2 * radius / n;
            double tanPhi = Math.Tan(frictionAngle * Math.PI / 180);
            double f = 1.0;
            for (int iteration = 0; iteration < 100; iteration++)
            {
                double resisting = 0, driving = 0;
                for (int i = 0; i < n; i++)
                {
                    double x = xc - radius + (i + 0.5) * width;
                    double bottom = zc - Math.Sqrt(radius * radius - (x - xc) * (x - xc));
                    if (Surface(x) <= bottom)
                    {
                        continue;
                    }
                    // Dry weight above the phreatic level, wet weight below it.
                    double level = phreaticLevel == null ? bottom : Math.Min(Math.Max(phreaticLevel(x), bottom), Surface(x));
                    double weight = width * (unitWeightAbove * (Surface(x) - level) + unitWeightBelow * (level - bottom));
                    double porePressure = phreaticLevel == null ? 0 : UnitWeightWater * Math.Max(phreaticLevel(x) - bottom, 0);
                    double alpha = Math.Asin((xc - x) / radius);
                    resisting += (cohesion * width + Math.Max(weight - porePressure * width, 0) * tanPhi) / (Math.Cos(alpha) + Math.Sin(alpha) * tanPhi / f);
                    driving += weight * Math.Sin(alpha);
                }
                double next = resisting / driving;
                if (Math.Abs(next - f) < 1e-9)
                {
                    break;
                }
                f = next;
            }
            return f;
        }

        /// <summary>
        /// The Bishop input of the fixture with the single circle centred at (5, 14) touching z = -1.
        /// </summary>
        private static MacroStabilityInput CreateSingleCircleInput()
        {
            MacroStabilityInput input = CreateInput(StabilityModelOptionType.Bishop);
            input.StabilityModel.BishopCalculationCircle = new BishopCalculationCircle
            {
                Grid = new CalculationGrid { GridXLeft = 5, GridXRight = 5, GridXNumber = 1, GridZTop = 14, GridZBottom = 14, GridZNumber = 1 },
                TangentLines = new List<double> { -1.0 }
            };
            return input;
        }

        private static double Interpolate(List<Point2D> line, double x)
        {
            for (int i = 1; i < line.Count; i++)
            {
                if (x <= line[i].X)
                {
                    return line[i - 1].Z + (x - line[i - 1].X) / (line[i].X - line[i - 1].X) * (line[i].Z - line[i - 1].Z);
                }
            }
            return line[line.Count - 1].Z;
        }

        private static double Surface(double x) => x <= 0 ? 10 : x >= 10 ? 0 : 10 - x;

        private static string Describe(MacroStabilityOutput output)
        {
            return output.ResultType + ": " + string.Join("; ", output.StabilityOutput?.Messages?.Select(m => m.Content) ?? new string[0]);
        }

        /// <summary>
        /// The slope of the fixture as one soil layer, without water, for the given model.
        /// </summary>
        /// <param name="model">The stability model.</param>
        /// <param name="mirrored">True to mirror the slope in x = 10 (x becomes 20 - x): crest on the right, level
        /// ground on the left, so the soil slides towards smaller x.</param>
        private static MacroStabilityInput CreateInput(StabilityModelOptionType model, bool mirrored = false)
        {
            var soil = new Soil
            {
                Name = "Clay",
                AbovePhreaticLevel = UnitWeight,
                BelowPhreaticLevel = UnitWeight,
                Cohesion = Cohesion,
                FrictionAngle = FrictionAngle,
                ShearStrengthAbovePhreaticLevelModel = ShearStrengthModelType.MohrCoulomb,
                ShearStrengthBelowPhreaticLevelModel = ShearStrengthModelType.MohrCoulomb,
                // Dilatancy equal to the friction angle: the kernel uses c and phi as given (no reduction for
                // non-associated flow).
                Dilatancy = FrictionAngle
            };
            Point2D[] points = new[]
            {
                new Point2D(-10, -10), new Point2D(30, -10), new Point2D(30, 0), new Point2D(10, 0), new Point2D(0, 10), new Point2D(-10, 10)
            }.Select(p => mirrored ? new Point2D(20 - p.X, p.Z) : p).ToArray();
            List<Curve> curves = points.Select((p, i) => new Curve { HeadPoint = p, EndPoint = points[(i + 1) % points.Length] }).ToList();
            var loop = new Loop { Curves = curves };
            var surface = new Surface { OuterLoop = loop };
            var stage = new ConstructionStage
            {
                SoilProfile = new SoilProfile
                {
                    Geometry = new Geometry { Left = -10, Right = 30, Bottom = -10, Points = points, Curves = curves, Loops = new List<Loop> { loop }, Surfaces = new List<Surface> { surface } },
                    SoilSurfaces = new List<SoilProfileSurface> { new SoilProfileSurface { Name = "Clay", Soil = soil, Surface = surface } }
                },
                WaterDefinition = WaterDefinition.WaterNet,
                // Phreatic line well below the bottom of the geometry: no pore pressures.
                Waternet = new Waternet { Name = "Dry", PhreaticLine = new HeadLine { Name = "Phreatic line", Points = new List<Point2D> { new Point2D(-10, -20), new Point2D(30, -20) } } }
            };
            var surfaceLine = new SurfaceLine();
            foreach (Point2D point in new[] { points[5], points[4], points[3], points[2] }.OrderBy(p => p.X))
            {
                surfaceLine.CharacteristicPoints.Add(new SurfaceLineCharacteristicPoint { GeometryPoint = point, CharacteristicPointType = CharacteristicPointType.None });
            }
            return new MacroStabilityInput
            {
                StabilityModel = new StabilityInput
                {
                    ModelOption = model,
                    SearchAlgorithm = SearchAlgorithm.Grid,
                    MaximumSliceWidth = 0.25,
                    Soils = new List<Soil> { soil },
                    ConstructionStages = new List<ConstructionStage> { stage }
                },
                PreprocessingInput = new PreprocessingInput
                {
                    PreConstructionStages = new List<PreConstructionStage> { new PreConstructionStage { SurfaceLine = surfaceLine } }
                }
            };
        }
    }
}
