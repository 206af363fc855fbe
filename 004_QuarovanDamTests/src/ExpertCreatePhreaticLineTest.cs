/*
 * Checks how PLLinesCreator builds a first phreatic line (PL1) for a dike from a surface line and
 * river and polder water levels. Each test gets a fresh surface line from
 * FactoryForSurfaceLineTests inside a using block. It sets the water levels and that surface line
 * on a new creator and calls CreatePLLineByExpertKnowledge with the same type, dam type and 0.02
 * argument. The tests then check the point count and coordinates within a tolerance, or they
 * expect a thrown exception. Tests share no state, and the setup and teardown hooks are empty.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Geometry;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.TestUtils;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// Test methods which serves as read me documentation how the creation of a PLLine based on a SurfaceLine and expert 
    /// knowledge works.
    /// </summary>
    [TestFixture]
    public class ExpertCreatePhreaticLineTest
    {
        /// <summary>
        /// Left empty because every test builds its own surface line and creator, so nothing
        /// carries over between tests and they can run in any order.
        /// </summary>
        [TestFixtureSetUp]
        public void FixtureSetup()
        {
        }

        [SetUp]
        public void Setup()
        {
        }

        [TestFixtureTearDown]
        public void FixtureTearDown()
        {
        }

        /// <summary>
        /// Reference case with a high river level of 4.0 and a polder level of -0.25, giving the
        /// full expected shape of the line.
        /// </summary>
        [Test]
        public void CreatePhreaticLine1ForSimpleSurfaceLine()
        {
            // The surface line is disposable, so the using block frees it after the asserts, which
            // all run inside the block.
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            {
                var linesCreator = new PLLinesCreator {WaterLevelRiverHigh = 4.0, WaterLevelPolder = -0.25, SurfaceLine = surfaceLine};
                var phreaticLine = linesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Dike, 0.02);
                // The expected points trace the line from river to polder. It is flat at z 4.0
                // from x 0 to about 29.59, then falls through 3.5 at 34.5, 2.5 at 40.5 and -0.1 at
                // 50.5. It then stays at the polder level -0.25 from 58.625 through 61.5 to the
                // end at 75.
                Assert.AreEqual(8, phreaticLine.Points.Count, "Incorrect number phreatic points");
                // Each check folds X and Z into one boolean, so the assert passes only when both
                // lie within 0.1 of the expected values.
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[0].X - 0.0) < 0.1 && Math.Abs(phreaticLine.Points[0].Z - 4.000) < 0.1, "Incorrect phreatic point 2");
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[1].X - 29.59) < 0.1 && Math.Abs(phreaticLine.Points[1].Z - 4.000) < 0.1, "Incorrect phreatic point 3");
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[2].X - 34.500) < 0.1 && Math.Abs(phreaticLine.Points[2].Z - 3.500) < 0.1, "Incorrect phreatic point 4");
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[3].X - 40.500) < 0.1 && Math.Abs(phreaticLine.Points[3].Z - 2.500) < 0.1, "Incorrect phreatic point 5");
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[4].X - 50.500) < 0.1 && Math.Abs(phreaticLine.Points[4].Z + 0.1) < 0.1, "Incorrect phreatic point 8");
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[5].X - 58.625) < 0.1 && Math.Abs(phreaticLine.Points[5].Z + 0.25) < 0.1, "Incorrect phreatic point 9");
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[6].X - 61.500) < 0.1 && Math.Abs(phreaticLine.Points[6].Z + 0.25) < 0.1, "Incorrect phreatic point 10");
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[7].X - 75.000) < 0.1 && Math.Abs(phreaticLine.Points[7].Z + 0.25) < 0.1, "Incorrect phreatic point 10");
            }
   
        }

        [Test]
        public void CreatePhreatic1LineForSimpleSurfaceLineLow()
        {
            // Same fixture as the reference case, but IsUseLowWaterLevel is true with
            // WaterLevelRiverLow 1. The first two points drop to z 1.0, and the second moves from
            // x 29.59 to 14.9. Points from index 2 onward match the reference case, so only the
            // river side changes when the low level is used.
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            { var linesCreator = new PLLinesCreator {WaterLevelRiverHigh = 4.0, WaterLevelRiverLow = 1, IsUseLowWaterLevel = true, WaterLevelPolder = -0.25, SurfaceLine = surfaceLine};
                var phreaticLine = linesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Dike, 0.02);
                Assert.AreEqual(8, phreaticLine.Points.Count, "Incorrect number phreatic points");
                // Uses AreEqual with a delta of 0.01, a tighter tolerance than the 0.1 in the
                // other coordinate checks.
                Assert.AreEqual(0.0, phreaticLine.Points[0].X, 0.01);
                Assert.AreEqual(1.0, phreaticLine.Points[0].Z, 0.01);
               
                Assert.AreEqual(14.9, phreaticLine.Points[1].X, 0.01);
                Assert.AreEqual(1.000, phreaticLine.Points[1].Z, 0.01);
               
                Assert.AreEqual(34.50, phreaticLine.Points[2].X, 0.01);
                Assert.AreEqual(3.500, phreaticLine.Points[2].Z, 0.01);

                Assert.AreEqual(40.50, phreaticLine.Points[3].X, 0.01);
                Assert.AreEqual(2.500, phreaticLine.Points[3].Z, 0.01);
               
                Assert.AreEqual(50.5, phreaticLine.Points[4].X, 0.01);
                Assert.AreEqual(-0.1, phreaticLine.Points[4].Z, 0.01);
              
                Assert.AreEqual(58.625, phreaticLine.Points[5].X, 0.01);
                Assert.AreEqual(-0.25, phreaticLine.Points[5].Z, 0.01);
               
                Assert.AreEqual(61.5, phreaticLine.Points[6].X, 0.01);
                Assert.AreEqual(-0.25, phreaticLine.Points[6].Z, 0.01);

                Assert.AreEqual(75.0, phreaticLine.Points[7].X, 0.01);
                Assert.AreEqual(-0.25, phreaticLine.Points[7].Z, 0.01);
            }
        }

        /// <summary>
        /// With no surface line set, the creator must throw PLLinesCreatorException.
        /// ExpectedException makes the test pass only if the body throws that type.
        /// </summary>
        [Test]
        [ExpectedException(ExpectedException = typeof(PLLinesCreatorException))]
        public void ThrowsExceptionIfNoSurfaceLineExists()
        {
            var linesCreator = new PLLinesCreator {WaterLevelRiverHigh = 4.0, WaterLevelPolder = -0.25, SurfaceLine = null};
            linesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Dike, 0.02);
        }

        /// <summary>
        /// This test and the next two differ only in which characteristic point the factory leaves
        /// out. All three expect the same PLLinesCreatorException.
        /// </summary>
        [Test]
        [ExpectedException(ExpectedException = typeof(PLLinesCreatorException))]
        public void ThrowsExceptionWhenDikeTopAtRiverCharacteristicPointDoesNotExist()
        {
            using (SurfaceLine2 surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1MissingCharacteristicPointDikeTopAtRiver())
            {
                var linesCreator = new PLLinesCreator { WaterLevelRiverHigh = 4, WaterLevelPolder = -0.25, SurfaceLine = surfaceLine };
                linesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Dike, 0.02);
            }
        }

        [Test]
        [ExpectedException(ExpectedException = typeof(PLLinesCreatorException))]
        public void ThrowsExceptionWhenDikeTopAtPolderharacteristicPointDoesNotExist()
        {
            using (SurfaceLine2 surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1MissingCharacteristicPointDikeTopAtPolder())
            {
                var linesCreator = new PLLinesCreator { WaterLevelRiverHigh = 4, WaterLevelPolder = -0.25, SurfaceLine = surfaceLine };
                linesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Dike, 0.02);
            }
        }

        [Test]
        [ExpectedException(ExpectedException = typeof(PLLinesCreatorException))]
        public void ThrowsExceptionWhenDikeToeAtPolderaracteristicPointDoesNotExist()
        {
            using (SurfaceLine2 surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1MissingCharacteristicPointDikeToeAtPolder())
            {
                var linesCreator = new PLLinesCreator { WaterLevelRiverHigh = 4, WaterLevelPolder = -0.25, SurfaceLine = surfaceLine };
                linesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Dike, 0.02);
            }
        }
      
        /// <summary>
        /// Raises the high river level from 4.0 to 6 on the reference fixture. Unlike the
        /// missing-point cases, the expected exception here is SurfaceLineException.
        /// </summary>
        [Test]
        [ExpectedException(ExpectedException = typeof(SurfaceLineException))]
        public void ThrowExceptionIfWaterlevelRiverIsAboveDikeTopAtRiver()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            {
                var linesCreator = new PLLinesCreator {WaterLevelRiverHigh = 6, WaterLevelPolder = -0.25, SurfaceLine = surfaceLine};
                linesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Dike, 0.02);
            }
        }
       
        /// <summary>
        /// With the river level at -0.5, below the polder level of -0.25, the second point must lie
        /// exactly at the DikeToeAtRiver characteristic point of the surface line. LocationEquals
        /// compares the locations, not object identity.
        /// </summary>
        [Test]
        public void ReturnDikeToeAtRiverIfWaterlevelRiverIsBelowDikeToeAtRiver()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            {
                var linesCreator = new PLLinesCreator {WaterLevelRiverHigh = -0.5, WaterLevelPolder = -0.25, SurfaceLine = surfaceLine};
                var phreaticLine = linesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Dike, 0.02);
                // Reads the characteristic point back through linesCreator.SurfaceLine, which is
                // the same surface line assigned in the initializer.
                Assert.IsTrue(phreaticLine.Points[1].LocationEquals(linesCreator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver)));
            }
        }
         
        /// <summary>
        /// On the fixture with an outside shoulder, a river level of 1.50 must give a second point
        /// at x 10.0 with z equal to that level. Only index 1 is checked.
        /// </summary>
        [Test]
        public void CreatePhreaticLineSurfaceWithWaterLevelAtFirstLineSegmentOfOutsideShoulder()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1WithOutsideShoulder())
            {
                var linesCreator = new PLLinesCreator {WaterLevelRiverHigh = 1.50, WaterLevelPolder = -0.25, SurfaceLine = surfaceLine};
                var phreaticLine = linesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Dike, 0.02);
                Assert.IsTrue(phreaticLine.Points.Count > 0, "Surface does not intersect waterlevel at first line segment");
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[1].X - 10.000) < 0.1 && Math.Abs(phreaticLine.Points[1].Z - 1.50) < 0.1, "Surface does not intersect waterlevel at first line segment");
            }
        }

        /// <summary>
        /// Same shoulder fixture, but the higher level of 2.20 moves the second point further along
        /// to x 13.5, still at the water level's height.
        /// </summary>
        [Test]
        public void CreatePhreaticLineSurfaceWithWaterLevelAtSecondLineSegmentOfOutsideShoulder()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1WithOutsideShoulder())
            {
                var linesCreator = new PLLinesCreator {WaterLevelRiverHigh = 2.20, WaterLevelPolder = -0.25, SurfaceLine = surfaceLine};
                var phreaticLine = linesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Dike, 0.02);
                Assert.IsTrue(phreaticLine.Points.Count > 0, "Surface does not intersect waterlevel at second line segment");
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[1].X - 13.500) < 0.1 && Math.Abs(phreaticLine.Points[1].Z - 2.20) < 0.1, "Surface does not intersect waterlevel at second line segment");
            }
        }

        /// <summary>
        /// The line is declared outside the using block but is only read inside it, before the
        /// surface line is disposed.
        /// </summary>
        [Test]
        public void IsPhreaticLineAboveWaterlevelPolder()
        {
            PLLine phreaticLine;
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1PhreaticLowerPolderWaterLevel())
            {
                // The river level of -0.50 sits below the polder level of -0.25, so any point that
                // followed the river level would fall below the polder.
                var linesCreator = new PLLinesCreator {WaterLevelRiverHigh = -0.50, WaterLevelPolder = -0.25, SurfaceLine = surfaceLine};
                phreaticLine = linesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Dike, 0.02);
                // Any returns true if even one point is lower than WaterLevelPolder, so the assert
                // requires every point to be at or above the polder level.
                Assert.IsFalse(phreaticLine.Points.Any(x => x.Z < linesCreator.WaterLevelPolder), "Phreatic points below waterlevel polder is not allowed");
            }
           
        }

        /// <summary>
        /// The polder level is dropped to -3, well under the -0.25 of the reference case. The last
        /// point of the line must still end at that level, within 0.1.
        /// </summary>
        [Test]
        public void CreatePhreaticLineWhenWaterLevelPolderBelowDitch() 
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            {
                var linesCreator = new PLLinesCreator {WaterLevelRiverHigh = 4.0, WaterLevelPolder = -3, SurfaceLine = surfaceLine};
                var phreaticLine = linesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Dike, 0.02);
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[phreaticLine.Points.Count - 1].Z - linesCreator.WaterLevelPolder) < 0.1, "Last phreaticline coordinate should have the same height as waterlevel polder");
            }
            
        }

        /// <summary>
        /// The mirror case with the polder level raised to 2. The last point must again match the
        /// polder level, showing the end of the line follows the polder level whether it is raised
        /// or lowered.
        /// </summary>
        [Test]
        public void CreatePhreaticLineWhenWaterLevelPolderAboveDitch()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            {
                var linesCreator = new PLLinesCreator {WaterLevelRiverHigh = 4.0, WaterLevelPolder = 2, SurfaceLine = surfaceLine};
                var phreaticLine = linesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Dike, 0.02);
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[phreaticLine.Points.Count - 1].Z - linesCreator.WaterLevelPolder) < 0.1, "Last phreaticline coordinate should have the same height as waterlevel polder");
            }
            
        }

        /// <summary>
        /// Uses a fixture whose surface makes the expected line come out different from the
        /// reference case.
        /// </summary>
        [Test]
        public void IsPhreaticLineCorrectedWhenItIntersectsDikeAtPolderSide()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1PhreaticAboveSurface())
            {
                var linesCreator = new PLLinesCreator {WaterLevelRiverHigh = 4.0, WaterLevelPolder = -0.25, SurfaceLine = surfaceLine};
                var phreaticLine = linesCreator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Dike, 0.02);
                // Ten points instead of eight. The second point moves from x 29.59 to 31.0. Two
                // extra points, at 44.642 with z 1.323 and at 46.0 with z 0.15, are inserted
                // between 40.5 and 50.5. The second-to-last point shifts from 61.5 to 61.375, and
                // all other points match the reference case.
                Assert.AreEqual(10, phreaticLine.Points.Count, "Incorrect number of phreatic points");
                Assert.AreEqual(10, phreaticLine.Points.Count, "Incorrect phreatic point 1");
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[0].X - 0.0) < 0.1 && Math.Abs(phreaticLine.Points[0].Z - 4.000) < 0.1, "Incorrect phreatic point 2");
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[1].X - 31.00) < 0.1 && Math.Abs(phreaticLine.Points[1].Z - 4.000) < 0.1, "Incorrect phreatic point 3");
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[2].X - 34.500) < 0.1 && Math.Abs(phreaticLine.Points[2].Z - 3.500) < 0.1, "Incorrect phreatic point 4");
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[3].X - 40.500) < 0.1 && Math.Abs(phreaticLine.Points[3].Z - 2.500) < 0.1, "Incorrect phreatic point 5");
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[4].X - 44.642) < 0.1 && Math.Abs(phreaticLine.Points[4].Z - 1.323) < 0.1, "Incorrect phreatic point 6");
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[5].X - 46.000) < 0.1 && Math.Abs(phreaticLine.Points[5].Z - 0.15) < 0.1, "Incorrect phreatic point 7");
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[6].X - 50.500) < 0.1 && Math.Abs(phreaticLine.Points[6].Z + 0.1) < 0.1, "Incorrect phreatic point 8");
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[7].X - 58.625) < 0.1 && Math.Abs(phreaticLine.Points[7].Z + 0.25) < 0.1, "Incorrect phreatic point 9");
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[8].X - 61.375) < 0.1 && Math.Abs(phreaticLine.Points[8].Z + 0.25) < 0.1, "Incorrect phreatic point 10");
                Assert.AreEqual(true, Math.Abs(phreaticLine.Points[9].X - 75.000) < 0.1 && Math.Abs(phreaticLine.Points[9].Z + 0.25) < 0.1, "Incorrect phreatic point 10");
            }
           
        }

    }
}
