/*
 * Checks the PL1 line that PLLinesCreator builds for a dike whose polder side has a ditch. The
 * tests use two surface lines, from the helpers named for a ditch on the left and on the right,
 * and run each one under the XPointMovement and the Horizontal phreatic adaptions. Every test sets
 * river levels, damping factors, a clay-sand profile and a polder level, then asks for the line by
 * expert knowledge. It compares the point count and every X and Z with a tolerance of 0.0001. The
 * XPointMovement cases expect four extra points where the line dips to Z -1.01, while the
 * Horizontal cases stay flat at -0.5.
 */
using System;
using Quarovan.Dam.Data;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.TestUtils;
using Quarovan.Geometry;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    public partial class PLLinesCreatorTest
    {
        [Test]
        public void CreateSimplePL1ForSurfaceWithEmptyNWOWithDitchLeftPolderSide()
        {
            // The using block disposes the surface line when the test ends, including when an
            // assert throws partway through.
            using(SurfaceLine2 surfaceLine = CreateSurfacelineSimpleDikeWithNWOAndDitchLeftAtPolderSide())
            {
                var creator = new PLLinesCreator();

                Assert.IsNotNull(creator);

                creator.SoilProfile = FactoryForSoilProfileTests.CreateComplexProfile();
                // The expected first two points sit at Z 1.0, which equals WaterLevelRiverLow as
                // set here with IsUseLowWaterLevel switched on.
                creator.WaterLevelRiverHigh = 4.0;
                creator.WaterLevelRiverLow = 1.0;
                creator.IsUseLowWaterLevel = true;

                creator.ModelParametersForPLLines.DampingFactorPL3 = 0.3;
                creator.ModelParametersForPLLines.DampingFactorPL4 = 0.4;

                creator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();
                creator.SurfaceLine = surfaceLine;
                // With XPointMovement, the expected line follows a dip in the ditch area instead
                // of staying level.
                creator.NWOPhreaticAdaption = PhreaticAdaptionType.XPointMovement;
                // This reads the ditch point back through creator.SurfaceLine, so it depends on
                // the assignment just above. The polder level is that point's Z minus 0.5.
                creator.WaterLevelPolder = creator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchPolderSide)
                    .Z - 0.5;
                // Builds PL1 for a semi-homogeneous dam from all the settings above. The expected
                // points run from X 0 to X 100.
                var line = creator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.SemiHomogenous,0.02);

                // The count is twelve: the eight points of the Horizontal case plus four more at X
                // 45.49, 46, 48 and 48.51 for the dip.
                Assert.AreEqual(12, line.Points.Count);

                Assert.AreEqual(0.0, line.Points[0].X, 0.0001);
                Assert.AreEqual( 1.0, line.Points[0].Z, 0.0001);
                Assert.AreEqual(12, line.Points[1].X, 0.0001);
                Assert.AreEqual(1, line.Points[1].Z, 0.0001);

                // Points 2 to 5 trace the drop through the dike, from Z 3.5 at X 20 down to -0.5
                // at X 35.5. These points are the same in all four tests.
                Assert.AreEqual(20, line.Points[2].X, 0.0001);
                Assert.AreEqual(3.5, line.Points[2].Z, 0.0001);
                Assert.AreEqual(25.0, line.Points[3].X, 0.0001);
                Assert.AreEqual(2.5, line.Points[3].Z, 0.0001);

                Assert.AreEqual(30.0, line.Points[4].X, 0.0001);
                Assert.AreEqual(-0.1, line.Points[4].Z, 0.0001);
                Assert.AreEqual(35.5, line.Points[5].X, 0.0001);
                Assert.AreEqual(-0.5, line.Points[5].Z, 0.0001);

                Assert.AreEqual(38.5, line.Points[6].X, 0.0001);
                Assert.AreEqual(-0.5, line.Points[6].Z, 0.0001);
                // The dip falls 0.51 in Z over 0.51 in X, from (45.49, -0.5) to (46, -1.01). It
                // stays flat to X 48 and then climbs back by the same slope to (48.51, -0.5).
                Assert.AreEqual(45.49, line.Points[7].X, 0.0001);
                Assert.AreEqual(-0.5, line.Points[7].Z, 0.0001);
                Assert.AreEqual(46.0, line.Points[8].X, 0.0001);
                Assert.AreEqual(-1.01, line.Points[8].Z, 0.0001);
                Assert.AreEqual(48, line.Points[9].X, 0.0001);
                Assert.AreEqual(-1.01, line.Points[9].Z, 0.0001);

                Assert.AreEqual(48.51, line.Points[10].X, 0.0001);
                Assert.AreEqual(-0.5, line.Points[10].Z, 0.0001);
                // After the dip the line keeps Z -0.5 out to its last point at X 100.
                Assert.AreEqual(100, line.Points[11].X, 0.0001);
                Assert.AreEqual(-0.5, line.Points[11].Z, 0.0001);
            }
        }

        [Test]
        public void CreateSimplePL1ForSurfaceWithNormalNWOWithDitchLeftPolderSide()
        {
            using (SurfaceLine2 surfaceLine = CreateSurfacelineSimpleDikeWithNWOAndDitchLeftAtPolderSide())
            {
                var creator = new PLLinesCreator();

                Assert.IsNotNull(creator);

                creator.SoilProfile = FactoryForSoilProfileTests.CreateComplexProfile();
                creator.WaterLevelRiverHigh = 4.0;
                creator.WaterLevelRiverLow = 1.0;
                creator.IsUseLowWaterLevel = true;

                creator.ModelParametersForPLLines.DampingFactorPL3 = 0.3;
                creator.ModelParametersForPLLines.DampingFactorPL4 = 0.4;

                creator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();
                creator.SurfaceLine = surfaceLine;
                // Horizontal adaption on the same surface line is expected to give no dip, so the
                // line holds -0.5 straight across the ditch range.
                creator.NWOPhreaticAdaption = PhreaticAdaptionType.Horizontal;
                creator.WaterLevelPolder = creator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchPolderSide)
                    .Z - 0.5;
                var line = creator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.SemiHomogenous, 0.02);

                // The count is eight because the four dip points of the XPointMovement case are
                // absent.
                Assert.AreEqual(8, line.Points.Count);

                Assert.AreEqual(0.0, line.Points[0].X, 0.0001);
                Assert.AreEqual(1.0, line.Points[0].Z, 0.0001);
                Assert.AreEqual(12, line.Points[1].X, 0.0001);
                Assert.AreEqual(1, line.Points[1].Z, 0.0001);

                Assert.AreEqual(20, line.Points[2].X, 0.0001);
                Assert.AreEqual(3.5, line.Points[2].Z, 0.0001);
                Assert.AreEqual(25.0, line.Points[3].X, 0.0001);
                Assert.AreEqual(2.5, line.Points[3].Z, 0.0001);

                Assert.AreEqual(30.0, line.Points[4].X, 0.0001);
                Assert.AreEqual(-0.1, line.Points[4].Z, 0.0001);
                Assert.AreEqual(35.5, line.Points[5].X, 0.0001);
                Assert.AreEqual(-0.5, line.Points[5].Z, 0.0001);

                // This X 38.5 point also appears in the XPointMovement case. Here it is followed
                // directly by the end point, with no dip between them.
                Assert.AreEqual(38.5, line.Points[6].X, 0.0001);
                Assert.AreEqual(-0.5, line.Points[6].Z, 0.0001);
                Assert.AreEqual(100, line.Points[7].X, 0.0001);
                Assert.AreEqual(-0.5, line.Points[7].Z, 0.0001);
            }
        }

        [Test]
        public void CreateSimplePL1ForSurfaceWithEmptyNWOWithDitchRightPolderSide()
        {
            using(SurfaceLine2 surfaceLine = CreateSurfacelineSimpleDikeWithNWOAndDitchRightAtPolderSide())
            {
                var creator = new PLLinesCreator();

                Assert.IsNotNull(creator);

                creator.SoilProfile = FactoryForSoilProfileTests.CreateComplexProfile();
                creator.WaterLevelRiverHigh = 4.0;
                creator.WaterLevelRiverLow = 1.0;
                creator.IsUseLowWaterLevel = true;

                creator.ModelParametersForPLLines.DampingFactorPL3 = 0.3;
                creator.ModelParametersForPLLines.DampingFactorPL4 = 0.4;

                creator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();
                creator.SurfaceLine = surfaceLine;
                // This test uses the same XPointMovement settings as the first, but on the surface
                // line from the right-ditch helper. The expected dip therefore moves to X 36 to
                // 38.
                creator.NWOPhreaticAdaption = PhreaticAdaptionType.XPointMovement;
                creator.WaterLevelPolder = creator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchPolderSide)
                    .Z - 0.5;
                var line = creator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.SemiHomogenous, 0.02);

                // There are still twelve points, but the dip now starts right after the dike toe,
                // so the toe area gains an extra point.
                Assert.AreEqual(12, line.Points.Count);

                Assert.AreEqual(0.0, line.Points[0].X, 0.0001);
                Assert.AreEqual(1.0, line.Points[0].Z, 0.0001);
                Assert.AreEqual(12, line.Points[1].X, 0.0001);
                Assert.AreEqual(1, line.Points[1].Z, 0.0001);

                Assert.AreEqual(20, line.Points[2].X, 0.0001);
                Assert.AreEqual(3.5, line.Points[2].Z, 0.0001);
                Assert.AreEqual(25.0, line.Points[3].X, 0.0001);
                Assert.AreEqual(2.5, line.Points[3].Z, 0.0001);

                Assert.AreEqual(30.0, line.Points[4].X, 0.0001);
                Assert.AreEqual(-0.1, line.Points[4].Z, 0.0001);
                // A point at X 35.49 keeps Z -0.5, while X 35.5 itself drops to -0.51. The line
                // then falls to -1.01 at X 36, the same 0.51 depth as in the left-ditch case.
                Assert.AreEqual(35.49, line.Points[5].X, 0.0001);
                Assert.AreEqual(-0.5, line.Points[5].Z, 0.0001);

                Assert.AreEqual(35.5, line.Points[6].X, 0.0001);
                Assert.AreEqual(-0.51, line.Points[6].Z, 0.0001);
                Assert.AreEqual(36.0, line.Points[7].X, 0.0001);
                Assert.AreEqual(-1.01, line.Points[7].Z, 0.0001);

                // The dip floor runs from X 36 to 38 at -1.01. It returns to -0.5 at X 38.51,
                // mirroring the 0.51 step down.
                Assert.AreEqual(38, line.Points[8].X, 0.0001);
                Assert.AreEqual(-1.01, line.Points[8].Z, 0.0001);
                Assert.AreEqual(38.51, line.Points[9].X, 0.0001);
                Assert.AreEqual(-0.5, line.Points[9].Z, 0.0001);

                // X 48.5 follows the dip as a point at -0.5. In the left-ditch case, X 38.5 held
                // that role before the dip.
                Assert.AreEqual(48.5 , line.Points[10].X, 0.0001);
                Assert.AreEqual(-0.5, line.Points[10].Z, 0.0001);
                Assert.AreEqual(100, line.Points[11].X, 0.0001);
                Assert.AreEqual(-0.5, line.Points[11].Z, 0.0001);
            }
        }

        [Test]
        public void CreateSimplePL1ForSurfaceWithNormalNWOWithDitchRightPolderSide()
        {
            using (SurfaceLine2 surfaceLine = CreateSurfacelineSimpleDikeWithNWOAndDitchRightAtPolderSide())
            {
                var creator = new PLLinesCreator();

                Assert.IsNotNull(creator);

                creator.SoilProfile = FactoryForSoilProfileTests.CreateComplexProfile();
                creator.WaterLevelRiverHigh = 4.0;
                creator.WaterLevelRiverLow = 1.0;
                creator.IsUseLowWaterLevel = true;

                creator.ModelParametersForPLLines.DampingFactorPL3 = 0.3;
                creator.ModelParametersForPLLines.DampingFactorPL4 = 0.4;

                creator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();
                creator.SurfaceLine = surfaceLine;
                // This is Horizontal adaption on the right-ditch surface line, so the expected
                // line has no dip.
                creator.NWOPhreaticAdaption = PhreaticAdaptionType.Horizontal;
                creator.WaterLevelPolder = creator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchPolderSide)
                    .Z - 0.5;
                var line = creator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.SemiHomogenous, 0.02);

                // The count is eight, the same as the left-ditch Horizontal case.
                Assert.AreEqual(8, line.Points.Count);

                Assert.AreEqual(0.0, line.Points[0].X, 0.0001);
                Assert.AreEqual(1.0, line.Points[0].Z, 0.0001);
                Assert.AreEqual(12, line.Points[1].X, 0.0001);
                Assert.AreEqual(1, line.Points[1].Z, 0.0001);

                Assert.AreEqual(20, line.Points[2].X, 0.0001);
                Assert.AreEqual(3.5, line.Points[2].Z, 0.0001);
                Assert.AreEqual(25.0, line.Points[3].X, 0.0001);
                Assert.AreEqual(2.5, line.Points[3].Z, 0.0001);

                Assert.AreEqual(30.0, line.Points[4].X, 0.0001);
                Assert.AreEqual(-0.1, line.Points[4].Z, 0.0001);
                Assert.AreEqual(35.5, line.Points[5].X, 0.0001);
                Assert.AreEqual(-0.5, line.Points[5].Z, 0.0001);

                // Compared with the left-ditch Horizontal test, the point between X 35.5 and X 100
                // is at X 48.5 instead of 38.5. Z stays -0.5 in both.
                Assert.AreEqual(48.5, line.Points[6].X, 0.0001);
                Assert.AreEqual(-0.5, line.Points[6].Z, 0.0001);
                Assert.AreEqual(100, line.Points[7].X, 0.0001);
                Assert.AreEqual(-0.5, line.Points[7].Z, 0.0001);
            }
        }
    }
}
