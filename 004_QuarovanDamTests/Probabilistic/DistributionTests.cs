using NUnit.Framework;
using Quarovan.Probabilistic;

namespace Quarovan.Dam.Tests.Probabilistic
{
    /// <summary>
    /// Cumulative distribution and its inverse of the normal, log-normal and Student-t stochasts,
    /// against values worked out by hand (and checked with a statistics package).
    /// </summary>
    [TestFixture]
    public class DistributionTests
    {
        [Test]
        public void NormalCdfAndInverse()
        {
            // Mean 10, deviation 2: x = 13 is u = 1.5, Phi(1.5) = 0.933193;
            // the 95% value is 10 + 2 * 1.644854 = 13.289707.
            var stochast = new Stochast(DistributionType.Normal, 10, 2);

            Assert.AreEqual(0.933193, stochast.GetCDFFromX(13), 1e-6);
            Assert.AreEqual(13.289707, stochast.GetXFromP(0.95), 1e-5);
            Assert.AreEqual(1.5, stochast.GetUFromX(13), 1e-9);
        }

        [Test]
        public void LogNormalCdfAndInverse()
        {
            // Mean 10, deviation 2: sigma = sqrt(ln(1 + 0.2^2)) = 0.198042,
            // mu = ln(10) - sigma^2 / 2 = 2.282975.
            // CDF(12) = Phi((ln 12 - mu) / sigma) = Phi(1.018869) = 0.846051;
            // x at u = 1 is exp(mu + sigma) = 11.953414; the 5% value is exp(mu - 1.644854 sigma) = 7.079649.
            var stochast = new Stochast(DistributionType.LogNormal, 10, 2);

            Assert.AreEqual(0.846051, stochast.GetCDFFromX(12), 1e-6);
            Assert.AreEqual(11.953414, stochast.GetXFromU(1), 1e-5);
            Assert.AreEqual(7.079649, stochast.GetXFromP(0.05), 1e-5);
        }

        [Test]
        public void StudentTCdfAndInverseFromTable()
        {
            // Mean 10, deviation 2, 11 observations: 10 degrees of freedom, t(0.05; 10) = 1.8125 in the table.
            // The 95% value is 10 + 2 * 1.8125 = 13.625, the 5% value 10 - 3.625 = 6.375;
            // CDF(12) = T10((12 - 10) / 2 = 1) = 0.829553.
            var stochast = new Stochast(DistributionType.StudentT, 10, 2) { Observations = 11 };

            Assert.AreEqual(13.625, stochast.GetXFromP(0.95), 1e-9);
            Assert.AreEqual(6.375, stochast.GetXFromP(0.05), 1e-9);
            Assert.AreEqual(0.829553, stochast.GetCDFFromX(12), 1e-6);
            Assert.AreEqual(0.95, stochast.GetCDFFromX(13.625), 1e-4);
        }

        [Test]
        public void StudentTInterpolatesBetweenTableRows()
        {
            // 36 observations: 35 degrees of freedom lie halfway between the rows 30 (1.6973) and
            // 40 (1.6839), so t = 1.6906 and the 95% value is 10 + 2 * 1.6906 = 13.3812.
            var stochast = new Stochast(DistributionType.StudentT, 10, 2) { Observations = 36 };

            Assert.AreEqual(13.3812, stochast.GetXFromP(0.95), 1e-9);
        }

        [Test]
        public void StudentTWithoutDegreesOfFreedomGivesNaN()
        {
            // One observation leaves no degrees of freedom.
            var stochast = new Stochast(DistributionType.StudentT, 10, 2) { Observations = 1 };

            Assert.IsNaN(stochast.GetXFromP(0.95));
            Assert.IsNaN(stochast.GetCDFFromX(12));
        }

        [Test]
        public void BetaWithShapesTwoAndFive()
        {
            // Shapes 2 and 5: CDF(x) = 1 - (1 - x)^6 - 6x(1 - x)^5, so CDF(0.2) = 1 - 0.262144 - 0.393216 = 0.34464;
            // the density there is 30 * 0.2 * 0.8^4 = 2.4576.
            var stochast = new Stochast(DistributionType.Beta) { Shape = 2, ShapeB = 5 };

            Assert.AreEqual(0.34464, stochast.GetCDFFromX(0.2), 1e-9);
            Assert.AreEqual(2.4576, stochast.GetPDFFromX(0.2), 1e-9);
            Assert.AreEqual(0.2, stochast.GetXFromP(0.34464), 1e-4);
        }

        [Test]
        public void ExponentialCdfWithRateTwo()
        {
            // Rate 2, shift 0: CDF(0.5) = 1 - exp(-2 * 0.5) = 0.632121; the median is ln 2 / 2 = 0.346574.
            var stochast = new Stochast(DistributionType.Exponential) { Rate = 2, Shift = 0 };

            Assert.AreEqual(0.632121, stochast.GetCDFFromX(0.5), 1e-6);
            Assert.AreEqual(0.346574, stochast.GetXFromP(0.5), 1e-6);
        }

        [Test]
        public void TruncatedNormalTextWithOpenMinimumIsReadBack()
        {
            // No minimum and a maximum of 15: the text of the stochast, read into another one, gives
            // both bounds back.
            var stochast = new Stochast(DistributionType.TruncatedNormal, 10, 2, double.NaN, 15);
            var copy = new Stochast(DistributionType.TruncatedNormal, 10, 2, 0, 20);

            copy.TryParse(stochast.ToString());

            Assert.IsNaN(copy.Minimum);
            Assert.AreEqual(15, copy.Maximum, 1e-9);
        }
    }
}
