using NUnit.Framework;
using Quarovan.Standard.Language;
using Quarovan.WTIPiping;

namespace Quarovan.Dam.Tests.WTIPiping
{
    [TestFixture]
    public class UpliftCalculatorTests
    {
        /// <summary>
        /// Clay from clayTop down to -2 (unit weight 18 above and 20 below the phreatic level, 16
        /// dry), then sand (an aquifer) from -2 down to -10.
        /// </summary>
        private static PipingProfile CreateClaySandProfile(double clayTop)
        {
            var profile = new PipingProfile { BottomLevel = -10 };
            profile.Layers.Add(new PipingLayer { Name = "Clay", TopLevel = clayTop, AbovePhreaticLevel = 18, BelowPhreaticLevel = 20, DryUnitWeight = 16 });
            profile.Layers.Add(new PipingLayer { Name = "Sand", TopLevel = -2, AbovePhreaticLevel = 17, BelowPhreaticLevel = 19, DryUnitWeight = 16, IsAquifer = true });
            return profile;
        }

        private static PipingSurfaceLine CreateSurfaceLine(params PipingPoint[] points)
        {
            var surfaceLine = new PipingSurfaceLine();
            surfaceLine.Points.AddRange(points);
            return surfaceLine;
        }

        [Test]
        public void UpliftGivesCriticalHeadDifferenceAndFactorOfSafety()
        {
            var calculator = new WTIUpliftCalculator { EffectiveStress = 19.62, PhiExit = 1.5, HExit = 0, ModelFactorUplift = 1, VolumetricWeightOfWater = 9.81 };
            calculator.Calculate();

            // DeltaPhiCu = 19.62/9.81 = 2; FoSu = 2/(1.5 - 0) = 1.333333; Zu = 2 - 1.5 = 0.5.
            Assert.AreEqual(2.0, calculator.DeltaPhiCu, 1e-9);
            Assert.AreEqual(1.333333, calculator.FoSu, 1e-6);
            Assert.AreEqual(0.5, calculator.Zu, 1e-9);

            // A head in the aquifer below the exit level cannot lift the cover: infinite factor.
            calculator.PhiExit = -0.5;
            calculator.Calculate();
            Assert.IsTrue(double.IsPositiveInfinity(calculator.FoSu));
        }

        [Test]
        public void UpliftInvalidInputIsReportedAndThrown()
        {
            var calculator = new WTIUpliftCalculator { Language = LanguageType.English, EffectiveStress = double.NaN, VolumetricWeightOfWater = 0 };
            var errors = calculator.Validate();
            Assert.IsTrue(errors.Exists(e => e.Contains("EffectiveStress")));
            Assert.Contains(TranslateHelper.Translate(calculator, "VolumetricWeightWaterZero"), errors);
            Assert.Throws<PipingException<WTIUpliftCalculator>>(() => calculator.Calculate());
        }

        [Test]
        public void SoilVolumicMassGivesEffectiveStressOnTopOfAquifer()
        {
            var calculator = new SoilVolumicMassCalculator
            {
                SoilProfile = CreateClaySandProfile(1.0), SurfaceLevel = 1.0, PhreaticLevel = 0.0, TopOfLayerToBeEvaluated = -2.0
            };

            // Clay 1 m above the phreatic level and 2 m below: 1·18 + 2·20 = 58; water pressure
            // at -2 is 2·9.81 = 19.62; effective 58 - 19.62 = 38.38.
            Assert.AreEqual(38.38, calculator.CalculateEffectiveStress(), 1e-9);

            // Oven dry: 1·16 + 2·20 - 19.62 = 36.38.
            calculator.IsUseOvenDryUnitWeight = true;
            Assert.AreEqual(36.38, calculator.CalculateEffectiveStress(), 1e-9);

            // Water 0.5 m above the surface: 3·20 + 0.5·9.81 - 3.5·9.81 = 60 - 29.43 = 30.57.
            calculator.PhreaticLevel = 1.5;
            Assert.AreEqual(30.57, calculator.CalculateEffectiveStress(), 1e-9);
        }

