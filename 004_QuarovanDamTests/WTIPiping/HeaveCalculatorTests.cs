/*
 * Tests heave calculators. HeaveCalculator derives the gradient from PhiExit, HExit and DTotal;
 * HeaveCutoffCalculator takes the gradient as input. Both then yield the margin Zh, the factor
 * FoSh and the critical head Hch. The tests check worked values, validation messages and the
 * PipingException on bad input, which is thrown only after the values before the fault are set.
 * The last test checks how PiezoHeadCalculator interpolates the exit head.
 */
using NUnit.Framework;
using Quarovan.Standard.Language;
using Quarovan.WTIPiping;

namespace Quarovan.Dam.Tests.WTIPiping
{
    [TestFixture]
    public class HeaveCalculatorTests
    {
        [Test]
        public void HeaveGivesGradientAndFactorOfSafety()
        {
            // Ich 0.5 against a gradient of 0.4 leaves a positive margin, so the factor of safety
            // comes out above 1.
            var calculator = new HeaveCalculator { PhiExit = 3, HExit = 1, DTotal = 5, Ich = 0.5, PhiPolder = 0.5, RExit = 0.8 };
            calculator.Calculate();

            // Gradient (3 - 1)/5 = 0.4; Zh = 0.5 - 0.4 = 0.1; FoSh = 0.5/0.4 = 1.25;
            // Hch = (0.5·5 + (1 - 0.5))/0.8 + 0.5 = 3/0.8 + 0.5 = 4.25.
            Assert.AreEqual(0.4, calculator.Gradient, 1e-9);
            Assert.AreEqual(0.1, calculator.Zh, 1e-9);
            Assert.AreEqual(1.25, calculator.FoSh, 1e-9);
            Assert.AreEqual(4.25, calculator.Hch, 1e-9);
        }

        [Test]
        public void HeaveCutoffTakesGradientAsInput()
        {
            // No PhiExit or HExit-based gradient is needed here; the given Gradient feeds Zh and
            // FoSh directly.
            var calculator = new HeaveCutoffCalculator { Gradient = 0.25, Ich = 0.5, DTotal = 4, HExit = 1, PhiPolder = 0, RExit = 0.5 };
            calculator.Calculate();

            // Zh = 0.5 - 0.25 = 0.25; FoSh = 0.5/0.25 = 2; Hch = (0.5·4 + (1 - 0))/0.5 + 0 = 6.
            Assert.AreEqual(0.25, calculator.Zh, 1e-9);
            Assert.AreEqual(2.0, calculator.FoSh, 1e-9);
            Assert.AreEqual(6.0, calculator.Hch, 1e-9);
        }

        [Test]
        public void HeaveInvalidInputIsReportedAndThrown()
        {
            // RExit 0 is reported and thrown, after gradient and factor are set: 2/4 = 0.5.
            var heave = new HeaveCalculator { Language = LanguageType.English, PhiExit = 3, HExit = 1, DTotal = 4, Ich = 0.5, RExit = 0, PhiPolder = double.NaN };
            // Validate only collects messages; with the language set to English they match
            // TranslateHelper's text.
            var errors = heave.Validate();
            Assert.Contains(TranslateHelper.Translate(heave, "RexitIsZero"), errors);
            Assert.IsTrue(errors.Exists(e => e.Contains("PhiPolder")));
            // The exception type is generic over the calculator class, so the expected type must
            // name HeaveCalculator itself.
            Assert.Throws<PipingException<HeaveCalculator>>(() => heave.Calculate());
            Assert.AreEqual(0.5, heave.Gradient, 1e-9);

            // No cover: the factor of safety is 0.
            var noCover = new HeaveCalculator { PhiExit = 3, HExit = 1, DTotal = 0, Ich = 0.5 };
            // With DTotal 0, Calculate does not throw here; the test only requires FoSh to be 0.
            noCover.Calculate();
            Assert.AreEqual(0.0, noCover.FoSh);

            // A zero gradient in the cut-off form is reported and thrown, after Hch = (0.5·4 + 1)/1 = 3.
            var cutoff = new HeaveCutoffCalculator { Language = LanguageType.English, Gradient = 0, Ich = 0.5, DTotal = 4, HExit = 1 };
            Assert.Contains(TranslateHelper.Translate(cutoff, "IGradientZero"), cutoff.Validate());
            Assert.Throws<PipingException<HeaveCutoffCalculator>>(() => cutoff.Calculate());
            Assert.AreEqual(3.0, cutoff.Hch, 1e-9);

            // The gradient is valid again, so the throw that follows comes from RExit 0 alone.
            cutoff.Gradient = 0.25;
            cutoff.RExit = 0;
            Assert.Throws<PipingException<HeaveCutoffCalculator>>(() => cutoff.Calculate());
        }

        [Test]
        public void PiezoHeadInterpolatesBetweenPolderAndRiver()
        {
            // 1 + 0.25·(5 - 1) = 2; the ends: RExit 0 gives the polder level, 1 the river level.
            Assert.AreEqual(2.0, PiezoHeadCalculator.CalculatePhiExit(1, 0.25, 5), 1e-9);
            Assert.AreEqual(1.0, PiezoHeadCalculator.CalculatePhiExit(1, 0, 5), 1e-9);
            Assert.AreEqual(5.0, PiezoHeadCalculator.CalculatePhiExit(1, 1, 5), 1e-9);
        }
    }
}
