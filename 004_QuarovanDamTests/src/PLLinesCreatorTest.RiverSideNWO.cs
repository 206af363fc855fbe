/*
 * Checks how PLLinesCreator builds the PL1 line for a simple dike with an NWO on the river side,
 * with river water above, below and within the NWO, under the MakeEmpty and None phreatic
 * adaptions. Each test makes a fresh creator and sets its water levels, damping factors, soil
 * profile, surface line, adaption and polder level. It then calls CreatePLLineByExpertKnowledge
 * for PL1 with DamType.Simple and asserts the point count and the X and Z of every point to within
 * 0.0001. Where a property is set twice, the later assignment is the one in place when the line is
 * created.
 */
using System;
using Quarovan.Dam.Data;
using Quarovan.Geometry;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.TestUtils;
using KellermanSoftware.CompareNetObjects;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    public partial class PLLinesCreatorTest
    {
        #region Test methods

         #region Test PL1
        /// <summary>
        /// River water above the NWO with MakeEmpty: the low river level of 1.0 is the water level
        /// the asserts expect at the river end, and the six expected points are identical to those
        /// of the None test with the same levels further down.
        /// </summary>
        [Test]
        public void CreateSimplePL1ForSurfaceWithEmptyNWORiverSideWaterAboveNWO()
        {
            // The surface line is disposable, so the using block releases it only after every
            // assert below has run.
            using (var surfaceLineSimpleDike = CreateSurfacelineSimpleDikeWithNWOAtRiverSide())
            {
                // Each test creates its own creator, so settings made here do not carry over into
                // other tests.
                var simplePLLinesCreator = new PLLinesCreator();
                Assert.IsNotNull(simplePLLinesCreator);
                // This complex profile is replaced by the clay-sand-clay-sand profile assigned a
                // few lines down, before the line is created.
                simplePLLinesCreator.SoilProfile = FactoryForSoilProfileTests.CreateComplexProfile();
                //river waterlevels
                simplePLLinesCreator.WaterLevelRiverHigh = 4.0;
                // With IsUseLowWaterLevel true the asserts expect the line to start at the low
                // level: point 0 has Z 1.0, not the high level 4.0.
                simplePLLinesCreator.WaterLevelRiverLow = 1.0;
                simplePLLinesCreator.IsUseLowWaterLevel = true;
                // set some other values.
                simplePLLinesCreator.ModelParametersForPLLines.DampingFactorPL3 = 0.3;
                // The PL3 and PL4 damping factors are set even though only PL1 is requested and
                // asserted.
                simplePLLinesCreator.ModelParametersForPLLines.DampingFactorPL4 = 0.4;
                simplePLLinesCreator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();
                simplePLLinesCreator.SurfaceLine = surfaceLineSimpleDike;
                // MakeEmpty is the adaption under test in the first three tests; the last two use
                // None with otherwise similar inputs.
                simplePLLinesCreator.NWOPhreaticAdaption = PhreaticAdaptionType.MakeEmpty;
                // The polder level is set relative to the dike toe at the polder side, 1.5 below
                // it, so it follows whatever height the surface line gives that point.
                simplePLLinesCreator.WaterLevelPolder =
                    simplePLLinesCreator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z - 1.5;

                // The same third argument, 0.02, is passed in every test in this file.
                PLLine pl1 = simplePLLinesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Simple, 0.02);
                // Expected path: level at 1.0 from X 0 to 12, rising to 3.5 at X 20, falling to
                // 2.5 at X 25 and -0.1 at X 30, then level to X 100.
                Assert.AreEqual(6, pl1.Points.Count);
                Assert.AreEqual(0, pl1.Points[0].X, 0.0001);
                Assert.AreEqual(1, pl1.Points[0].Z, 0.0001);
                Assert.AreEqual(12, pl1.Points[1].X, 0.0001);
                Assert.AreEqual(1, pl1.Points[1].Z, 0.0001);
                Assert.AreEqual(20, pl1.Points[2].X, 0.0001);
                Assert.AreEqual(3.5, pl1.Points[2].Z, 0.0001);
                Assert.AreEqual(25, pl1.Points[3].X, 0.0001);
                Assert.AreEqual(2.5, pl1.Points[3].Z, 0.0001);
                Assert.AreEqual(30, pl1.Points[4].X, 0.0001);
                Assert.AreEqual(-0.1, pl1.Points[4].Z, 0.0001);
                Assert.AreEqual(100, pl1.Points[5].X, 0.0001);
                Assert.AreEqual(-0.1, pl1.Points[5].Z, 0.0001);
            }
        }

        /// <summary>
        /// River water below the NWO with MakeEmpty: the high level is -3.0 and the low level is
        /// -4.0, and the low level is the one expected at the river end.
        /// </summary>
        [Test]
        public void CreateSimplePL1ForSurfaceWithEmptyNWORiverSideWaterBelowNWO()
        {
            using (var surfaceLineSimpleDike = CreateSurfacelineSimpleDikeWithNWOAtRiverSide())
            {
                var simplePLLinesCreator = new PLLinesCreator();
                Assert.IsNotNull(simplePLLinesCreator);
                simplePLLinesCreator.SoilProfile = FactoryForSoilProfileTests.CreateComplexProfile();
                //river waterlevels
                simplePLLinesCreator.WaterLevelRiverHigh = -3.0;
                simplePLLinesCreator.WaterLevelRiverLow = -4.0;
                simplePLLinesCreator.IsUseLowWaterLevel = true;
                // set some other values.
                simplePLLinesCreator.ModelParametersForPLLines.DampingFactorPL3 = 0.3;
                simplePLLinesCreator.ModelParametersForPLLines.DampingFactorPL4 = 0.4;
                simplePLLinesCreator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();
                simplePLLinesCreator.SurfaceLine = surfaceLineSimpleDike;
                // Lowers the first surface point to -4.0, equal to WaterLevelRiverLow, before the
                // line is built; this edits the surface line object the creator now holds.
                simplePLLinesCreator.SurfaceLine.Geometry.Points[0].Z = -4.0;
                simplePLLinesCreator.NWOPhreaticAdaption = PhreaticAdaptionType.MakeEmpty;
                // This polder level sits 5.5 below the dike toe, which is deeper than the 1.5 used
                // when the water stands above the NWO.
                simplePLLinesCreator.WaterLevelPolder =
                    simplePLLinesCreator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                                                    CharacteristicPointType.DikeToeAtPolder).Z - 5.5;

                PLLine pl1 = simplePLLinesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Simple, 0.02);
                // Expected path: starts at -4 at X 0, rises to -0.1 at X 10, drops to -3.5 at X
                // 20, then stays at -4.5 from X 25 to 100.
                Assert.AreEqual(6, pl1.Points.Count);
                Assert.AreEqual(0, pl1.Points[0].X, 0.0001);
                Assert.AreEqual(-4, pl1.Points[0].Z, 0.0001);
                Assert.AreEqual(10, pl1.Points[1].X, 0.0001);
                Assert.AreEqual(-0.1, pl1.Points[1].Z, 0.0001);
                Assert.AreEqual(20, pl1.Points[2].X, 0.0001);
                Assert.AreEqual(-3.5, pl1.Points[2].Z, 0.0001);
                Assert.AreEqual(25, pl1.Points[3].X, 0.0001);
                Assert.AreEqual(-4.5, pl1.Points[3].Z, 0.0001);
                Assert.AreEqual(30, pl1.Points[4].X, 0.0001);
                Assert.AreEqual(-4.5, pl1.Points[4].Z, 0.0001);
                Assert.AreEqual(100, pl1.Points[5].X, 0.0001);
                Assert.AreEqual(-4.5, pl1.Points[5].Z, 0.0001);
            }
        }

        /// <summary>
        /// River water within the NWO with MakeEmpty: the high and low levels are both -0.5, so
        /// IsUseLowWaterLevel does not change the starting level here.
        /// </summary>
        [Test]
        public void CreateSimplePL1ForSurfaceWithEmptyNWORiverSideWaterInNWO()
        {
            using (var surfaceLineSimpleDike = CreateSurfacelineSimpleDikeWithNWOAtRiverSide())
            {
                var simplePLLinesCreator = new PLLinesCreator();
                Assert.IsNotNull(simplePLLinesCreator);
                simplePLLinesCreator.SoilProfile = FactoryForSoilProfileTests.CreateComplexProfile();
                //river waterlevels
                simplePLLinesCreator.WaterLevelRiverHigh = -0.5;
                simplePLLinesCreator.WaterLevelRiverLow = -0.5;
                simplePLLinesCreator.IsUseLowWaterLevel = true;
                // set some other values.
                simplePLLinesCreator.ModelParametersForPLLines.DampingFactorPL3 = 0.3;
                simplePLLinesCreator.ModelParametersForPLLines.DampingFactorPL4 = 0.4;
                simplePLLinesCreator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();
                simplePLLinesCreator.SurfaceLine = surfaceLineSimpleDike;
                // The first surface point is lowered to -3.0, which puts it below the river level
                // of -0.5.
                simplePLLinesCreator.SurfaceLine.Geometry.Points[0].Z = -3.0;
                // This polder level, 0.5 below the toe, is overwritten two lines further on by a
                // value 1.5 below the toe, so only the second value reaches
                // CreatePLLineByExpertKnowledge.
                simplePLLinesCreator.WaterLevelPolder =
                    simplePLLinesCreator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z - 0.5;
                simplePLLinesCreator.NWOPhreaticAdaption = PhreaticAdaptionType.MakeEmpty;
                simplePLLinesCreator.WaterLevelPolder =
                    simplePLLinesCreator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z - 1.5;

                PLLine pl1 = simplePLLinesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Simple, 0.02);
                // Eleven points, five more than in the other tests. The line holds at -0.5 up to X
                // 4.1667, passes (5.40443, -0.41443), stays at -1.01 from X 6 to 8, and climbs
                // through (8.829, -0.181) to -0.1 at X 10. It then falls to -1.0 at X 20 and stays
                // at -1.5 from X 25 on.
                Assert.AreEqual(11, pl1.Points.Count);
                Assert.AreEqual(0, pl1.Points[0].X, 0.0001);
                Assert.AreEqual(-0.5, pl1.Points[0].Z, 0.0001);
                Assert.AreEqual(4.16666667, pl1.Points[1].X, 0.0001);
                Assert.AreEqual(-0.5, pl1.Points[1].Z, 0.0001);
                Assert.AreEqual(5.40443, pl1.Points[2].X, 0.0001);
                Assert.AreEqual(-0.41443, pl1.Points[2].Z, 0.0001);
                Assert.AreEqual(6, pl1.Points[3].X, 0.0001);
                Assert.AreEqual(-1.01, pl1.Points[3].Z, 0.0001);
                Assert.AreEqual(8, pl1.Points[4].X, 0.0001);
                Assert.AreEqual(-1.01, pl1.Points[4].Z, 0.0001);
                Assert.AreEqual(8.829, pl1.Points[5].X, 0.0001);
                Assert.AreEqual(-0.181, pl1.Points[5].Z, 0.0001);
                Assert.AreEqual(10, pl1.Points[6].X, 0.0001);
                Assert.AreEqual(-0.1, pl1.Points[6].Z, 0.0001);
                Assert.AreEqual(20, pl1.Points[7].X, 0.0001);
                Assert.AreEqual(-1.0, pl1.Points[7].Z, 0.0001);
                Assert.AreEqual(25, pl1.Points[8].X, 0.0001);
                Assert.AreEqual(-1.5, pl1.Points[8].Z, 0.0001);
                Assert.AreEqual(30, pl1.Points[9].X, 0.0001);
                Assert.AreEqual(-1.5, pl1.Points[9].Z, 0.0001);
                Assert.AreEqual(100, pl1.Points[10].X, 0.0001);
                Assert.AreEqual(-1.5, pl1.Points[10].Z, 0.0001);
            }
        }

        /// <summary>
        /// In this test the NWO is defined by the surface line.
        /// </summary>
        [Test]
        public void CreateSimplePL1ForSurfaceWithNormalNWORiverSideWaterAboveNWO()
        {
            // Same dike, profile and river levels as the first MakeEmpty test; only the adaption
            // differs.
            using (var surfaceLineSimpleDike = CreateSurfacelineSimpleDikeWithNWOAtRiverSide())
            {
                // The variable name differs from the tests above, but it holds the same
                // PLLinesCreator type, set up in the same order.
                var dikStabilityPLLinesInputModel = new PLLinesCreator();
                Assert.IsNotNull(dikStabilityPLLinesInputModel);
                dikStabilityPLLinesInputModel.SoilProfile = FactoryForSoilProfileTests.CreateComplexProfile();
                //river waterlevels
                dikStabilityPLLinesInputModel.WaterLevelRiverHigh = 4.0;
                dikStabilityPLLinesInputModel.WaterLevelRiverLow = 1.0;
                dikStabilityPLLinesInputModel.IsUseLowWaterLevel = true;
                // set some other values.
                dikStabilityPLLinesInputModel.ModelParametersForPLLines.DampingFactorPL3 = 0.3;
                dikStabilityPLLinesInputModel.ModelParametersForPLLines.DampingFactorPL4 = 0.4;
                dikStabilityPLLinesInputModel.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();
                dikStabilityPLLinesInputModel.SurfaceLine = surfaceLineSimpleDike;
                // None is the adaption under test here and in the next test, in place of
                // MakeEmpty.
                dikStabilityPLLinesInputModel.NWOPhreaticAdaption = PhreaticAdaptionType.None;
                dikStabilityPLLinesInputModel.WaterLevelPolder =
                    dikStabilityPLLinesInputModel.SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                                                    CharacteristicPointType.DikeToeAtPolder).Z - 1.5;

                PLLine pl1 = dikStabilityPLLinesInputModel.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Simple, 0.02);
                // The six expected points are identical to those of the first MakeEmpty test, so
                // with river water above the NWO both adaptions must produce the same PL1.
                Assert.AreEqual(6, pl1.Points.Count);
                Assert.AreEqual(0, pl1.Points[0].X, 0.0001);
                Assert.AreEqual(1, pl1.Points[0].Z, 0.0001);
                Assert.AreEqual(12, pl1.Points[1].X, 0.0001);
                Assert.AreEqual(1, pl1.Points[1].Z, 0.0001);
                Assert.AreEqual(20, pl1.Points[2].X, 0.0001);
                Assert.AreEqual(3.5, pl1.Points[2].Z, 0.0001);
                Assert.AreEqual(25, pl1.Points[3].X, 0.0001);
                Assert.AreEqual(2.5, pl1.Points[3].Z, 0.0001);
                Assert.AreEqual(30, pl1.Points[4].X, 0.0001);
                Assert.AreEqual(-0.1, pl1.Points[4].Z, 0.0001);
                Assert.AreEqual(100, pl1.Points[5].X, 0.0001);
                Assert.AreEqual(-0.1, pl1.Points[5].Z, 0.0001);
            }
        }

        [Test]
        public void CreateSimplePL1ForSurfaceWithNormalNWORiverSideWaterBelowNWO()
        {
            // River water below the NWO with None: the low level is -5.0, one metre lower than in
            // the MakeEmpty test with water below the NWO.
            using (var surfaceLineSimpleDike = CreateSurfacelineSimpleDikeWithNWOAtRiverSide())
            {
                var dikStabilityPLLinesInputModel = new PLLinesCreator();
                Assert.IsNotNull(dikStabilityPLLinesInputModel);
                dikStabilityPLLinesInputModel.SoilProfile = FactoryForSoilProfileTests.CreateComplexProfile();
                //river waterlevels
                dikStabilityPLLinesInputModel.WaterLevelRiverHigh = -3.0;
                dikStabilityPLLinesInputModel.WaterLevelRiverLow = -5.0;
                dikStabilityPLLinesInputModel.IsUseLowWaterLevel = true;
                // set some other values.
                dikStabilityPLLinesInputModel.ModelParametersForPLLines.DampingFactorPL3 = 0.3;
                dikStabilityPLLinesInputModel.ModelParametersForPLLines.DampingFactorPL4 = 0.4;
                dikStabilityPLLinesInputModel.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();
                dikStabilityPLLinesInputModel.SurfaceLine = surfaceLineSimpleDike;
                // The first surface point is lowered to -5.0 to match the low river level, just as
                // the MakeEmpty case lowers it to -4.0.
                dikStabilityPLLinesInputModel.SurfaceLine.Geometry.Points[0].Z = -5.0;
                dikStabilityPLLinesInputModel.NWOPhreaticAdaption = PhreaticAdaptionType.None;
                // The polder level is again 5.5 below the dike toe, matching the MakeEmpty test
                // with water below the NWO.
                dikStabilityPLLinesInputModel.WaterLevelPolder =
                    dikStabilityPLLinesInputModel.SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                                                    CharacteristicPointType.DikeToeAtPolder).Z - 5.5;

                PLLine pl1 = dikStabilityPLLinesInputModel.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Simple, 0.02);
                // Apart from point 0, which now starts at -5 instead of -4, the expected points
                // match the MakeEmpty test with water below the NWO: -0.1 at X 10, -3.5 at X 20
                // and -4.5 from X 25 to 100.
                Assert.AreEqual(6, pl1.Points.Count);
                Assert.AreEqual(0, pl1.Points[0].X, 0.0001);
                Assert.AreEqual(-5, pl1.Points[0].Z, 0.0001);
                Assert.AreEqual(10, pl1.Points[1].X, 0.0001);
                Assert.AreEqual(-0.1, pl1.Points[1].Z, 0.0001);
                Assert.AreEqual(20, pl1.Points[2].X, 0.0001);
                Assert.AreEqual(-3.5, pl1.Points[2].Z, 0.0001);
                Assert.AreEqual(25, pl1.Points[3].X, 0.0001);
                Assert.AreEqual(-4.5, pl1.Points[3].Z, 0.0001);
                Assert.AreEqual(30, pl1.Points[4].X, 0.0001);
                Assert.AreEqual(-4.5, pl1.Points[4].Z, 0.0001);
                Assert.AreEqual(100, pl1.Points[5].X, 0.0001);
                Assert.AreEqual(-4.5, pl1.Points[5].Z, 0.0001);
            }
        }
        #endregion
        #endregion
    }
}
