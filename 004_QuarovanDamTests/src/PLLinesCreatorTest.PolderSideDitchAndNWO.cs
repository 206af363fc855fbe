/*
 * Checks the phreatic line (PL1) that PLLinesCreator builds for a simple dike whose polder side
 * has either a wet ditch or a dug-out profile. Each test follows the same order: make the creator,
 * set its soil profile and river levels, give it the surface line, choose how the ditch or dug-out
 * adapts the phreatic line, and derive the polder level from the DikeToeAtPolder height. It then
 * calls CreatePLLineByExpertKnowledge for PL1 and pins every returned point to within 0.0001. The
 * tests differ only in the surface line helper, the DitchDikeSide point, the adaption type and the
 * polder offset, so comparing their expected points shows what each setting changes.
 */
using System;
using System.Linq;
using Quarovan.Geometry;
using Quarovan.Dam.Data;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.TestUtils;
using NUnit.Framework;
using Quarovan.Geotechnics.Soils;
using PLLine = Quarovan.Dam.Data.PLLine;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public partial class PLLinesCreatorTest
    {
        #region Tests

        /// <summary>
        /// Wet ditch on the polder side, with the polder level 0.5 below the dike toe and
        /// drainage-based adaption. The expected points form the baseline for the next test.
        /// </summary>
        [Test]
        public void CreateSimplePL1ForSurfaceWithWetDitchPolderSide()
        {
            // The surface line is disposed when the block ends, so it must not be kept after the
            // test.
            using (var surfaceLine = CreateSurfacelineSimpleDikeWithDitchAtPolderSide())
            {
                var plLinesCreator = new PLLinesCreator();
                Assert.IsNotNull(plLinesCreator);
                
                plLinesCreator.SoilProfile = FactoryForSoilProfileTests.CreateComplexProfile();

                // The first two expected points sit at Z 1.0, the value given to
                // WaterLevelRiverLow, not the high level 4.0, because low water is switched on
                // here.
                plLinesCreator.WaterLevelRiverHigh = 4.0;
                plLinesCreator.WaterLevelRiverLow = 1.0;
                plLinesCreator.IsUseLowWaterLevel = true;

                plLinesCreator.ModelParametersForPLLines.DampingFactorPL3 = 0.3;
                plLinesCreator.ModelParametersForPLLines.DampingFactorPL4 = 0.4;

                // This assignment follows the complex profile set above, so this profile is the
                // one the creator holds when the line is built.
                plLinesCreator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();

                plLinesCreator.SurfaceLine = surfaceLine;

                plLinesCreator.NWOPhreaticAdaption = PhreaticAdaptionType.ShortestUberlinePlusDrainageOnPhreatic;
                // This reads the dike toe through the creator's SurfaceLine, so it only works
                // after the surface line has been assigned.
                plLinesCreator.WaterLevelPolder = plLinesCreator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z - 0.5;

                // PL1 with the Simple dam type; the third argument is passed unchanged in every
                // test in this file.
                var plLine = plLinesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Simple, 0.02);

                // Eight points: the first two at river level, then points at X 20, 25, 30 and
                // 35.5, then a flat run to X 100.
                Assert.AreEqual(8, plLine.Points.Count);
                Assert.AreEqual(0.0,  plLine.Points[0].X, 0.0001);
                Assert.AreEqual(1.0,  plLine.Points[0].Z, 0.0001);
                Assert.AreEqual(12.0, plLine.Points[1].X, 0.0001);
                Assert.AreEqual(1.0,  plLine.Points[1].Z, 0.0001);
                Assert.AreEqual(20.0, plLine.Points[2].X, 0.0001);
                Assert.AreEqual(3.5,  plLine.Points[2].Z, 0.0001);
                Assert.AreEqual(25.0, plLine.Points[3].X, 0.0001);
                Assert.AreEqual(2.5,  plLine.Points[3].Z, 0.0001);
                // At X 30 the line is at -0.1; the next test changes exactly this point.
                Assert.AreEqual(30.0, plLine.Points[4].X, 0.0001);
                Assert.AreEqual(-0.1, plLine.Points[4].Z, 0.0001);
                Assert.AreEqual(35.5, plLine.Points[5].X, 0.0001);
                Assert.AreEqual(-0.5, plLine.Points[5].Z, 0.0001);
                Assert.AreEqual(38.5, plLine.Points[6].X, 0.0001);
                Assert.AreEqual(-0.5, plLine.Points[6].Z, 0.0001);
                // The last point lies at X 100, level with the two before it.
                Assert.AreEqual(100, plLine.Points[7].X, 0.0001);
                Assert.AreEqual(-0.5, plLine.Points[7].Z, 0.0001);
            }

        }
        /// <summary>
        /// Same setup as the previous test, except that the DitchDikeSide point is moved onto the
        /// dike toe before the line is built.
        /// </summary>
        [Test]
        public void CreateSimplePL1ForSurfaceWithWetDitchPolderSideAndDitchDikSideSameAsDikeToeAtPolder()
        {
            using (var surfaceLine = CreateSurfacelineSimpleDikeWithDitchAtPolderSide())
            {
                var plLinesCreator = new PLLinesCreator();
                Assert.IsNotNull(plLinesCreator);

                plLinesCreator.SoilProfile = FactoryForSoilProfileTests.CreateComplexProfile();

                plLinesCreator.WaterLevelRiverHigh = 4.0;
                plLinesCreator.WaterLevelRiverLow = 1.0;
                plLinesCreator.IsUseLowWaterLevel = true;

                plLinesCreator.ModelParametersForPLLines.DampingFactorPL3 = 0.3;
                plLinesCreator.ModelParametersForPLLines.DampingFactorPL4 = 0.4;

                plLinesCreator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();

                plLinesCreator.SurfaceLine = surfaceLine;

                // Taken before the edit below, so the new point gets the toe's exact X and Z.
                var dikeToePolder = plLinesCreator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
                // This changes the surface line object the creator holds, so the creator uses the
                // edited geometry.
                plLinesCreator.SurfaceLine.EnsurePointOfType(dikeToePolder.X, dikeToePolder.Z, CharacteristicPointType.DitchDikeSide);

                plLinesCreator.NWOPhreaticAdaption = PhreaticAdaptionType.ShortestUberlinePlusDrainageOnPhreatic;
                // The offset of 0.5 matches the first test, so any change in the output comes from
                // the moved DitchDikeSide alone.
                plLinesCreator.WaterLevelPolder = plLinesCreator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z - 0.5;

                var plLine = plLinesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Simple, 0.02);

                Assert.AreEqual(8, plLine.Points.Count);
                Assert.AreEqual(0.0, plLine.Points[0].X, 0.0001);
                Assert.AreEqual(1.0, plLine.Points[0].Z, 0.0001);
                Assert.AreEqual(12.0, plLine.Points[1].X, 0.0001);
                Assert.AreEqual(1.0, plLine.Points[1].Z, 0.0001);
                Assert.AreEqual(20.0, plLine.Points[2].X, 0.0001);
                Assert.AreEqual(3.5, plLine.Points[2].Z, 0.0001);
                Assert.AreEqual(25.0, plLine.Points[3].X, 0.0001);
                Assert.AreEqual(2.5, plLine.Points[3].Z, 0.0001);
                // With the ditch starting at the toe, the point at X 30 drops to -0.5 instead of
                // -0.1.
                Assert.AreEqual(30.0, plLine.Points[4].X, 0.0001);
                Assert.AreEqual(-0.5, plLine.Points[4].Z, 0.0001);
                // The sixth point moves from X 35.5 to X 33 compared with the first test; the rest
                // of the line is unchanged.
                Assert.AreEqual(33.0, plLine.Points[5].X, 0.0001);
                Assert.AreEqual(-0.5, plLine.Points[5].Z, 0.0001);
                Assert.AreEqual(38.5, plLine.Points[6].X, 0.0001);
                Assert.AreEqual(-0.5, plLine.Points[6].Z, 0.0001);
                Assert.AreEqual(100, plLine.Points[7].X, 0.0001);
                Assert.AreEqual(-0.5, plLine.Points[7].Z, 0.0001);
            }
        }

        /// <summary>
        /// A dug-out profile on the polder side, with the polder level 1.5 below the toe and the
        /// same drainage-based adaption as the ditch tests.
        /// </summary>
        [Test]
        public void CreateSimplePL1ForSurfaceWithEmptyNWOPolderSide()
        {
            using (var surfaceLine = CreateSurfacelineSimpleDikeWithNWOAtPolderSide())
            {
                var plLinesCreator = new PLLinesCreator();
                Assert.IsNotNull(plLinesCreator);

                plLinesCreator.SoilProfile = FactoryForSoilProfileTests.CreateComplexProfile();

                plLinesCreator.WaterLevelRiverHigh = 4.0;
                plLinesCreator.WaterLevelRiverLow = 1.0;
                plLinesCreator.IsUseLowWaterLevel = true;

                plLinesCreator.ModelParametersForPLLines.DampingFactorPL3 = 0.3;
                plLinesCreator.ModelParametersForPLLines.DampingFactorPL4 = 0.4;

                plLinesCreator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();

                plLinesCreator.SurfaceLine = surfaceLine;

                plLinesCreator.NWOPhreaticAdaption = PhreaticAdaptionType.ShortestUberlinePlusDrainageOnPhreatic;
                // The offset is 1.5 here, against 0.5 in the ditch tests.
                plLinesCreator.WaterLevelPolder = plLinesCreator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z - 1.5;

                var plLine = plLinesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Simple, 0.02);

                // Eleven points, three more than the ditch case, because the line follows the
                // dug-out.
                Assert.AreEqual(11, plLine.Points.Count);
                Assert.AreEqual(0.0, plLine.Points[0].X, 0.0001);
                Assert.AreEqual(1.0, plLine.Points[0].Z, 0.0001);
                Assert.AreEqual(12.0, plLine.Points[1].X, 0.0001);
                Assert.AreEqual(1.0, plLine.Points[1].Z, 0.0001);
                Assert.AreEqual(20.0, plLine.Points[2].X, 0.0001);
                Assert.AreEqual(3.5, plLine.Points[2].Z, 0.0001);
                Assert.AreEqual(25.0, plLine.Points[3].X, 0.0001);
                Assert.AreEqual(2.5, plLine.Points[3].Z, 0.0001);
                Assert.AreEqual(30.0, plLine.Points[4].X, 0.0001);
                Assert.AreEqual(-0.1, plLine.Points[4].Z, 0.0001);
                // The points at X 35.49 and 35.5 are 0.01 apart, as are the points at X 38.0 and
                // 38.51 further on, where the line leaves and rejoins the level -1.5.
                Assert.AreEqual(35.49, plLine.Points[5].X, 0.0001);
                Assert.AreEqual(-1.5, plLine.Points[5].Z, 0.0001);
                Assert.AreEqual(35.5, plLine.Points[6].X, 0.0001);
                Assert.AreEqual(-1.51, plLine.Points[6].Z, 0.0001);
                // The line reaches its lowest level, -2.01, at X 36 and stays there until X 38.
                Assert.AreEqual(36, plLine.Points[7].X, 0.0001);
                Assert.AreEqual(-2.01, plLine.Points[7].Z, 0.0001);
                Assert.AreEqual(38.0, plLine.Points[8].X, 0.0001);
                Assert.AreEqual(-2.01, plLine.Points[8].Z, 0.0001);
                // From X 38.51 the line returns to -1.5 and stays flat to X 100.
                Assert.AreEqual(38.51, plLine.Points[9].X, 0.0001);
                Assert.AreEqual(-1.5, plLine.Points[9].Z, 0.0001);
                Assert.AreEqual(100, plLine.Points[10].X, 0.0001);
                Assert.AreEqual(-1.5, plLine.Points[10].Z, 0.0001);
            }
        }

        /// <summary>
        /// Same surface line and polder level as the previous test, but with
        /// DitchWaterLevelOnPhreatic adaption, to show how the result depends on the adaption type
        /// alone.
        /// </summary>
        [Test]
        public void CreateSimplePL1ForSurfaceWithNormalNWOPolderSide()
        {
            using (var surfaceLine = CreateSurfacelineSimpleDikeWithNWOAtPolderSide())
            {
                var plLinesCreator = new PLLinesCreator();
                Assert.IsNotNull(plLinesCreator);

                plLinesCreator.SoilProfile = FactoryForSoilProfileTests.CreateComplexProfile();

                plLinesCreator.WaterLevelRiverHigh = 4.0;
                plLinesCreator.WaterLevelRiverLow = 1.0;
                plLinesCreator.IsUseLowWaterLevel = true;

                plLinesCreator.ModelParametersForPLLines.DampingFactorPL3 = 0.3;
                plLinesCreator.ModelParametersForPLLines.DampingFactorPL4 = 0.4;

                plLinesCreator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();

                plLinesCreator.SurfaceLine = surfaceLine;

                // This is the only setting that differs from the previous test.
                plLinesCreator.NWOPhreaticAdaption = PhreaticAdaptionType.DitchWaterLevelOnPhreatic;
                plLinesCreator.WaterLevelPolder = plLinesCreator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z - 1.5;

                var plLine = plLinesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Simple, 0.02);

                // Seven points: the dip into the dug-out found in the previous test is absent.
                Assert.AreEqual(7, plLine.Points.Count);
                Assert.AreEqual(0.0, plLine.Points[0].X, 0.0001);
                Assert.AreEqual(1.0, plLine.Points[0].Z, 0.0001);
                Assert.AreEqual(12.0, plLine.Points[1].X, 0.0001);
                Assert.AreEqual(1.0, plLine.Points[1].Z, 0.0001);
                Assert.AreEqual(20.0, plLine.Points[2].X, 0.0001);
                Assert.AreEqual(3.5, plLine.Points[2].Z, 0.0001);
                Assert.AreEqual(25.0, plLine.Points[3].X, 0.0001);
                Assert.AreEqual(2.5, plLine.Points[3].Z, 0.0001);
                Assert.AreEqual(30.0, plLine.Points[4].X, 0.0001);
                Assert.AreEqual(-0.1, plLine.Points[4].Z, 0.0001);
                // From X 35.5 the line stays flat at -1.5 all the way to X 100.
                Assert.AreEqual(35.5, plLine.Points[5].X, 0.0001);
                Assert.AreEqual(-1.5, plLine.Points[5].Z, 0.0001);
                Assert.AreEqual(100.0, plLine.Points[6].X, 0.0001);
                Assert.AreEqual(-1.5, plLine.Points[6].Z, 0.0001);
            }
        }
 

        #endregion
    }
}
