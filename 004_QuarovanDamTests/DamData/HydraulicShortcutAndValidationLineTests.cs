using System;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.TestUtils;

namespace Quarovan.Dam.Tests.DamData
{
    [TestFixture]
    public class HydraulicShortcutAndValidationLineTests
    {
        /// <summary>
        /// Clay (12 kN/m3, so it counts) from 10 over sand from -5; boezem Hbp 1.8 above the PL3
        /// head 1.7. By hand: from the dredging depth -2, 3 m of clay cover the sand, at least the
        /// 2 m needed: no shortcut. A sheet pile from 2 with length 5.5 reaches -3.5, below the
        /// dredging depth: 1.5 m of clay are left, a shortcut.
        /// </summary>
        [Test]
        public void SheetPileReachingDeeperThanTheDredgingDepthGivesAShortcut()
        {
            var evaluator = new HydraulicShortcutRWEvaluator();
            var geometry = new SoilGeometry(FactoryForSoilProfileTests.CreateClaySandProfile());
            var choices = new Enum[] { LoadSituation.NormalTrafic, DikeDrySensitivity.None };
            using (var location = new Location { BoezemLevelHbp = 1.8, HeadPl3 = 1.7, DredgingDepth = -2 })
            {
                Assert.AreEqual(HydraulicShortcutType.NoBure, evaluator.Evaluate(location, geometry, choices));

                location.LocalXZSheetPilePoint = new GeometryPoint(20, 0, 2);
                location.SheetPileLength = 5.5;
                Assert.AreEqual(HydraulicShortcutType.Bure, evaluator.Evaluate(location, geometry, choices));
            }
        }

        /// <summary>
        /// The validation line is not made by expert knowledge: asked for alone it is refused, and
        /// among all lines it stays empty while PL1 is made.
        /// </summary>
        [Test]
        public void ValidationLineIsNotMadeByExpertKnowledge()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                var creator = new PLLinesCreator
                {
                    SurfaceLine = surfaceLine,
                    SoilProfile = FactoryForSoilProfileTests.CreateClaySandProfile(),
                    WaterLevelRiverHigh = 4,
                    WaterLevelPolder = -0.5
                };
                Assert.Throws<NotSupportedException>(() => creator.CreatePLLineByExpertKnowledge(PLLineType.Validation, DamType.Primary, 0.02));

                var lines = creator.CreateAllPLLines(null);
                Assert.IsTrue(lines.Lines[PLLineType.PL1].Exists());
                Assert.AreEqual(0, lines.Lines[PLLineType.Validation].Points.Count);
            }
        }
    }
}
