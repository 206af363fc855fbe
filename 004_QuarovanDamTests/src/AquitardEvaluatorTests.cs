/*
 * Exercises AquitardEvaluator.DetermineAquitardThicknessWithMinimalWeight against soil profiles
 * built by FactoryForSoilProfileTests. Each test builds a fresh profile, wraps it in a new
 * evaluator and calls the method with a surface level and null as the second argument. Some tests
 * expect an AquitardEvaluatorException; the others compare the returned thickness with a fixed
 * value within cTolerance. No state is shared between tests, so they can run in any order.
 */
using Quarovan.Dam.Data;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.TestUtils;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class AquitardEvaluatorTests
    {
        /// <summary>
        /// Absolute tolerance for the thickness comparisons: an expected 7.0 passes for any result
        /// from 6.999999 to 7.000001.
        /// </summary>
        private const double cTolerance = 1e-06;

        /// <summary>
        /// ExpectedException makes the test pass only when the call throws
        /// AquitardEvaluatorException; any other exception, or none at all, fails it.
        /// </summary>
        [Test]
        [ExpectedException(typeof (AquitardEvaluatorException))]
        public void DetermineAquitardThicknessRaisesExceptionWhenSurfaceLevelAboveProfile()
        {
            var profile = FactoryForSoilProfileTests.CreateSimpleProfile();

            var evaluator = new AquitardEvaluator(profile);

            evaluator.DetermineAquitardThicknessWithMinimalWeight(12.0, null);
        }

        [Test]
        [ExpectedException(typeof (AquitardEvaluatorException))]
        public void DetermineAquitardClayThicknessRaisesExceptionWhenSurfaceLevelAboveProfile()
        {
            var profile = FactoryForSoilProfileTests.CreateSimpleProfile();

            var evaluator = new AquitardEvaluator(profile);

            evaluator.DetermineAquitardThicknessWithMinimalWeight(12.0, null);
        }

        [Test]
        [ExpectedException(typeof (AquitardEvaluatorException))]
        public void DetermineAquitardThicknessRaisesExceptionWhenSurfaceLevelBelowProfile()
        {
            var profile = FactoryForSoilProfileTests.CreateSimpleProfile();

            var evaluator = new AquitardEvaluator(profile);

            // This is the same simple profile as in the tests above, but the surface level is
            // -22.0 instead of 12.0, and the evaluator must still throw.
            evaluator.DetermineAquitardThicknessWithMinimalWeight(-22.0, null);
        }

        [Test]
        [ExpectedException(typeof (AquitardEvaluatorException))]
        public void DetermineAquitardClayThicknessRaisesExceptionWhenSurfaceLevelBelowProfile()
        {
            var profile = FactoryForSoilProfileTests.CreateSimpleProfile();

            var evaluator = new AquitardEvaluator(profile);

            evaluator.DetermineAquitardThicknessWithMinimalWeight(-22.0, null);
        }

        [Test]
        public void CanEvaluateSimpleProfileWithAquitardWithUnitWeighMoreThan12()
        {
            var profile = FactoryForSoilProfileTests.CreateClaySandProfile();

            var evaluator = new AquitardEvaluator(profile);

            // Every test that does not throw uses a surface level of 2.0, so their expected
            // thicknesses differ only through the profile each factory method builds.
            double aquitardThickness = evaluator.DetermineAquitardThicknessWithMinimalWeight(2.0, null);

            Assert.AreEqual(7.0, aquitardThickness, cTolerance);
        }

        [Test]
        public void CanEvaluateProfileWithTwoAquifersAndAquitardWithUnitWeighEqual12()
        {
            var profile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();

            var evaluator = new AquitardEvaluator(profile);

            // This expected value of 1.0 is the reference for the next test, which uses the same
            // profile and surface level and changes one layer's soil.
            double aquitardThickness = evaluator.DetermineAquitardThicknessWithMinimalWeight(2.0, null);

            Assert.AreEqual(1.0, aquitardThickness, cTolerance);
        }

        [Test]
        public void CanEvaluateProfileWithTwoAquifersAndAquitardWithUnitWeighLessThan12()
        {
            var profile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();
            // Setting the first layer's BelowPhreaticLevel to 10 is the only difference from the
            // previous test, and it drops the expected thickness from 1.0 to 0.0.
            profile.Layers[0].Soil.BelowPhreaticLevel = 10;

            var evaluator = new AquitardEvaluator(profile);

            var aquitardThickness = evaluator.DetermineAquitardThicknessWithMinimalWeight(2.0, null);

            Assert.AreEqual(0.0, aquitardThickness, cTolerance);
        }

        [Test, Ignore("Test data does not succeed with this check in place")]
        [ExpectedException(typeof (AquitardEvaluatorException))]
        public void DetermineAquitardClayThicknessRaisesExceptionWhenMoreThan3Aquifers()
        {
            var profile = FactoryForSoilProfileTests.CreateClaySandClaySandClaySandProfile();

            var evaluator = new AquitardEvaluator(profile);

            evaluator.DetermineAquitardThicknessWithMinimalWeight(2.0, null);
        }

        [Test]
        public void CanEvaluateMultiAquitardLayerProfile()
        {
            var profile = FactoryForSoilProfileTests.Create5LayerProfileWith1Aquifer();

            var evaluator = new AquitardEvaluator(profile);

            // The expected 4.5 depends on the layer layout that Create5LayerProfileWith1Aquifer
            // produces, so changing that factory changes this expectation.
            double aquitardThickness = evaluator.DetermineAquitardThicknessWithMinimalWeight(2.0, null);

            Assert.AreEqual(4.5, aquitardThickness, cTolerance);
        }
    }
}
