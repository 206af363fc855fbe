/*
 * Checks the Sellmeijer four-forces piping calculator with NUnit. Two tests build a tutorial
 * surface line, a one-sand-layer profile and default dike and location objects, run
 * CalculatePipingFactor and compare the result with reference numbers. A third test feeds fixed
 * argument sets to the static CalculateHCritical. The using blocks dispose the surface line, dike
 * and location when each test ends.
 */
namespace Quarovan.Dam.Tests
{
    using Quarovan.Dam.Data;
    using Quarovan.Dam.Forms;
    using Quarovan.Geometry;
    using Quarovan.Geotechnics.Soils;
    using Quarovan.Geotechnics.SurfaceLines;
    using Quarovan.Geotechnics.TestUtils;
    using NUnit.Framework;

    [TestFixture]
    public class PipingCalculatorSellmeijer4ForcesTest
    {
        [Test]
        public void CanCalculateThePipingFactorUsingSellmeijer4ForcesNoUplift()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            using (var dike = new Dike())
            using (var location = new Location())
            {
                // Only the first layer's soil is changed: its weights above and below the phreatic
                // level are set to 20.0 and 22.0 before the calculator reads the profile.
                SoilProfile1D soilProfile = FactoryForSoilProfileTests.CreatePipingSellmeijerProfileWithOneSandlayer();
                soilProfile.Layers[0].Soil.AbovePhreaticLevel = 20.0;
                soilProfile.Layers[0].Soil.BelowPhreaticLevel = 22.0;

                ModelParametersForPLLines modelParameters = new ModelParametersForPLLines();
                PipingCalculatorSellmeijer4Forces calculator = new PipingCalculatorSellmeijer4Forces(modelParameters, 1.0, dike.GaugePLLines, dike.Gauges, 1.0);

                // HeadPl3 and PolderLevel are both -1.0. The expected factor of 90.0 is compared
                // exactly, with no tolerance.
                location.HeadPl3 = -1.0;
                location.PolderLevel = -1.0;
                double? pipingFactor = calculator.CalculatePipingFactor(location, surfaceLine, soilProfile, 1.0);
                double expectedPipingFactor = 90.0;
                Assert.AreEqual(expectedPipingFactor, pipingFactor);
            }
        }

        [Test]
        public void CanCalculateThePipingFactorUsingSellmeijer4Forces()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            using (var dike = new Dike())
            using (var location = new Location())
            {
                SoilProfile1D soilProfile = FactoryForSoilProfileTests.CreatePipingSellmeijerProfileWithOneSandlayer();

                // Unlike the first test, DampingFactorPL4 is set to zero and the location keeps
                // its default heads.
                var modelParameters = new ModelParametersForPLLines { DampingFactorPL4 = 0.0 };
                var calculator = new PipingCalculatorSellmeijer4Forces(modelParameters, 1.0, dike.GaugePLLines, dike.Gauges, 1.0);

                double? pipingFactor = calculator.CalculatePipingFactor(location, surfaceLine, soilProfile, 1.0);
                Assert.IsNotNull(pipingFactor);
                Assert.AreEqual(11.89911745898847, pipingFactor.Value, 0.000001);
            }
        }

        [Test]
        public void CanCalculateHCritical()
        {
            // Get hC example 1
            double hCritical = PipingCalculatorSellmeijer4Forces.CalculateHCritical(0.25, 41, 180, 15, 7E-5, 3, 1.33E-6);
            Assert.AreEqual(2.7579664, hCritical, 1E-6);

            // Across the five cases the first, second, sixth and seventh arguments stay fixed.
            // With the others held equal, raising the fourth argument from 15 to 20 lifts the
            // result from 2.7579664 to 3.650076587, and raising it to 60 gives 10.705479854.
            hCritical = PipingCalculatorSellmeijer4Forces.CalculateHCritical(0.25, 41, 260, 15, 1.3E-4, 3, 1.33E-6);
            Assert.AreEqual(3.184432652, hCritical, 1E-6);

            hCritical = PipingCalculatorSellmeijer4Forces.CalculateHCritical(0.25, 41, 180, 20, 7E-5, 3, 1.33E-6);
            Assert.AreEqual(3.650076587, hCritical, 1E-6);

            hCritical = PipingCalculatorSellmeijer4Forces.CalculateHCritical(0.25, 41, 260, 20, 1.3E-4, 3, 1.33E-6);
            Assert.AreEqual(4.21525807, hCritical, 1E-6);

            hCritical = PipingCalculatorSellmeijer4Forces.CalculateHCritical(0.25, 41, 180, 60, 7E-5, 3, 1.33E-6);
            Assert.AreEqual(10.705479854, hCritical, 1E-6);
        }
    }
}