        [Test]
        public void SoilVolumicMassInvalidInputIsReportedAndThrown()
        {
            var calculator = new SoilVolumicMassCalculator { Language = LanguageType.English, SurfaceLevel = 1.0, TopOfLayerToBeEvaluated = -2.0 };
            Assert.Contains(TranslateHelper.Translate(calculator, "SoilprofileNotDefined"), calculator.Validate());
            Assert.Throws<SoilVolumicMassCalculatorException>(() => calculator.CalculateEffectiveStress());

            // Cover 1 - (-2) = 3 m against a minimum of 4 m.
            calculator.SoilProfile = CreateClaySandProfile(1.0);
            calculator.MinimumThicknessCoverLayer = 4.0;
            Assert.Contains(TranslateHelper.Translate(calculator, "CoverLayerThinnerThanMinimum"), calculator.Validate());
            Assert.Throws<SoilVolumicMassCalculatorException>(() => calculator.CalculateEffectiveStress());
        }

        [Test]
        public void EffectiveThicknessOutsideAndInsideDitch()
        {
            // Ditch banks at (10, 1) and (14, 0.5), bottom from (11, -0.5) to (13, -0.5).
            var surfaceLine = CreateSurfaceLine(
                new PipingPoint(0, 0, 1),
                new PipingPoint(10, 0, 1, PipingCharacteristicPointType.DitchDikeSide),
                new PipingPoint(11, 0, -0.5, PipingCharacteristicPointType.BottomDitchDikeSide),
                new PipingPoint(13, 0, -0.5, PipingCharacteristicPointType.BottomDitchPolderSide),
                new PipingPoint(14, 0, 0.5, PipingCharacteristicPointType.DitchPolderSide),
                new PipingPoint(30, 0, 0.5));
            var calculator = new EffectiveThicknessCalculator
            {
                SoilProfile = CreateClaySandProfile(1.0), SurfaceLine = surfaceLine, ExitPointXCoordinate = 5, PhreaticLevel = 0.0
            };
            calculator.Calculate();

            // Outside the ditch: height 1 - (-2) = 3, stress 38.38 as in the volumic mass test.
            Assert.AreEqual(3.0, calculator.EffectiveHeight, 1e-9);
            Assert.AreEqual(38.38, calculator.EffectiveStress, 1e-9);

            // The lower (polder) bank level 0.5 meets the dike-side slope from (10, 1) to (11, -0.5)
            // at x = 10 + 0.5/1.5 = 10.333333, so the effective width is 14 - 10.333333 = 3.666667.
            Assert.AreEqual(3.666667, calculator.GetEffectiveWidthDitch(), 1e-6);

            // At the ditch centre: the width 3.666667 exceeds the wet height min(1, 0.5) + 2 = 2.5,
            // so heave at the corners: the cover under the lower bank, 2.5, is used.
            // Cover from 0.5 down to -2 under water at 0.5: 2.5·20 - 2.5·9.81 = 25.475.
            calculator.ExitPointXCoordinate = 12;
            calculator.PhreaticLevel = 0.5;
            calculator.Calculate();
            Assert.AreEqual(2.5, calculator.EffectiveHeight, 1e-9);
            Assert.AreEqual(25.475, calculator.EffectiveStress, 1e-9);
        }

        [Test]
        public void EffectiveThicknessMissingInputIsReportedAndThrown()
        {
            var calculator = new EffectiveThicknessCalculator { Language = LanguageType.English };
            Assert.Contains(TranslateHelper.Translate(calculator, "SoilprofileNotDefined"), calculator.Validate());
            Assert.Throws<EffectiveThicknessCalculatorException>(() => calculator.Calculate());

            calculator.SoilProfile = CreateClaySandProfile(1.0);
            Assert.Contains(TranslateHelper.Translate(calculator, "SurfaceLineNotDefined"), calculator.Validate());
            Assert.Throws<EffectiveThicknessCalculatorException>(() => calculator.Calculate());

            calculator.SurfaceLine = CreateSurfaceLine(new PipingPoint(0, 0, 1));
            Assert.Contains(TranslateHelper.Translate(calculator, "SurfaceLineAtLeastTwoPoints"), calculator.Validate());

            calculator.SurfaceLine = CreateSurfaceLine(new PipingPoint(0, 0, 1), new PipingPoint(10, 0, 1));
            calculator.SoilProfile.Layers[1].IsAquifer = false;
            Assert.Contains(TranslateHelper.Translate(calculator, "SoilProfileHasNoAquifer"), calculator.Validate());
        }

