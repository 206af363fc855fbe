/*
 * Tests PipingCalculatorWti2017 on the tutorial surface line from FactoryForSurfaceLineTests and a
 * profile with one sand layer from FactoryForSoilProfileTests. Each test sets the soil's
 * AbovePhreaticLevel and BelowPhreaticLevel and the location's HeadPl3 and PolderLevel, and builds
 * a calculator from a fresh dike's GaugePLLines and Gauges. It then calls CalculatePipingFactor or
 * CalculateDesignAtPoint and checks the result, along with the uplift, heave and critical-head
 * values the calculator exposes afterwards. The surface line, dike and locations are disposed by
 * using blocks when each test ends.
 */
using Quarovan.Dam.Data;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geometry;
using NUnit.Framework;
using Quarovan.Geotechnics.TestUtils;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class PipingCalculatorWti2017Test
    {

        [Test]
        [Category("Work_In_Progress")]
        public void CanCalculateThePipingFactorUsingWti2017NoUplift()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            {
                using (var dike = new Dike())
                {
                    using (var location = new Location())
                    {
                        // The sand layer's AbovePhreaticLevel and BelowPhreaticLevel are set to 20
                        // and 22 here, higher than the 11 and 12 used by the other tests.
                        var soilProfile = FactoryForSoilProfileTests.CreatePipingSellmeijerProfileWithOneSandlayer();
                        soilProfile.Layers[0].Soil.AbovePhreaticLevel = 20;
                        soilProfile.Layers[0].Soil.BelowPhreaticLevel = 22;

                        var modelParameter = new ModelParametersForPLLines();
                        var pipingCalculator = new PipingCalculatorWti2017(modelParameter, 1, dike.GaugePLLines, dike.Gauges, 1.0);

                        location.HeadPl3 = 1; // HeadPL3 == waterlevel == pl3 level
                        location.PolderLevel = -1; // PolderLevel not neccesarily -1 by definition, but this defines reference level
                        // The inner dike toe and the inside surface level are both put at -0.5, so
                        // the ground behind the dike lies 0.5 above the -1 polder level, and the
                        // expected piping factor for this setup is 90.
                        surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z = -0.5;
                        surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelInside).Z = -0.5;
                        var pipingFactor = pipingCalculator.CalculatePipingFactor(location, surfaceLine, soilProfile, 1.0);

                        const double expectedPipingFactor = 90;
                        Assert.AreEqual(expectedPipingFactor, pipingFactor);
                    }
                }
            }
        }


        [Test]
        [Category("Work_In_Progress")]
        public void CanCalculateThePipingFactorUsingWti2017()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            {
                using (var dike = new Dike())
                {
                    using (var location = new Location())
                    {
                        var soilProfile = FactoryForSoilProfileTests.CreatePipingSellmeijerProfileWithOneSandlayer();
                        soilProfile.Layers[0].Soil.AbovePhreaticLevel = 11;
                        soilProfile.Layers[0].Soil.BelowPhreaticLevel = 12;

                        // DampingFactorPL4 is set to 0 here, while the no-uplift test keeps the
                        // value of a new ModelParametersForPLLines.
                        var modelParameter = new ModelParametersForPLLines() {DampingFactorPL4 = 0};
                        var pipingCalculator = new PipingCalculatorWti2017(modelParameter, 1, dike.GaugePLLines, dike.Gauges, 1.0);

                        location.HeadPl3 = 1; // HeadPL3 == waterlevel == pl3 level
                        location.PolderLevel = -1; // PolderLevel not neccesarily -1 by definition, but this defines reference level
                        var pipingFactor = pipingCalculator.CalculatePipingFactor(location, surfaceLine, soilProfile, 1.0);


                        // UpliftLocationAndResult, HeaveFactor and HCritical are read after
                        // CalculatePipingFactor, the only call made on this calculator, so the
                        // test relies on that call having set them.
                        Assert.AreEqual(0.44648318, pipingCalculator.UpliftLocationAndResult.UpliftFactor, 0.000001);
                        // Heave: the exit head 1 (PL3) over PL1 at -0.5 through 2 m of cover is a
                        // gradient of 0.75 against the critical 0.5.
                        Assert.AreEqual(0.5 / 0.75, pipingCalculator.HeaveFactor, 0.000001);
                        // CalculatePipingFactor returns a nullable value, so it is checked for
                        // null before Value is read. It is expected to equal HCritical, both
                        // 4.330878191715268 to six decimals.
                        Assert.IsNotNull(pipingFactor);
                        Assert.AreEqual(4.330878191715268, pipingFactor.Value, 0.000001);
                        Assert.AreEqual(4.330878191715268, pipingCalculator.HCritical, 0.000001);
                    }
                }
            }
        }

        [Test]
        public void DesignAtAPointBeyondTheExitPointIsMadeAtThatPoint()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            using (var dike = new Dike())
            using (var location = new Location())
            {
                var soilProfile = FactoryForSoilProfileTests.CreatePipingSellmeijerProfileWithOneSandlayer();
                soilProfile.Layers[0].Soil.AbovePhreaticLevel = 11;
                soilProfile.Layers[0].Soil.BelowPhreaticLevel = 12;
                var modelParameter = new ModelParametersForPLLines {DampingFactorPL4 = 0};
                // The second constructor argument is 10 here instead of 1, and only the piping
                // length of the design is checked.
                var pipingCalculator = new PipingCalculatorWti2017(modelParameter, 10, dike.GaugePLLines, dike.Gauges, 1.0);
                location.HeadPl3 = 1;
                location.PolderLevel = -1;

                // The exit point is the inner dike toe at X 50.5; the design is asked at X 55.
                var design = pipingCalculator.CalculateDesignAtPoint(location, surfaceLine, soilProfile, 1.0, new GeometryPoint(55, 0, 0));

                Assert.IsNotNull(design);
                // The expected length is the distance from the 50.5 exit point to the point asked
                // for: 55 - 50.5 = 4.5.
                Assert.AreEqual(55 - 50.5, design.PipingLengthFromToe, 1e-6);
            }
        }

        [Test]
        [Ignore("Following test is derived PipingCalculatorSellmeijerTest and should be revised for PipingCalculatorWti2017")]
        public void CanCalculatePipingDesignUsingWti2017()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            { 
                using (var dike = new Dike())
                {
                    using (var locationMain = new Location())
                    {
                        using (var locationUpliftCase = new Location())
                        {
                            var soilProfile = FactoryForSoilProfileTests.CreatePipingDesignSellmeijerDesign();
                        var modelParameter = new ModelParametersForPLLines {DampingFactorPL4 = 0};
                        var pipingCalculator = new PipingCalculatorWti2017(modelParameter, 2, dike.GaugePLLines, dike.Gauges, 1.0);
                        // IsHydraulicShortcut is switched on before either calculation runs.
                        pipingCalculator.IsHydraulicShortcut = true;

                        var exitPoint = new GeometryPoint(55, 0, 0);
                        // The piping factor is calculated on locationMain first and its result is
                        // not kept. The design is then asked for on the separate
                        // locationUpliftCase at X 55, with 4.0 instead of 1.0 as the fourth
                        // argument.
                        pipingCalculator.CalculatePipingFactor(locationMain, surfaceLine, soilProfile, 4.0);
                        var actualDesign = pipingCalculator.CalculateDesignAtPoint(locationUpliftCase, surfaceLine, soilProfile, 4.0, exitPoint);

                        // The expected piping length of 4.5 equals 55 - 50.5 as in the previous
                        // test, and both values are compared within 0.01.
                        var expectedDesign = new PipingDesign(4.5, 9.772);

                        Assert.AreEqual(expectedDesign.PipingLengthFromToe, actualDesign.PipingLengthFromToe, 0.01);
                        Assert.AreEqual(expectedDesign.ShoulderHeightFromToe, actualDesign.ShoulderHeightFromToe, 0.01);
                            }
                    }
                }

            }
        }
    }
}
