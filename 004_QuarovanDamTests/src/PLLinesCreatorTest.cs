/*
 * Checks that PLLinesCreator, set to the expert-knowledge method, builds the expected PL1 line
 * across a dike cross-section. Each test gives the creator a soil profile, a surface line with
 * characteristic points, a high river level and a polder level one metre below SurfaceLevelInside.
 * It then calls CreatePLLineByExpertKnowledge and asserts the point count and each checked point's
 * X and Z within 0.0001. The first three tests use the shared CreateSurfacelineSimpleDike helper.
 * The last two build the surface line point by point, so that every expected height can be traced
 * to a known surface height minus a configured offset.
 */
using System;
using Quarovan.Dam.Data;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.TestUtils;
using Quarovan.Geometry;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    public partial class PLLinesCreatorTest
    {
        /// <summary>
        /// River at 4.0 with the offsets left at their defaults, so the expected heights are
        /// written in terms of the creator's own offset properties rather than fixed numbers.
        /// </summary>
        [Test]
        public void CreatePL1For1DGeometryWithExpertKnowledgeRRD()
        {
            // The surface line is disposed when the using block ends, so every assertion on plLine
            // is kept inside the block.
            using (var surfaceLine = CreateSurfacelineSimpleDike())
            {
                var plCreator = new PLLinesCreator();
                Assert.IsNotNull(plCreator);

                plCreator.SoilProfile = FactoryForSoilProfileTests.CreateComplexProfile();
                plCreator.WaterLevelRiverHigh = 4.0;
                plCreator.ModelParametersForPLLines.DampingFactorPL3 = 0.3;
                plCreator.ModelParametersForPLLines.DampingFactorPL4 = 0.4;
                plCreator.ModelParametersForPLLines.PLLineCreationMethod = PLLineCreationMethod.ExpertKnowledge;

                plCreator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();
                plCreator.SurfaceLine = surfaceLine;
                // This reads plCreator.SurfaceLine, so it has to come after SurfaceLine is
                // assigned on the line above.
                plCreator.WaterLevelPolder = plCreator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelInside).Z - 1.0;
                var plLine = plCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.D, 0.02);

                // Expected shape: two points at river level, then the points at X=4 and X=7
                // lowered by the river-side and polder-side offsets, both measured down from the
                // river level and not from the ground surface, then two points at 0.9.
                Assert.AreEqual(6, plLine.Points.Count);

                Assert.AreEqual(0.0, plLine.Points[0].X, 0.0001);
                Assert.AreEqual(plCreator.WaterLevelRiverHigh, plLine.Points[0].Z, 0.0001);

                Assert.AreEqual(3.0, plLine.Points[1].X, 0.0001);
                Assert.AreEqual(plCreator.WaterLevelRiverHigh, plLine.Points[1].Z, 0.0001);

                Assert.AreEqual(4.0, plLine.Points[2].X, 0.0001);
                Assert.AreEqual(plCreator.WaterLevelRiverHigh - plCreator.PlLineOffsetBelowDikeTopAtRiver, plLine.Points[2].Z, 0.0001);

                Assert.AreEqual(7.0, plLine.Points[3].X, 0.0001);
                Assert.AreEqual(plCreator.WaterLevelRiverHigh - plCreator.PlLineOffsetBelowDikeTopAtPolder, plLine.Points[3].Z, 0.0001);

                Assert.AreEqual(10.0, plLine.Points[4].X, 0.0001);
                Assert.AreEqual(0.9, plLine.Points[4].Z, 0.0001);

                Assert.AreEqual(12.0, plLine.Points[5].X, 0.0001);
                Assert.AreEqual(0.9, plLine.Points[5].Z, 0.0001);
            }
        }

        /// <summary>
        /// Same setup as the previous test, but the river level is raised to exactly the height of
        /// DikeTopAtPolder, taken from the surface line itself.
        /// </summary>
        [Test]
        public void CreatePL1For1DGeometryWithExpertKnowledgeRRDIfRiverlevelEqualsTopOfDike()
        {
            using (var surfaceLine = CreateSurfacelineSimpleDike())
            {
                var plCreator = new PLLinesCreator();
                Assert.IsNotNull(plCreator);

                plCreator.SoilProfile = FactoryForSoilProfileTests.CreateComplexProfile();
                plCreator.ModelParametersForPLLines.DampingFactorPL3 = 0.3;
                plCreator.ModelParametersForPLLines.DampingFactorPL4 = 0.4;
                plCreator.ModelParametersForPLLines.PLLineCreationMethod = PLLineCreationMethod.ExpertKnowledge;

                plCreator.SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();
                plCreator.SurfaceLine = surfaceLine;
                // Like the polder level below, this depends on the surface line, so both
                // assignments follow the SurfaceLine assignment.
                plCreator.WaterLevelRiverHigh = plCreator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).Z;
                plCreator.WaterLevelPolder = plCreator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelInside).Z - 1.0;
                var plLine = plCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.D, 0.02);

                Assert.AreEqual(6, plLine.Points.Count);

                Assert.AreEqual(0.0, plLine.Points[0].X, 0.0001);
                Assert.AreEqual(plCreator.WaterLevelRiverHigh, plLine.Points[0].Z, 0.0001);

                // With the river at top height, the second point is expected at the X of
                // DikeTopAtPolder instead of the fixed 3.0 of the previous test. All the other
                // points keep the same positions.
                Assert.AreEqual(plCreator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).X, plLine.Points[1].X, 0.0001);
                Assert.AreEqual(plCreator.WaterLevelRiverHigh, plLine.Points[1].Z, 0.0001);

                Assert.AreEqual(4.0, plLine.Points[2].X, 0.0001);
                Assert.AreEqual(plCreator.WaterLevelRiverHigh - plCreator.PlLineOffsetBelowDikeTopAtRiver, plLine.Points[2].Z, 0.0001);

                Assert.AreEqual(7.0, plLine.Points[3].X, 0.0001);
                Assert.AreEqual(plCreator.WaterLevelRiverHigh - plCreator.PlLineOffsetBelowDikeTopAtPolder, plLine.Points[3].Z, 0.0001);

                Assert.AreEqual(10.0, plLine.Points[4].X, 0.0001);
                Assert.AreEqual(0.9, plLine.Points[4].Z, 0.0001);

                Assert.AreEqual(12.0, plLine.Points[5].X, 0.0001);
                Assert.AreEqual(0.9, plLine.Points[5].Z, 0.0001);
            }
        }

        /// <summary>
        /// The polder-side offset is set large enough that the river level minus that offset falls
        /// below the polder level. The test expects the line to be held at the polder level there
        /// instead.
        /// </summary>
        [Test]
        public void CreatePL1_WithPointBelowDikeTopAtPolderLowerPolderLevel_ReturnsPointAtPolderLevel()
        {
            using (var surfaceLine = CreateSurfacelineSimpleDike())
            {
                var plCreator = new PLLinesCreator
                {
                    SoilProfile = FactoryForSoilProfileTests.CreateClaySandProfile(),
                    WaterLevelRiverHigh = 2.5,
                    ModelParametersForPLLines =
                        {
                            PLLineCreationMethod = PLLineCreationMethod.ExpertKnowledge
                        }
                };

                plCreator.SurfaceLine = surfaceLine;
                // Trace: 2.5 - 0.5 = 2.0 at X=4, and 2.5 - 3.0 = -0.5 at X=7 before any limit is
                // applied.
                plCreator.PlLineOffsetBelowDikeTopAtRiver = 0.5;
                plCreator.PlLineOffsetBelowDikeTopAtPolder = 3.0;
                plCreator.WaterLevelPolder = plCreator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelInside).Z - 1.0;
                var plLine = plCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.D, 0.02);

                // The second point, index 1, is not checked in this test.
                Assert.AreEqual(6, plLine.Points.Count);

                Assert.AreEqual(0.0, plLine.Points[0].X, 0.0001);
                Assert.AreEqual(2.5, plLine.Points[0].Z, 0.0001);

                Assert.AreEqual(4.0, plLine.Points[2].X, 0.0001);
                Assert.AreEqual(2.0, plLine.Points[2].Z, 0.0001);

                Assert.AreEqual(7.0, plLine.Points[3].X, 0.0001);
                // The raw value would be -0.5. The expected Z is WaterLevelPolder, and the last
                // two points are also expected at that level.
                Assert.AreEqual(plCreator.WaterLevelPolder, plLine.Points[3].Z, 0.0001);

                Assert.AreEqual(10.0, plLine.Points[4].X, 0.0001);
                Assert.AreEqual(plCreator.WaterLevelPolder, plLine.Points[4].Z, 0.0001);

                Assert.AreEqual(12.0, plLine.Points[5].X, 0.0001);
                Assert.AreEqual(plCreator.WaterLevelPolder, plLine.Points[5].Z, 0.0001);
            }
        }

        /// <summary>
        /// The geometry gives a shoulder on the polder side. The toe at river is at (0,2), the top
        /// at river at (1,2) and the top at polder at (4,4). The shoulder top is at (7,4) and the
        /// shoulder base at (8,2). The toe at polder is at (9,2), the surface inside at (10,1) and
        /// the ditch at (12,1). This makes the polder level 1 - 1 = 0.0.
        /// </summary>
        [Test]
        public void CreatePL1_WithPointBelowShoulderAndPointBelowToeDefined_ReturnsCorrectPl1()
        {
            // The line starts with empty geometry and GeometryMustContainPoint set. Each
            // EnsurePointOfType call below passes X, then Z, then the characteristic type,
            // matching the X values in the assertions.
            using (var surfaceLine = new SurfaceLine2
                                         {
                                             Geometry = new LocalizedGeometryPointString(),
                                             CharacteristicPoints =
                                                 {
                                                     GeometryMustContainPoint = true
                                                 }
                                         })
            {
                var plCreator = new PLLinesCreator
                {
                    SurfaceLine = surfaceLine,
                    SoilProfile = FactoryForSoilProfileTests.CreateClaySandProfile(),
                    WaterLevelRiverHigh = 3.0,
                    ModelParametersForPLLines =
                        {
                            PLLineCreationMethod = PLLineCreationMethod.ExpertKnowledge
                        }
                };

                plCreator.SurfaceLine.EnsurePointOfType(0, 2, CharacteristicPointType.DikeToeAtRiver);
                plCreator.SurfaceLine.EnsurePointOfType(1, 2, CharacteristicPointType.DikeTopAtRiver);

                plCreator.SurfaceLine.EnsurePointOfType(4, 4, CharacteristicPointType.DikeTopAtPolder);
                plCreator.SurfaceLine.EnsurePointOfType(7, 4, CharacteristicPointType.ShoulderTopInside);

                plCreator.SurfaceLine.EnsurePointOfType(8, 2, CharacteristicPointType.ShoulderBaseInside);
                plCreator.SurfaceLine.EnsurePointOfType(9, 2, CharacteristicPointType.DikeToeAtPolder);
                plCreator.SurfaceLine.EnsurePointOfType(10, 1, CharacteristicPointType.SurfaceLevelInside);
                plCreator.SurfaceLine.EnsurePointOfType(12, 1, CharacteristicPointType.DitchDikeSide);

                // All four offsets are set explicitly, so every expected Z below is a plain
                // subtraction.
                plCreator.PlLineOffsetBelowDikeTopAtRiver = 0.5;
                plCreator.PlLineOffsetBelowDikeTopAtPolder = 1.0;
                plCreator.PlLineOffsetBelowShoulderBaseInside = 0.2;
                plCreator.PlLineOffsetBelowDikeToeAtPolder = 0.3;
            
                plCreator.WaterLevelPolder = plCreator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelInside).Z - 1.0;

                var plLine = plCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.D, 0.02);

                // Seven points are expected. Index 1 is not checked, and no checked point lies at
                // the polder toe X=9: index 4 is at X=8 and index 5 is at X=10.
                Assert.AreEqual(7, plLine.Points.Count);

                Assert.AreEqual(0.0, plLine.Points[0].X, 0.0001);
                Assert.AreEqual(3.0, plLine.Points[0].Z, 0.0001);

                Assert.AreEqual(4.0, plLine.Points[2].X, 0.0001);
                // 3.0 river level minus 0.5 river-side offset gives 2.5.
                Assert.AreEqual(2.5, plLine.Points[2].Z, 0.0001);

                Assert.AreEqual(7.0, plLine.Points[3].X, 0.0001);
                // 3.0 minus the 1.0 polder-side offset gives 2.0 at the shoulder top X=7.
                Assert.AreEqual(2.0, plLine.Points[3].Z, 0.0001);

                Assert.AreEqual(8.0, plLine.Points[4].X, 0.0001);
                // The shoulder base height of 2 minus the 0.2 shoulder offset gives 1.8.
                Assert.AreEqual(1.8, plLine.Points[4].Z, 0.0001);

                Assert.AreEqual(10.0, plLine.Points[5].X, 0.0001);
                // The surface height of 1 at X=10 minus the 0.3 toe offset gives 0.7. The line
                // stays at 0.7 at X=12, where the surface is also 1, even though the polder level
                // is 0.0.
                Assert.AreEqual(0.7, plLine.Points[5].Z, 0.0001);

                Assert.AreEqual(12.0, plLine.Points[6].X, 0.0001);
                Assert.AreEqual(0.7, plLine.Points[6].Z, 0.0001);
            }
        }

        /// <summary>
        /// Same dike and offsets as the previous test, but the polder surface now slopes down from
        /// X=10 to a ditch at X=13. This checks that the line follows that slope.
        /// </summary>
        [Test]
        public void CreatePL1_WithPointBelowShoulderAndPointBelowToeDefinedWithSlopingSurfaceAtPolderSide_ReturnsCorrectPl1()
        {
            using (var surfaceLine = new SurfaceLine2
            {
                Geometry = new LocalizedGeometryPointString(),
                CharacteristicPoints =
                    {
                        GeometryMustContainPoint = true
                    }
            })
            {
                var plCreator = new PLLinesCreator
                {
                    SurfaceLine = surfaceLine,
                    SoilProfile = FactoryForSoilProfileTests.CreateClaySandProfile(),
                    WaterLevelRiverHigh = 3.0,
                    ModelParametersForPLLines =
                        {
                            PLLineCreationMethod = PLLineCreationMethod.ExpertKnowledge
                        }
                };

                plCreator.SurfaceLine.EnsurePointOfType(0, 2, CharacteristicPointType.DikeToeAtRiver);
                plCreator.SurfaceLine.EnsurePointOfType(1, 2, CharacteristicPointType.DikeTopAtRiver);

                plCreator.SurfaceLine.EnsurePointOfType(4, 4, CharacteristicPointType.DikeTopAtPolder);
                plCreator.SurfaceLine.EnsurePointOfType(7, 4, CharacteristicPointType.ShoulderTopInside);

                plCreator.SurfaceLine.EnsurePointOfType(8, 2, CharacteristicPointType.ShoulderBaseInside);
                plCreator.SurfaceLine.EnsurePointOfType(9, 2, CharacteristicPointType.DikeToeAtPolder);
                plCreator.SurfaceLine.EnsurePointOfType(10, 1, CharacteristicPointType.SurfaceLevelInside);
                // These two points carry no characteristic type. Together with the ditch point
                // they make the surface fall 0.1 per metre, from 1 at X=10 to 0.3 at X=13.
                plCreator.SurfaceLine.EnsurePoint(11, 0.5);
                plCreator.SurfaceLine.EnsurePoint(12, 0.4);
                plCreator.SurfaceLine.EnsurePointOfType(13, 0.3, CharacteristicPointType.DitchDikeSide);

                plCreator.PlLineOffsetBelowDikeTopAtRiver = 0.5;
                plCreator.PlLineOffsetBelowDikeTopAtPolder = 1.0;
                plCreator.PlLineOffsetBelowShoulderBaseInside = 0.2;
                plCreator.PlLineOffsetBelowDikeToeAtPolder = 0.3;

                plCreator.WaterLevelPolder = plCreator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelInside).Z - 1.0;

                var plLine = plCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.D, 0.02);

                // Nine points are expected, two more than in the flat case, one for each untyped
                // surface point added at X=11 and X=12.
                Assert.AreEqual(9, plLine.Points.Count);

                Assert.AreEqual(0.0, plLine.Points[0].X, 0.0001);
                Assert.AreEqual(3.0, plLine.Points[0].Z, 0.0001);

                Assert.AreEqual(4.0, plLine.Points[2].X, 0.0001);
                Assert.AreEqual(2.5, plLine.Points[2].Z, 0.0001);

                Assert.AreEqual(7.0, plLine.Points[3].X, 0.0001);
                Assert.AreEqual(2.0, plLine.Points[3].Z, 0.0001);

                Assert.AreEqual(8.0, plLine.Points[4].X, 0.0001);
                Assert.AreEqual(1.8, plLine.Points[4].Z, 0.0001);

                Assert.AreEqual(10.0, plLine.Points[5].X, 0.0001);
                Assert.AreEqual(0.7, plLine.Points[5].Z, 0.0001);

                Assert.AreEqual(11.0, plLine.Points[6].X, 0.0001);
                // Each sloping point is expected 0.3 below its own surface height: 0.5 gives 0.2,
                // 0.4 gives 0.1 and the ditch's 0.3 gives 0.0. That last value equals the polder
                // level of 1 - 1.
                Assert.AreEqual(0.2, plLine.Points[6].Z, 0.0001);

                Assert.AreEqual(12.0, plLine.Points[7].X, 0.0001);
                Assert.AreEqual(0.1, plLine.Points[7].Z, 0.0001);

                Assert.AreEqual(13.0, plLine.Points[8].X, 0.0001);
                Assert.AreEqual(0.0, plLine.Points[8].Z, 0.0001);
            }
        }
    }
}