        [Test]
        public void ExitPointIsFirstPointWithUplift()
        {
            // Inner slope from the toe (10, 3) down to (12, 1), then flat. The head falls off from
            // phiToe = 0 + 1·(6 - 0) = 6 as 6·e^((10 - x)/10); the exit level is the surface.
            // Cover from z down to -2 under water: DeltaPhiCu = (z + 2)·(20 - 9.81)/9.81.
            //   x = 11:   z = 2,   DeltaPhiCu = 4.154944, phi = 5.429025, FoSu = 4.154944/3.429025 = 1.2117 (> 1.2)
            //   x = 11.5: z = 1.5, DeltaPhiCu = 3.635576, phi = 5.164248, FoSu = 3.635576/3.664248 = 0.992175,
            //             Zu = -0.028672 < 0, so this is the exit point.
            var determinator = new ExitPointDeterminator
            {
                SoilProfile = CreateClaySandProfile(5.0),
                SurfaceLine = CreateSurfaceLine(
                    new PipingPoint(0, 0, 5),
                    new PipingPoint(10, 0, 3, PipingCharacteristicPointType.DikeToeAtPolder),
                    new PipingPoint(12, 0, 1),
                    new PipingPoint(30, 0, 1)),
                HRiver = 6, PhiPolder = 0, LeakageLength = 10, ModelFactorUplift = 1, RequiredFactorOfSafety = 1.2
            };
            Assert.IsEmpty(determinator.Validate());
            determinator.Calculate();

            Assert.AreEqual(11.5, determinator.ExitPoint.X, 1e-9);
            Assert.AreEqual(0.992175, determinator.UpliftFactor, 1e-6);
            Assert.AreEqual("Sand", determinator.LayerWhereUpliftOccuresId);

            // Points from x = 10 to 30 every 0.5 m: 41 results. At x = 11.5 Phicu = 3.635576 + 1.5.
            var results = determinator.GetUpliftLocationAndResultList();
            Assert.AreEqual(41, results.Count);
            Assert.AreEqual(11.5, results[3].X, 1e-9);
            Assert.AreEqual(-0.028672, results[3].Zu, 1e-6);
            Assert.AreEqual(5.135576, results[3].Phicu, 1e-6);
            Assert.AreEqual(5.164248, results[3].Phi, 1e-6);
        }

        [Test]
        public void ExitPointWithoutInwardDikeToeStartsAtFirstPoint()
        {
            // The line of ExitPointIsFirstPointWithUplift from its toe on, with no characteristic
            // points: the first point (10, 3) takes the toe's place, so the results are the same.
            var determinator = new ExitPointDeterminator
            {
                SoilProfile = CreateClaySandProfile(5.0),
                SurfaceLine = CreateSurfaceLine(
                    new PipingPoint(10, 0, 3),
                    new PipingPoint(12, 0, 1),
                    new PipingPoint(30, 0, 1)),
                HRiver = 6, PhiPolder = 0, LeakageLength = 10, ModelFactorUplift = 1, RequiredFactorOfSafety = 1.2
            };
            Assert.IsEmpty(determinator.Validate());
            determinator.Calculate();

            Assert.AreEqual(11.5, determinator.ExitPoint.X, 1e-9);
            Assert.AreEqual(0.992175, determinator.UpliftFactor, 1e-6);
            Assert.AreEqual(41, determinator.GetUpliftLocationAndResultList().Count);
        }

        [Test]
        public void ExitPointMissingInputIsReported()
        {
            var determinator = new ExitPointDeterminator { Language = LanguageType.English };
            Assert.Contains(TranslateHelper.Translate(determinator, "SoilprofileNotDefined"), determinator.Validate());

            determinator.SoilProfile = CreateClaySandProfile(1.0);
            Assert.Contains(TranslateHelper.Translate(determinator, "SurfaceLineNotDefined"), determinator.Validate());

            determinator.SurfaceLine = CreateSurfaceLine(new PipingPoint(0, 0, 1), new PipingPoint(10, 0, 1, PipingCharacteristicPointType.DikeToeAtPolder));
            determinator.SoilProfile.Layers[1].IsAquifer = false;
            Assert.Contains(TranslateHelper.Translate(determinator, "SoilProfileHasNoAquifer"), determinator.Validate());
        }
    }
}
