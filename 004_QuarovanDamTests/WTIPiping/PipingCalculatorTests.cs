using System;
using NUnit.Framework;
using Quarovan.Standard.Language;
using Quarovan.WTIPiping;

namespace Quarovan.Dam.Tests.WTIPiping
{
    [TestFixture]
    public class PipingCalculatorTests
    {
        /// <summary>
        /// Inputs shared by both Sellmeijer forms: intrinsic permeability nu·k/g = 1e-6 · 1e-3 / 10
        /// = 1e-10, L = 10, D = 5 (D/L = 0.5), D70 = D70Mean = 2e-4, Cc = 0.25, gamma_sub = 16,
        /// gamma_w = 10, bedding angle 45° (tan = 1), and a reduced fall of
        /// HRiver - HExit - Rc·DTotal = 2 - 0 - 0.3·2 = 1.4.
        /// </summary>
        private static T CreateSellmeijer<T>() where T : SellmeijerBaseCalculator, new()
        {
            return new T
            {
                KinematicViscosityWater = 1e-6, DarcyPermeability = 1e-3, Gravity = 10,
                SeepageLength = 10, DAquifer = 5, D70 = 2e-4, WhitesDragCoefficient = 0.25,
                GammaSubParticles = 16, VolumetricWeightOfWater = 10,
                HRiver = 2, HExit = 0, Rc = 0.3, DTotal = 2, ModelFactorPiping = 1,
                Language = LanguageType.English
            };
        }

        [Test]
        public void Sellmeijer2011GivesCriticalHeadAndFactorOfSafety()
        {
            var calculator = CreateSellmeijer<Sellmeijer2011Calculator>();
            calculator.BeddingAngle = 45;
            calculator.D70Mean = 2e-4;
            calculator.Calculate();

            // FRes = 0.25·16·1/10 = 0.4; FScale = 2e-4 / (1e-10·10)^(1/3) · 1^0.4 = 2e-4/1e-3 = 0.2;
            // FGeom = 0.91 · 0.5^(0.28/(0.5^2.8 - 1) + 0.04) = 0.91 · 0.5^(0.28/(0.143587-1) + 0.04)
            //       = 0.91 · 0.5^(-0.286945) = 0.91 · 1.220055 = 1.110249.
            // Hc = 10 · 0.4 · 0.2 · 1.110249 = 0.888199; FoS = 0.888199/1.4 = 0.634428;
            // Zp = 0.888199 - 1.4 = -0.511801; Hcp = 0.888199 + 0 + 0.3·2 = 1.488199;
            // CCreep = 1/(0.4·0.2·1.110249) = 11.2587.
            Assert.AreEqual(0.888199, calculator.Hc, 1e-5);
            Assert.AreEqual(0.634428, calculator.FoSp, 1e-5);
            Assert.AreEqual(-0.511801, calculator.Zp, 1e-5);
            Assert.AreEqual(1.488199, calculator.Hcp, 1e-5);
            Assert.AreEqual(11.2587, calculator.CCreep, 1e-3);
        }

        [Test]
        public void SellmeijerOriginalGivesCriticalHeadAndFactorOfSafety()
        {
            var calculator = CreateSellmeijer<SellmeijerOriginalCalculator>();
            calculator.BeddingAngle = 45;
            calculator.Calculate();

            // FRes = 0.4 and FScale = D70/(kappa·L)^(1/3) = 0.2 as above;
            // FGeom = 0.5^(0.28/(0.143587-1)) = 0.5^(-0.326945) = 1.254355;
            // last factor 0.68 - 0.1·ln(0.25·0.2) = 0.68 + 0.299573 = 0.979573.
            // Hc = 10 · 0.4 · 0.2 · 1.254355 · 0.979573 = 0.982986; FoS = 0.982986/1.4 = 0.702133.
            Assert.AreEqual(0.982986, calculator.Hc, 1e-5);
            Assert.AreEqual(0.702133, calculator.FoSp, 1e-5);
        }

