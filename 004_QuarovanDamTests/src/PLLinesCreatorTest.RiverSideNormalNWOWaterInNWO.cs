using System;
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Geometry;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.TestUtils;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// The unit tests for the class PLLinesCreator
    /// </summary>
    /// <remarks>The test cases have been implemented according to the test cases described in "Testman.ppt"(Test design document).
    /// Test cases for "vertriksystem" unit test have NOT been implemented, so unable to test using Test cases available.</remarks>
    public partial class PLLinesCreatorTest
    {
        private double Tolerance = 0.001;

        /// <summary>
        /// Water partly below the river-side NWO: low river level -5 is used because
        /// IsUseLowWaterLevel is true, and the surface start is lowered to -4 so the line begins at
        /// ground level.
        /// </summary>
        [Test]
        public void CreateSimplePL1ForSurfaceWithNormalNWORiverSideWaterPartialyInNWO()
        {
            using (var surfaceLine = CreateSurfacelineSimpleDikeWithNWOAtRiverSide())
            {
                var plLinesCreator = new PLLinesCreator();
                Assert.IsNotNull(plLinesCreator);
                // This soil profile is replaced further down before the line is created, so only
                // the clay-sand-clay-sand profile affects the result.
                plLinesCreator.SoilProfile = FactoryForSoilProfileTests.CreateComplexProfile();
                plLinesCreator.WaterLevelRiverHigh = -3;
                plLinesCreator.WaterLevelRiverLow = -5;
                plLinesCreator.IsUseLowWaterLevel = true;
                plLinesCreator.ModelParametersForPLLines.DampingFactorPL3 = 0.3;
                plLinesCreator.ModelParametersForPLLines.DampingFactorPL4 = 0.4;
                plLinesCreator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();
                plLinesCreator.SurfaceLine = surfaceLine;
                // Setting the Z of the first geometry point changes the surface line passed in, so
                // each test builds its own line through the using block.
                plLinesCreator.SurfaceLine.Geometry.Points[0].Z = -4;
                // The phreatic adaption must be set before CreatePLLineByExpertKnowledge runs,
                // because it decides how the line is raised where the NWO lies outside the dike.
                plLinesCreator.NWOPhreaticAdaption = PhreaticAdaptionType.RaiseIfNWOIsOutsideDike;

                // This time partialy exposed
                plLinesCreator.WaterLevelPolder = plLinesCreator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z - 5.5;

                // Act
                var line = plLinesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.ClayDam, 0.02);

                // Verify
                Assert.AreEqual(8, line.Points.Count); //line has 8 points
                // The expected values come from the test design cases, and 0.0001 is tighter than
                // the Tolerance field, which these assertions do not use.
                Assert.AreEqual(0, line.Points[0].X, 0.0001); // first point is at start of surface line
                Assert.AreEqual(-4, line.Points[0].Z, 0.0001); // with the surface line level
                Assert.AreEqual(5.79328, line.Points[1].X, 0.0001); // in the dike body
                // The Z values match the X values on a 1:8 slope from the start: 5.79328 / 8 =
                // 0.72416, and -4 + 0.72416 + 2.47256 sits on the surface geometry, so only the
                // pair of values is checked.
                Assert.AreEqual(-0.80328, line.Points[1].Z, 0.0001); // with rise/fall ratio 1:8
                Assert.AreEqual(8.19672, line.Points[2].X, 0.0001); // dike body has height 7.5m
                Assert.AreEqual(-0.80328, line.Points[2].Z, 0.0001); // upper level of sand
                Assert.AreEqual(10, line.Points[3].X, 0.0001); // sand layer: trace of PL2 extended, limited by the fixed point at the polder
                Assert.AreEqual(-.1, line.Points[3].Z, 0.0001);
                // The polder-side points fall at fixed X positions (20, 25, 30, 100) taken from
                // the surface line built by the helper.
                Assert.AreEqual(20, line.Points[4].X, 0.0001); // fixed point (XSand, 3.5below N.A.P.) at the polder
                Assert.AreEqual(-3.5, line.Points[4].Z, 0.0001); // transition at higher level (edge of Sand) without taking 0.5 into account
                Assert.AreEqual(25, line.Points[5].X, 0.0001); // horizontal trace of 5 m (verified), level of ditch level - 0.5 m
                // -4.5 is the polder water level, set as the dike toe Z minus 5.5, so the toe Z
                // works out to 1.0.
                Assert.AreEqual(-4.5, line.Points[5].Z, 0.0001); // is the lowest level of the polder-side dike toe
                Assert.AreEqual(30, line.Points[6].X, 0.0001);
                Assert.AreEqual(-4.5, line.Points[6].Z, 0.0001);
                Assert.AreEqual(100, line.Points[7].X, 0.0001);
                Assert.AreEqual(-4.5, line.Points[7].Z, 0.0001);
            }
        }

        /// <summary>
        /// Water fully inside the NWO: river high and low are both -0.5, so the line starts flat at
        /// -0.5 and takes two more points than the partly exposed case.
        /// </summary>
        [Test]
        public void CreateSimplePL1ForSurfaceWithNormalNWORiverSideWaterInNWO()
        {
            using (var surfaceLine = CreateSurfacelineSimpleDikeWithNWOAtRiverSide())
            {
                var plLinesCreator = new PLLinesCreator();
                Assert.IsNotNull(plLinesCreator);
                plLinesCreator.SoilProfile = FactoryForSoilProfileTests.CreateComplexProfile();
                plLinesCreator.WaterLevelRiverHigh = -0.5;
                plLinesCreator.WaterLevelRiverLow = -0.5;
                plLinesCreator.IsUseLowWaterLevel = true;
                plLinesCreator.ModelParametersForPLLines.DampingFactorPL3 = 0.3;
                plLinesCreator.ModelParametersForPLLines.DampingFactorPL4 = 0.4;
                plLinesCreator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();
                plLinesCreator.SurfaceLine = surfaceLine;
                plLinesCreator.SurfaceLine.Geometry.Points[0].Z = -3;

                // This polder level is overwritten a few lines down with toe Z - 1.5, and only
                // that later value reaches the created line.
                plLinesCreator.WaterLevelPolder = plLinesCreator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z - 0.5;

                plLinesCreator.NWOPhreaticAdaption = PhreaticAdaptionType.RaiseIfNWOIsOutsideDike;

                // Ditch: water level at polder is completely in the NWO
                plLinesCreator.WaterLevelPolder = plLinesCreator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z - 1.5;

                // Act
                var line = plLinesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.ClayDam, 0.02);

                // Verify
                Assert.AreEqual(10, line.Points.Count); //line has 10 points
                Assert.AreEqual(0, line.Points[0].X, 0.0001); // first point is at start of surface line
                Assert.AreEqual(-0.5, line.Points[0].Z, 0.0001);
                // X 4.166666667 is where the river level -0.5 meets the NWO slope, and from there
                // the line follows the NWO geometry.
                Assert.AreEqual(4.166666667, line.Points[1].X, 0.0001);
                Assert.AreEqual(-0.5, line.Points[1].Z, 0.0001);
                Assert.AreEqual(5.41444, line.Points[2].X, 0.0001);
                Assert.AreEqual(-0.41444, line.Points[2].Z, 0.0001);
                Assert.AreEqual(8.595560, line.Points[3].X, 0.0001);
                Assert.AreEqual(-0.41444, line.Points[3].Z, 0.0001);
                Assert.AreEqual(8.829, line.Points[4].X, 0.0001);
                Assert.AreEqual(-0.41444, line.Points[4].Z, 0.0001);
                Assert.AreEqual(10, line.Points[5].X, 0.0001);
                Assert.AreEqual(-0.1, line.Points[5].Z, 0.0001);
                Assert.AreEqual(20, line.Points[6].X, 0.0001); // x max = 20m
                Assert.AreEqual(-1.0, line.Points[6].Z, 0.0001);
                Assert.AreEqual(25, line.Points[7].X, 0.0001); // x = 20m + 5.0m
                // -1.5 equals toe Z 0.0 minus 1.5, which matches the polder level set above; the
                // points at 25, 30 and 100 stay level at that ditch value.
                Assert.AreEqual(-1.5, line.Points[7].Z, 0.0001);
                Assert.AreEqual(30, line.Points[8].X, 0.0001); // x = 30m
                Assert.AreEqual(-1.5, line.Points[8].Z, 0.0001);
                Assert.AreEqual(100, line.Points[9].X, 0.0001);
                Assert.AreEqual(-1.5, line.Points[9].Z, 0.0001);
            }
        }
    }
}
