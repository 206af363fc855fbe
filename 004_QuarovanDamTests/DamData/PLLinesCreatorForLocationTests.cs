using System.Linq;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Tests.DamData
{
    [TestFixture]
    public class PLLinesCreatorForLocationTests
    {
        private static PLLinesCreator CreateCreator(Location location, double riverLevel)
        {
            return new PLLinesCreator
            {
                SurfaceLine = location.LocalXZSurfaceLine2,
                WaterLevelRiverHigh = riverLevel,
                WaterLevelPolder = location.PolderLevel,
                HeadInPLLine2 = location.HeadPL2,
                HeadInPLLine3 = location.HeadPl3,
                HeadInPLLine4 = location.HeadPl4,
                ModelParametersForPLLines = location.CreateModelParametersForPLLines(),
                PlLineOffsetBelowDikeTopAtRiver = location.PlLineOffsetBelowDikeTopAtRiver,
                PlLineOffsetBelowDikeTopAtPolder = location.PlLineOffsetBelowDikeTopAtPolder,
                PlLineOffsetBelowShoulderBaseInside = location.PlLineOffsetBelowShoulderBaseInside,
                PlLineOffsetBelowDikeToeAtPolder = location.PlLineOffsetBelowDikeToeAtPolder
            };
        }

        private static double[][] ToArray(PLLine line)
        {
            return line.Points.Select(p => new[] { p.X, p.Z }).ToArray();
        }

        /// <summary>
        /// River level 4, polder level -1, default offsets 0.5/1.5/0.1, damping PL3 0.3. By hand,
        /// PL1: (0, 4); the level meets the slope (10,0)-(20,5) at 10 + 4/5 * 10 = 18; crest
        /// 4 - 0.5 = 3.5 at 20 and 4 - 1.5 = 2.5 at 25; toe 0 - 0.1 = -0.1 at 35; from there it
        /// follows the surface (0) less the toe offset, -0.1 at the end 60. PL3: 4 to the toe at
        /// the river (10), then the head at the polder toe 4 - 0.3 * (4 - -1) = 2.5. The global
        /// line runs along (0.6, 0.8), so local X is the distance along it. No penetration length:
        /// no PL2.
        /// </summary>
        [Test]
        public void CreatesPlLinesOfALocation()
        {
            using (var data = DamDataTestFactory.CreateProject())
            {
                var location = data.Locations[0];
                location.HeadPl3 = null;

                var lines = CreateCreator(location, 4).CreateAllPLLines(location);

                var expectedPl1 = new[] { new[] { 0, 4.0 }, new[] { 18, 4.0 }, new[] { 20, 3.5 }, new[] { 25, 2.5 }, new[] { 35, -0.1 }, new[] { 60, -0.1 } };
                var expectedPl3 = new[] { new[] { 0, 4.0 }, new[] { 10, 4.0 }, new[] { 35, 2.5 }, new[] { 60, 2.5 } };
                Assert.That(ToArray(lines.Lines[PLLineType.PL1]), Is.EqualTo(expectedPl1).Within(1e-9));
                Assert.That(ToArray(lines.Lines[PLLineType.PL3]), Is.EqualTo(expectedPl3).Within(1e-9));
                Assert.IsFalse(lines.Lines[PLLineType.PL2].Exists());
            }
        }

        /// <summary>
        /// With river level 2.5 and polder offset 3.0 the crest point would be at -0.5, below the
        /// polder level -0.2: it is held at -0.2 and the line stays there (it never rises
        /// polderwards). A given PL3 head (1.25) is used as it is. With penetration length and a
        /// PL2 head, PL2 is level at that head.
        /// </summary>
        [Test]
        public void PhreaticLineStaysAbovePolderLevelAndGivenHeadsAreUsed()
        {
            using (var data = DamDataTestFactory.CreateProject())
            {
                var location = data.Locations[0];
                location.PolderLevel = -0.2;
                location.PenetrationLength = 1;
                location.HeadPL2 = 0.5;
                var creator = CreateCreator(location, 2.5);
                creator.PlLineOffsetBelowDikeTopAtPolder = 3.0;

                var pl1 = creator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Primary, 0.02);
                var pl2 = creator.CreatePLLineByExpertKnowledge(PLLineType.PL2, DamType.Primary, 0.02);
                var pl3 = creator.CreatePLLineByExpertKnowledge(PLLineType.PL3, DamType.Primary, 0.02);

                // Entry 10 + 2.5 / 5 * 10 = 15; crest at river 2.5 - 0.5 = 2.
                var expectedPl1 = new[] { new[] { 0, 2.5 }, new[] { 15, 2.5 }, new[] { 20, 2.0 }, new[] { 25, -0.2 }, new[] { 35, -0.2 }, new[] { 60, -0.2 } };
                Assert.That(ToArray(pl1), Is.EqualTo(expectedPl1).Within(1e-9));
                Assert.That(ToArray(pl2), Is.EqualTo(new[] { new[] { 0, 0.5 }, new[] { 60, 0.5 } }).Within(1e-9));
                Assert.AreEqual(1.25, pl3.ZFromX(60), 1e-9);
                Assert.AreEqual(1.25, creator.Pl3HeadAdjusted, 1e-9);
                Assert.AreEqual(35, creator.Pl3LocationXMinUplift, 1e-9);
            }
        }

        [Test]
        public void WithoutDikeTopThrows()
        {
            using (var data = DamDataTestFactory.CreateProject())
            {
                var creator = CreateCreator(data.Locations[0], 4);
                creator.SurfaceLine.CharacteristicPoints.Remove(
                    creator.SurfaceLine.CharacteristicPoints.First(p => p.CharacteristicPointType == CharacteristicPointType.DikeTopAtRiver));
                Assert.Throws<PLLinesCreatorException>(() => creator.CreatePLLineByExpertKnowledge(PLLineType.PL1, DamType.Primary, 0.02));
            }
        }
    }
}