        [Test]
        public void SellmeijerInvalidInputIsReportedAndThrown()
        {
            var calculator2011 = CreateSellmeijer<Sellmeijer2011Calculator>();
            calculator2011.SeepageLength = 0;
            calculator2011.DAquifer = -1;
            calculator2011.D70 = double.NaN;
            var errors = calculator2011.Validate();
            Assert.Contains(TranslateHelper.Translate(calculator2011, "PipingLengthIncorrectValue"), errors);
            Assert.Contains(TranslateHelper.Translate(calculator2011, "DAquiferIncorrectValue"), errors);
            Assert.IsTrue(errors.Exists(e => e.Contains("D70")));
            // FScale checks the seepage length before FGeom gets to the aquifer depth.
            Assert.Throws<PipingException<Sellmeijer2011Calculator>>(() => calculator2011.Calculate());

            var noPermeability = CreateSellmeijer<Sellmeijer2011Calculator>();
            noPermeability.DarcyPermeability = 0;
            Assert.Throws<PipingException<SellmeijerBaseCalculator>>(() => noPermeability.Calculate());

            var negativeAngle = CreateSellmeijer<Sellmeijer2011Calculator>();
            negativeAngle.BeddingAngle = -1;
            Assert.Throws<PipingException<Sellmeijer2011Calculator>>(() => negativeAngle.Calculate());

            var noDrag = CreateSellmeijer<SellmeijerOriginalCalculator>();
            noDrag.WhitesDragCoefficient = 0;
            Assert.Contains(TranslateHelper.Translate(noDrag, "WhitesDragCoeffIncorrectValue"), noDrag.Validate());
            Assert.Throws<PipingException<SellmeijerOriginalCalculator>>(() => noDrag.Calculate());
        }

        [Test]
        public void BlighGivesCriticalHeadAndFactorOfSafety()
        {
            var calculator = new BlighCalculator
            {
                D50 = 0.0002, SeepageLength = 60, HRiver = 5, HExit = 1, Rc = 0.3, DTotal = 2, ModelFactorPiping = 1
            };
            calculator.Calculate();

            // 0.0002 m = 200 µm lies in [150, 300), so the creep factor is 15: Hc = 60/15 = 4.
            // Reduced fall 5 - 1 - 0.3·2 = 3.4; FoS = 4/3.4 = 1.176471; Zp = 4 - 3.4 = 0.6;
            // Hcp = 4 + 1 + 0.6 = 5.6.
            Assert.AreEqual(4.0, calculator.Hc, 1e-9);
            Assert.AreEqual(1.176471, calculator.FoSp, 1e-6);
            Assert.AreEqual(0.6, calculator.Zp, 1e-9);
            Assert.AreEqual(5.6, calculator.Hcp, 1e-9);
        }

        [Test]
        public void PipingIsImpossibleWithoutCoverAndAquitardLevel()
        {
            // DTotal 0 makes the aquitard level decide: NaN means no piping (infinite factor); a
            // level at or below HExit means piping is possible again: 4/(5 - 1 - 0.3·0) = 1.
            var calculator = new BlighCalculator
            {
                D50 = 0.0002, SeepageLength = 60, HRiver = 5, HExit = 1, DTotal = 0, ModelFactorPiping = 1,
                BottomLevelAquitardAboveExitPointZ = double.NaN
            };
            calculator.Calculate();
            Assert.IsTrue(double.IsPositiveInfinity(calculator.FoSp));

            calculator.BottomLevelAquitardAboveExitPointZ = 0.5;
            calculator.Calculate();
            Assert.AreEqual(1.0, calculator.FoSp, 1e-9);
        }

        [Test]
        public void PipingBaseInvalidInputIsReportedAndThrown()
        {
            // Reduced fall 1 - 1 - 0·2 = 0, a negative Rc, and a NaN D50 each give a message.
            var calculator = new BlighCalculator { Language = LanguageType.English, HRiver = 1, HExit = 1, Rc = 0, DTotal = 2, D50 = double.NaN };
            var errors = calculator.Validate();
            Assert.Contains(TranslateHelper.Translate(calculator, "HRiver_HExit_Rc_DTotal_Zero"), errors);
            Assert.IsTrue(errors.Exists(e => e.Contains("D50")));

            calculator.Rc = -0.1;
            Assert.Contains(TranslateHelper.Translate(calculator, "RcLessThan0"), calculator.Validate());

            // The base class has no critical head of its own.
            Assert.Throws<Exception>(() => new PipingBaseCalculator().Calculate());
        }
    }
}
