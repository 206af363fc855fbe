using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Geotechnics.TestUtils;

namespace Quarovan.Dam.Tests.DamData
{
    [TestFixture]
    public class PipingCalculatorBlighTests
    {
        /// <summary>
        /// Tutorial dike, clay from 5 on sand from -3 (D70 0.0002), river at 2, polder level 0,
        /// no damping. At 58.5 (surface 0) 3 m of wet clay, 51 against 9.81 * (2 + 3) = 49.05:
        /// 1.04, no uplift; in the ditch (59.5, surface -2) 1 m of clay and 2 m of water, 17 +
        /// 19.62 = 36.62: 0.7466, uplift. Seepage length 59.5 - 10 = 49.5, D50 0.81 * 200 = 162
        /// gives creep factor 15: critical head 3.3; the head 2 - max(0, -2) - 0.3 * 1 = 1.7:
        /// factor 3.3 / 1.7 = 1.941176.
        /// </summary>
        [Test]
        public void PipingFactorAtTheFirstUpliftLocationBehindTheDike()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            using (var dike = new Dike())
            using (var location = new Location())
            {
                var calculator = new PipingCalculatorBligh(new ModelParametersForPLLines(), 1, dike.GaugePLLines, dike.Gauges, 1);

                double? factor = calculator.CalculatePipingFactor(location, surfaceLine, FactoryForSoilProfileTests.CreateClaySandProfileForPipingBligh(), 2);

                Assert.AreEqual(59.5, calculator.UpliftLocationAndResult.X, 1e-9);
                Assert.AreEqual(0.746585, calculator.UpliftLocationAndResult.UpliftFactor.Value, 1e-6);
                Assert.AreEqual(3.3, calculator.HCritical, 1e-9);
                Assert.AreEqual(1.941176, factor.Value, 1e-6);
            }
        }
    }
}
