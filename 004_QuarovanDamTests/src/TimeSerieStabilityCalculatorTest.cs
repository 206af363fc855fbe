/*
 * Checks which stability models CalculationHelper.GetMStabModelsToCalculate returns for a given
 * input value, with cases below, inside and above a band. In the asserted cases, 0.5 gives only
 * BishopUpliftVan, 1.5 gives only FellAc, and 1.0, 1.1 and 1.2 give both.
 */
using System.Collections.Generic;
using Quarovan.Dam.Data;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class TimeSerieStabilityCalculatorTest
    {
        private TimeSerieStabilityCalculator timeSerieStabilityCalculator;

        [SetUp]
        public void TestSetup()
        {
            //Create a TimeSerieStabilityCalculator
            timeSerieStabilityCalculator = new TimeSerieStabilityCalculator();
        }

        [Test]
        public void MStabModelsToCalculate()
        {
            IList<MStabModelType> models;
            
            models = CalculationHelper.GetMStabModelsToCalculate(0.5);
            Assert.AreEqual(1, models.Count);
            Assert.AreEqual(MStabModelType.BishopUpliftVan, models[0]);

            // 1.5 lies above the tested range of 1.0 to 1.2, so BishopUpliftVan is dropped and
            // only FellAc remains.
            models = CalculationHelper.GetMStabModelsToCalculate(1.5);
            Assert.AreEqual(1, models.Count);
            Assert.AreEqual(MStabModelType.FellAc, models[0]);

            models = CalculationHelper.GetMStabModelsToCalculate(1.1);
            Assert.AreEqual(2, models.Count);
            Assert.AreEqual(MStabModelType.FellAc, models[0]);
            Assert.AreEqual(MStabModelType.BishopUpliftVan, models[1]);

            // 1.0 is the lowest value tested that returns both models. The list order, FellAc
            // first and then BishopUpliftVan, is asserted as well as its contents.
            models = CalculationHelper.GetMStabModelsToCalculate(1.0);
            Assert.AreEqual(2, models.Count);
            Assert.AreEqual(MStabModelType.FellAc, models[0]);
            Assert.AreEqual(MStabModelType.BishopUpliftVan, models[1]);

            models = CalculationHelper.GetMStabModelsToCalculate(1.2);
            Assert.AreEqual(2, models.Count);
            Assert.AreEqual(MStabModelType.FellAc, models[0]);
            Assert.AreEqual(MStabModelType.BishopUpliftVan, models[1]);
        }
    }
}
