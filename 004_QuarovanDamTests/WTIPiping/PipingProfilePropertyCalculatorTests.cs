using NUnit.Framework;
using Quarovan.Standard.Language;
using Quarovan.WTIPiping;

namespace Quarovan.Dam.Tests.WTIPiping
{
    [TestFixture]
    public class PipingProfilePropertyCalculatorTests
    {
        /// <summary>
        /// Top to bottom: clay from 5, sand (aquifer) from 3, clay from 1, sand (aquifer) from -2,
        /// bottom -10.
        /// </summary>
        private static PipingProfile CreateProfile()
        {
            var profile = new PipingProfile { BottomLevel = -10 };
            profile.Layers.Add(new PipingLayer { Name = "Clay1", TopLevel = 5 });
            profile.Layers.Add(new PipingLayer { Name = "Sand1", TopLevel = 3, IsAquifer = true });
            profile.Layers.Add(new PipingLayer { Name = "Clay2", TopLevel = 1 });
            profile.Layers.Add(new PipingLayer { Name = "Sand2", TopLevel = -2, IsAquifer = true });
            return profile;
        }

        private static PipingSurfaceLine CreateSurfaceLine(double highestZ)
        {
            var surfaceLine = new PipingSurfaceLine();
            surfaceLine.Points.AddRange(new[] { new PipingPoint(0, 0, highestZ), new PipingPoint(10, 0, 1), new PipingPoint(100, 0, 1) });
            return surfaceLine;
        }

        [Test]
        public void FindsAquiferBelowAndAquitardBottomAboveExitPoint()
        {
            var calculator = new PipingProfilePropertyCalculator { SoilProfile = CreateProfile(), SurfaceLine = CreateSurfaceLine(4), ExitPointX = 50 };
            Assert.IsEmpty(calculator.Validate());
            calculator.Calculate();

            // Exit level 1. Sand2 (top -2) lies below it. Walking up from the bottom: Sand2 lies
            // below the exit level, Clay2 (top 1) holds it and is skipped, and Sand1 is the first
            // aquifer above: bottom 3 - (3 - 1) = 1, below the highest surface level 4.
            Assert.IsTrue(calculator.HasAquiferBelowExitPoint);
            Assert.AreEqual(1.0, calculator.BottomLevelAquitardAboveExitPoint, 1e-9);
        }

        [Test]
        public void SecondRunWithoutAquitardAboveExitPointGivesNaN()
        {
            var calculator = new PipingProfilePropertyCalculator { SoilProfile = CreateProfile(), SurfaceLine = CreateSurfaceLine(4), ExitPointX = 50 };
            calculator.Calculate();
            Assert.AreEqual(1.0, calculator.BottomLevelAquitardAboveExitPoint, 1e-9);

            // Clay from 5 straight down to the sand at -2: no aquifer lies above the exit level 1.
            var profile = new PipingProfile { BottomLevel = -10 };
            profile.Layers.Add(new PipingLayer { Name = "Clay1", TopLevel = 5 });
            profile.Layers.Add(new PipingLayer { Name = "Sand2", TopLevel = -2, IsAquifer = true });
            calculator.SoilProfile = profile;
            calculator.Calculate();
            Assert.IsNaN(calculator.BottomLevelAquitardAboveExitPoint);
        }

        [Test]
        public void InvalidInputIsReported()
        {
            var calculator = new PipingProfilePropertyCalculator { Language = LanguageType.English };
            Assert.Contains(TranslateHelper.Translate(calculator, "SoilprofileNotDefined"), calculator.Validate());

            calculator.SoilProfile = CreateProfile();
            Assert.Contains(TranslateHelper.Translate(calculator, "SurfaceLineNotDefined"), calculator.Validate());

            // Highest surface point 6 lies above the profile top 5.
            calculator.SurfaceLine = CreateSurfaceLine(6);
            Assert.Contains(TranslateHelper.Translate(calculator, "SurfaceLineAboveProfile"), calculator.Validate());

            calculator.SurfaceLine = CreateSurfaceLine(4);
            calculator.ExitPointX = 200;
            Assert.Contains(TranslateHelper.Translate(calculator, "ExitPointXNotOnSurfaceLine"), calculator.Validate());
        }

        [Test]
        public void InvalidProfileThrows()
        {
            Assert.Throws<PipingProfileException>(() => new PipingProfile().Validate());

            var unordered = CreateProfile();
            unordered.Layers.Reverse();
            Assert.Throws<PipingProfileException>(() => unordered.Validate());

            // The last layer top -2 must lie at least 0.001 above the bottom.
            var tooShallow = CreateProfile();
            tooShallow.BottomLevel = -2.0005;
            Assert.Throws<PipingProfileException>(() => tooShallow.Validate());
        }

        [Test]
        public void InvalidSurfaceLineThrows()
        {
            var descending = CreateSurfaceLine(4);
            descending.Points.Add(new PipingPoint(90, 0, 1));
            Assert.Throws<PipingSurfaceLineException>(() => descending.Validate());

            // A ditch with only its dike side given.
            var partialDitch = CreateSurfaceLine(4);
            partialDitch.Points[1].Type = PipingCharacteristicPointType.DitchDikeSide;
            Assert.Throws<PipingSurfaceLineException>(() => partialDitch.Validate());
        }
    }
}
