using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Geotechnics.TestUtils;

namespace Quarovan.Dam.Tests.DamData
{
    [TestFixture]
    public class PipingCalculatorBlighTests
    {
        /// <summary>
        /// Tutorial dike, clay weighing 1 from 5 on fine sand from -5 (D70 0.00015), river at 3,
        /// polder level 0, no damping. At the dike toe (50.5, surface 0, PL1 at the polder level 0)
        /// 5 m of clay, 5 against 9.81 * (3 + 5) = 78.48: 0.063710, uplift. Seepage length
        /// 50.5 - 10 = 40.5, D50 0.81 * 150 = 121.5 gives creep factor 18: critical head 2.25; the
        /// head 3 - max(0, 0) - 0.3 * 5 = 1.5: factor 2.25 / 1.5 = 1.5.
        /// </summary>
        [Test]
        public void PipingFactorAtTheFirstUpliftLocationAtTheDikeToe()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            using (var dike = new Dike())
            using (var location = new Location())
            {
                var calculator = new PipingCalculatorBligh(new ModelParametersForPLLines(), 1, dike.GaugePLLines, dike.Gauges, 1);

                double? factor = calculator.CalculatePipingFactor(location, surfaceLine, FactoryForSoilProfileTests.CreateClaySandProfileForPipingBligh(), 3);

                Assert.AreEqual(50.5, calculator.UpliftLocationAndResult.X, 1e-9);
                Assert.AreEqual(0.063710, calculator.UpliftLocationAndResult.UpliftFactor.Value, 1e-6);
                Assert.AreEqual(2.25, calculator.HCritical, 1e-9);
                Assert.AreEqual(1.5, factor.Value, 1e-9);
            }
        }
    }
}
