using System;
using System.Collections.Generic;
using NUnit.Framework;
using Quarovan.Mathematics;
using Quarovan.Stability.Calculation.Inner;
using Quarovan.Stability.IO;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Tests.StabilityInner
{
    /// <summary>
    /// The inner stability kernel on one homogeneous slope: ground at z = 0 left of x = 10, a 1:2
    /// slope up to z = 5 at x = 20 and a crest at z = 5 to x = 40; one soil layer down to z = -10;
    /// no water. The slip circle has its centre at (12, 12) and is tangent to z = -1 (R = 13), so
    /// it enters the ground at x = 7 (z = 0) and leaves at x = 12 + sqrt(120) = 22.954 (z = 5).
    /// </summary>
    [TestFixture]
    public class InnerKernelTest
    {
        private const double XCentre = 12.0;
        private const double ZCentre = 12.0;
        private const double ZTangent = -1.0;
        private const double Radius = ZCentre - ZTangent;
        private const double Gamma = 18.0;

        /// <summary>
        /// Purely cohesive soil (c = 10, phi = 0): Bishop gives F = c * R * arc / (gamma * first
        /// moment of the sliding mass about the centre's x). Worked out here without slices by
        /// integrating the mass between surface and circle: arc = R * (angle from entry to exit).
        /// This gives F = 0.8842; the kernel's 50 slices may differ by 0.5 %.
        /// </summary>
        [Test]
        public void CohesiveSlipCircleMatchesMomentEquilibrium()
        {
            TInterfaceData data = CreateSlope(10.0, 0.0, TCalculationTypeSet.csBishop);
            double xEntry = 7.0;
            double xExit = XCentre + Math.Sqrt(120.0);
            double arc = Radius * (Math.Asin((xExit - XCentre) / Radius) - Math.Asin((xEntry - XCentre) / Radius));
            double moment = 0.0;
            int steps = 20000;
            double dx = (xExit - xEntry) / steps;
            for (int i = 0; i < steps; i++)
            {
                double x = xEntry + (i + 0.5) * dx;
                moment += Gamma * (Surface(x) - CircleBottom(x)) * (x - XCentre) * dx;
            }
            double expected = 10.0 * Radius * arc / moment;

            TDump dump = new TDump();
            new TStartCalculation().Calculate(data, dump);

            Assert.AreEqual(1, dump.MinimumCircles.Count);
            TCircleResult result = dump.MinimumCircles[0];
            Assert.AreEqual(XCentre, result.XCenterPoint, 1e-9);
            Assert.AreEqual(Radius, result.Radius, 1e-9);
            Assert.AreEqual(expected, result.StabilityFactor, 0.005 * expected);
        }

        /// <summary>
        /// c = 5, phi = 30 (dilatancy = phi): Bishop's simplified method, iterated here on 2000
        /// own slices: F = sum[(c b + W tan phi) / (cos a + sin a tan phi / F)] / sum[W sin a], with
        /// a the base inclination (sliding towards the toe), against the kernel's slices. Fellenius
        /// (no iteration: F = sum[c l + W cos a tan phi] / sum[W sin a]) gives a lower value.
        /// This gives Bishop 2.189 and Fellenius 2.025; the kernel's slices may differ by 0.5 %.
        /// </summary>
        [Test]
        public void FrictionalSlipCircleMatchesBishopAndFellenius()
        {
            double tanPhi = Math.Tan(30.0 * Math.PI / 180.0);
            double xEntry = 7.0;
            double xExit = XCentre + Math.Sqrt(120.0);
            int steps = 2000;
            double b = (xExit - xEntry) / steps;
            var weights = new List<double>();
            var sines = new List<double>();
            var cosines = new List<double>();
            for (int i = 0; i < steps; i++)
            {
                double x = xEntry + (i + 0.5) * b;
                weights.Add(Gamma * (Surface(x) - CircleBottom(x)) * b);
                // The mass slides to the left, so a base rising to the right drives.
                sines.Add((x - XCentre) / Radius);
                cosines.Add(Math.Sqrt(1.0 - sines[i] * sines[i]));
            }
            double driving = 0.0, fellenius = 0.0;
            for (int i = 0; i < steps; i++)
            {
                driving += weights[i] * sines[i];
                fellenius += 5.0 * b / cosines[i] + weights[i] * cosines[i] * tanPhi;
            }
            fellenius /= driving;
            double bishop = 1.0;
            for (int iteration = 0; iteration < 50; iteration++)
            {
                double resisting = 0.0;
                for (int i = 0; i < steps; i++)
                {
                    resisting += (5.0 * b + weights[i] * tanPhi) / (cosines[i] + sines[i] * tanPhi / bishop);
                }
                bishop = resisting / driving;
            }

            TDump bishopDump = new TDump();
            new TStartCalculation().Calculate(CreateSlope(5.0, 30.0, TCalculationTypeSet.csBishop), bishopDump);
            TDump felleniusDump = new TDump();
            new TStartCalculation().Calculate(CreateSlope(5.0, 30.0, TCalculationTypeSet.csFellenius), felleniusDump);

            Assert.AreEqual(bishop, bishopDump.MinimumCircles[0].StabilityFactor, 0.005 * bishop);
            Assert.AreEqual(fellenius, felleniusDump.MinimumCircles[0].StabilityFactor, 0.005 * fellenius);
            Assert.Less(fellenius, bishop);
        }

        /// <summary>
        /// The genetic search (centre X 8 to 16, centre Z 9 to 15, tangent -3 to 1) finds a circle
        /// at least as critical as the best of a 5 x 5 grid with 5 tangent lines over the same
        /// ranges, and dumps that circle with its factor.
        /// </summary>
        [Test]
        public void GeneticSearchFindsNoWorseCircleThanGrid()
        {
            TInterfaceData grid = CreateSlope(5.0, 30.0, TCalculationTypeSet.csBishop);
            grid.SlipCircleData = new TSlipCircleData
            {
                XLeftCenterPoint = 8, XRightCenterPoint = 16, XIntervalCount = 4,
                ZBottomCenterPoint = 9, ZTopCenterPoint = 15, ZIntervalCount = 4,
                BottomTangentZ = -3, TopTangentZ = 1, TangentIntervalCount = 4
            };
            TDump gridDump = new TDump();
            new TStartCalculation().Calculate(grid, gridDump);

            TInterfaceData genetic = CreateSlope(5.0, 30.0, TCalculationTypeSet.csBishop);
            genetic.SlipCircleData = grid.SlipCircleData;
            TCalculationOptions options = genetic.CalculationOptions;
            options.GeneticAlgorithm = true;
            genetic.CalculationOptions = options;
            genetic.GeneticAlgorithmOptions = new GeneticAlgorithmOptions { PopulationCount = 30, GenerationCount = 20, Seed = 1 };
            TDump geneticDump = new TDump();
            new TStartCalculation().Calculate(genetic, geneticDump);

            double gridMinimum = gridDump.MinimumCircles[0].StabilityFactor;
            TCircleResult best = geneticDump.MinimumCircles[0];
            Assert.LessOrEqual(best.StabilityFactor, gridMinimum + 1e-6);
            Assert.That(best.XCenterPoint, Is.InRange(8.0, 16.0));
            Assert.That(best.ZCenterPoint, Is.InRange(9.0, 15.0));
            Assert.That(best.ZCenterPoint - best.Radius, Is.InRange(-3.0, 1.0));
            TBishopSlipCirkel again = new TBishopSlipCirkel
            {
                InterfaceData = genetic, XCenterPoint = best.XCenterPoint, ZCenterPoint = best.ZCenterPoint, Radius = best.Radius
            };
            Assert.AreEqual(best.StabilityFactor, again.StabilityFactor, 1e-9);
        }

        /// <summary>
        /// Spencer on the same slip surface, given as a polyline of 41 points on the circle
        /// (entry to exit), lies within 2 % of Bishop's 2.189 for c = 5, phi = 30: for a circle both
        /// methods satisfy moment equilibrium and differ only in the inter-slice forces.
        /// </summary>
        [Test]
        public void SpencerOnCircularPlaneAgreesWithBishop()
        {
            double angleEntry = Math.Asin((7.0 - XCentre) / Radius);
            double angleExit = Math.Asin(Math.Sqrt(120.0) / Radius);
            var points = new TPoints[41];
            for (int i = 0; i < points.Length; i++)
            {
                double angle = angleEntry + i * (angleExit - angleEntry) / (points.Length - 1);
                points[i] = new TPoints(XCentre + Radius * Math.Sin(angle), ZCentre - Radius * Math.Cos(angle));
            }
            TInterfaceData data = CreateSlope(5.0, 30.0, TCalculationTypeSet.csSpencer);
            data.SpencerPlaneData = new TSpencerPlaneData { NumberofIntervals = 0, BottomLine = points, Topline = points };
            TDump dump = new TDump();
            new TStartCalculation().Calculate(data, dump);
            Assert.AreEqual(2.189, dump.SpencerResults[0].StabilityFactor, 0.02 * 2.189);
        }

        /// <summary>
        /// The kernel's error paths: a centre inside the geometry is no valid circle (factor
        /// 9999.999); a soil without strength gives no resisting moment (factor 1001 and a note);
        /// a point without soil raises EDSoilError; a model type without algorithm is refused.
        /// </summary>
        [Test]
        public void ErrorPaths()
        {
            TBishopSlipCirkel inGeometry = new TBishopSlipCirkel
            {
                InterfaceData = CreateSlope(10.0, 0.0, TCalculationTypeSet.csBishop),
                XCenterPoint = 30.0, ZCenterPoint = 4.0, Radius = 3.0
            };
            Assert.AreEqual(9999.999, inGeometry.StabilityFactor, 1e-9);

            // Soil without strength (c = 0, phi = 0) has no resisting moment; it is logged too.
            LogManager.Clear();
            TBishopSlipCirkel noStrength = new TBishopSlipCirkel
            {
                InterfaceData = CreateSlope(0.0, 0.0, TCalculationTypeSet.csBishop),
                XCenterPoint = XCentre, ZCenterPoint = ZCentre, Radius = Radius
            };
            Assert.AreEqual(1001.0, noStrength.StabilityFactor, 1e-9);
            StringAssert.Contains("Resisting moment too small.", noStrength.CalculationNote);
            Assert.IsTrue(LogManager.Messages.Exists(m => m.MessageType == LogMessageType.Error && m.Message == "Resisting moment too small"));

            TInterfaceData noSoil = CreateSlope(10.0, 0.0, TCalculationTypeSet.csBishop);
            noSoil.InterfaceCalls.SetSoilNumberFromPointDelegate((x, z) => -999);
            Assert.Throws<EDSoilError>(() => new TStartCalculation().Calculate(noSoil, new TDump()));

            Assert.Throws<NotSupportedException>(() =>
                new TStartCalculation().Calculate(CreateSlope(10.0, 0.0, TCalculationTypeSet.csBishopProb), new TDump()));
        }

        /// <summary>
        /// FORM's input check: a normal variable (code 1) whose parameter VP[4] is 0 (it must lie in
        /// (0, 1e6]) is refused with 121000, also when its mean is valid, and the search is not run.
        /// </summary>
        [Test]
        public void FormRefusesInvalidParameterWithValidMean()
        {
            var form = new TDForm4();
            form.GG = (int n, double[] x, double theta, ref int error, ref double z) => { error = 0; z = 3.0 - x[0]; };
            double[][] vp = new double[8][];
            for (int i = 0; i < vp.Length; i++)
            {
                vp[i] = new double[1];
            }
            double[][] cov = { new[] { 1.0 } };
            double[][] eivec = { new[] { 1.0 } };
            double stuurpar = 0.0, beta = 0.0;
            double[] x = new double[1], u = new double[1], zes = new double[3];
            int ierror = 0, izs = 0;
            form.FORM4(1, new[] { 1 }, new[] { 1.0 }, new[] { 1.0 }, ref vp, ref cov, 1, eivec, 1, ref stuurpar, ref beta, ref x, ref u, ref zes, ref ierror, ref izs);
            Assert.AreEqual(121000, ierror);
        }

        private static double Surface(double x)
        {
            return x <= 10.0 ? 0.0 : x >= 20.0 ? 5.0 : 0.5 * (x - 10.0);
        }

        private static double CircleBottom(double x)
        {
            return ZCentre - Math.Sqrt(Radius * Radius - (x - XCentre) * (x - XCentre));
        }

        /// <summary>
        /// The interface data as the stability model hands it over: geometry, one soil, a dry
        /// waternet, a one-centre grid with one tangent line, and the geometry queries as
        /// delegates.
        /// </summary>
        private static TInterfaceData CreateSlope(double cohesion, double phi, TCalculationTypeSet calculationType)
        {
            var data = new TInterfaceData();
            data.SurfaceLine = new[] { new TPoints(0, 0), new TPoints(10, 0), new TPoints(20, 5), new TPoints(40, 5) };
            data.GeometryPoints = data.SurfaceLine;
            data.Layers = new[]
            {
                new TLayerRecord
                {
                    LayerNumber = 0, MaterialNumber = 0,
                    Layerpoints = new List<TPoints> { new TPoints(0, -10), new TPoints(40, -10), new TPoints(40, 5), new TPoints(20, 5), new TPoints(10, 0), new TPoints(0, 0) }
                }
            };
            data.StabSoilData = new[]
            {
                new TStabSoilData
                {
                    Name = "Clay", MaterialStrength = TMatStrengthTypeSet.mstCphi, GamDry = Gamma, GamWet = Gamma,
                    Cohesion = cohesion, Phi = phi, Dilatancy = phi
                }
            };
            data.DegreeOfConsolidationSoil = new[] { new[] { 100.0 } };
            data.DegreeOfConsolidationLoads = new double[0];
            var waternet = new TWaternet
            {
                WaternetName = "dry", GammaWater = 9.81, PhreaticLineNumber = -1,
                PLLines = new TPoints[0][], Waterlines = new TWaterLineRecord[0]
            };
            data.Waternets = new[] { waternet };
            data.CurrentWaternet = waternet;
            data.UniformLoad = new TUniformLoad[0];
            data.LineLoad = new TLineLoad[0];
            data.Geotextiles = new TGeotextiles[0];
            data.Nail = new TNail[0];
            data.ForbiddenLines = new TForbiddenLine[0];
            data.Stresstable = new TStressTable[0];
            data.Earthquake = new TEarthquakeData { DegreeOfConsolidation = new double[2] };
            data.ModelData = new TModelData { CalcType = calculationType, DefaultStrength = TMatStrengthTypeSet.mstCphi };
            data.ZoneData = new TZoneData { StabilitySide = TStabilitySideSet.RightSide };
            data.CalculationOptions = new TCalculationOptions { StriveSlice = 50, StartValueSafetyFactor = 1.0 };
            data.SlipCircleData = new TSlipCircleData
            {
                XLeftCenterPoint = XCentre, XRightCenterPoint = XCentre, ZBottomCenterPoint = ZCentre, ZTopCenterPoint = ZCentre,
                BottomTangentX = XCentre, TopTangentX = XCentre, BottomTangentZ = ZTangent, TopTangentZ = ZTangent
            };
            // Geometry queries: one soil (0) and one layer (0) below the surface, none above it.
            data.InterfaceCalls.SetSoilNumberFromPointDelegate((x, z) => z <= Surface(x) && z >= -10 ? 0 : -999);
            data.InterfaceCalls.SetLayerNumberFromPointDelegate((x, z) => z <= Surface(x) && z >= -10 ? 0 : -999);
            data.InterfaceCalls.SetGetZTopFromLayersDelegate((x, z) => new[] { Surface(x) });
            data.InterfaceCalls.SetGetZBottomFromLayerDelegate((x, z) => -10.0);
            return data;
        }
    }
}
