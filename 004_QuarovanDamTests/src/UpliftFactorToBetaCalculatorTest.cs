/*
 * Checks the static ComputeBetaFromUpliftFactor, which maps an uplift factor to a beta value, for
 * factors inside the range, at and beyond both bounds, and for a negative factor that must throw.
 * Every expected value fits beta = 18 × (factor − 1).
 */
using Quarovan.Dam.Data;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class UpliftFactorToBetaCalculatorTest
    {
        /// <summary>
        /// Absolute tolerance for every AreEqual in this fixture.
        /// </summary>
        private const double CTolerance = 0.0001;
        /// <summary>
        /// These are the betas at factors 2.0 and 0.4, but they are not caps: the tests expect
        /// factors beyond them to give betas further out.
        /// </summary>
        private const double CBetaMax = 18;
        private const double CBetaMin = -10.8;

        [Test]
        public void UpliftFactorsBelowLowerBoundaryComputedCorrectly()
        {
            // Zero is still accepted and, like 0.2, yields a beta below the lower bound instead of
            // being clamped to it.
            Assert.AreEqual(CBetaMin, UpliftFactorToBetaCalculator.ComputeBetaFromUpliftFactor(0.4), CTolerance);
            Assert.IsTrue(UpliftFactorToBetaCalculator.ComputeBetaFromUpliftFactor(0.2) < CBetaMin);
            Assert.IsTrue(UpliftFactorToBetaCalculator.ComputeBetaFromUpliftFactor(0) < CBetaMin);
        }

        [Test]
        public void UpliftFactorsAboveUpperBoundaryComputedCorrectly()
        {
            Assert.AreEqual(CBetaMax, UpliftFactorToBetaCalculator.ComputeBetaFromUpliftFactor(2.0), CTolerance);
            Assert.IsTrue(UpliftFactorToBetaCalculator.ComputeBetaFromUpliftFactor(3.0) > CBetaMax);
        }

        [Test]
        public void UpliftFactorsWithinNormalRangeComputedCorrectly()
        {
            // Worked case: 0.6 gives 18 × (0.6 − 1) = −7.2, and factor 1.0 is where beta crosses
            // zero.
            Assert.AreEqual(-7.2, UpliftFactorToBetaCalculator.ComputeBetaFromUpliftFactor(0.6), CTolerance);
            Assert.AreEqual(-3.6, UpliftFactorToBetaCalculator.ComputeBetaFromUpliftFactor(0.8), CTolerance);
            Assert.AreEqual(-1.8, UpliftFactorToBetaCalculator.ComputeBetaFromUpliftFactor(0.9), CTolerance);
            Assert.AreEqual(-0.36, UpliftFactorToBetaCalculator.ComputeBetaFromUpliftFactor(0.98), CTolerance);
            Assert.AreEqual(0.0, UpliftFactorToBetaCalculator.ComputeBetaFromUpliftFactor(1.0), CTolerance);
            Assert.AreEqual(1.8, UpliftFactorToBetaCalculator.ComputeBetaFromUpliftFactor(1.1), CTolerance);
            Assert.AreEqual(3.6, UpliftFactorToBetaCalculator.ComputeBetaFromUpliftFactor(1.2), CTolerance);
            Assert.AreEqual(14.4, UpliftFactorToBetaCalculator.ComputeBetaFromUpliftFactor(1.8), CTolerance);
        }

        [Test]
        [ExpectedException(typeof(UpliftFactorToBetaCalculatorException))]
        public void UpliftFactorLessThanZeroRaisesException()
        {
            // Only negative factors are rejected, since zero passes in the test above.
            UpliftFactorToBetaCalculator.ComputeBetaFromUpliftFactor(-1.0);
        }
    }
}
