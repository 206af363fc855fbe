/*
 * Tests PipingCalculatorBligh in three ways: argument checks in CalculatePipingFactor, two full
 * calculations against fixed expected factors, and the static CalculateHCritical. A calculator is
 * built from ModelParametersForPLLines, a number, a dike's gauge PL lines and gauges, and another
 * number. CalculatePipingFactor is then called with a Location, a surface line, a soil profile and
 * a final number. The Location, Dike and surface line are disposable, so they live in using
 * blocks. A missing input is expected to raise a different exception type depending on which
 * argument is absent.
 */
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Geotechnics.TestUtils;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// PipingCalculatorBlighTest
    /// </summary>
    [TestFixture]
    public class PipingCalculatorBlighTest
    {
        /// <summary>
        /// A null surface line is expected to raise ParameterMissingException, even though this
        /// calculator also gets null gauge PL lines and gauges.
        /// </summary>
        [Test]
        [ExpectedException(typeof(ParameterMissingException))]
        public void ThrowsExceptionWhenSurfaceLineParameterIsMissing()
        {
            // setup
            var soilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();
            var pc = new PipingCalculatorBligh(new ModelParametersForPLLines(), 0, null, null, 1);

            // call
            using (var location = new Location())
            {
                pc.CalculatePipingFactor(location, null, soilProfile, 0);
            }
        }

        [Test]
        [ExpectedException(typeof(DamFailureMechanismeCalculatorException))]
        public void ThrowsExceptionWhenSoilProfileParameterIsMissing()
        {
            // setup
            var calc = new PipingCalculatorBligh(new ModelParametersForPLLines(), 0, null, null, 1);
            // The surface line is present but has an empty geometry, so only the soil profile is
            // missing. That case is expected to raise DamFailureMechanismeCalculatorException
            // rather than ParameterMissingException.
            using (var surfaceLine = new Quarovan.Geotechnics.SurfaceLines.SurfaceLine2
            {
                Geometry = new Quarovan.Geotechnics.GeotechnicalGeometry.LocalizedGeometryPointString(),
                CharacteristicPoints = { GeometryMustContainPoint = true }
            })
            {
                // call
                using (var location = new Location())
                {
                    calc.CalculatePipingFactor(location, surfaceLine, null, 0);
                }
            }
        }

        [Test]
        [ExpectedException(typeof(ParameterMissingException))]
        public void ThrowsExceptionWhenCharacteristicPointDikeToeAtRiverDoesNotExist()
        {
            // setup
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            {
                // replace the dike toe at river point by a point of different type
                var iDikeToeAtRiver = -1;
                // Finds the index of the first DikeToeAtRiver characteristic point; the break
                // leaves any later points of that type unchanged.
                for (int i = 0; i < surfaceLine.CharacteristicPoints.Count; i++)
                {
                    if (surfaceLine.CharacteristicPoints[i].CharacteristicPointType == Quarovan.Geotechnics.SurfaceLines.CharacteristicPointType.DikeToeAtRiver)
                    {
                        iDikeToeAtRiver = i;
                        break;
                    }
                }
                // Re-annotating that point as None removes the dike toe at river. The assert below
                // stops the test if that point can still be found, so a passing test means the
                // exception comes from the missing characteristic point.
                surfaceLine.CharacteristicPoints.Annotate(iDikeToeAtRiver, Quarovan.Geotechnics.SurfaceLines.CharacteristicPointType.None);
                Assert.IsNull(surfaceLine.CharacteristicPoints.GetGeometryPoint(Quarovan.Geotechnics.SurfaceLines.CharacteristicPointType.DikeToeAtRiver), "Test prerequisite failed.");

                using (var dike = new Dike())
                {
                    var soilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();
                    // A fresh Dike supplies the gauge PL lines and gauges, and the second argument
                    // is 1 here instead of the 0 used in the first two tests.
                    var pc = new PipingCalculatorBligh(new ModelParametersForPLLines(), 1, dike.GaugePLLines, dike.Gauges, 1);

                    // call
                    using (var location = new Location())
                    {
                        pc.CalculatePipingFactor(location, surfaceLine, soilProfile, 0);
                    }
                }
            }
        }

        [Test]
        public void CanCalculateThePipingFactorUsingBlighNoUplift()
        {
            // setup
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            using (var dike = new Dike())
            {
                var soilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile();
                var pc = new PipingCalculatorBligh(new ModelParametersForPLLines(), 1, dike.GaugePLLines, dike.Gauges, 1);

                // call
                using (var location = new Location())
                {
                    // With the clay-sand-clay-sand profile and final argument 0, the expected
                    // factor is exactly 90; AreEqual compares the nullable result without a
                    // tolerance.
                    double? result = pc.CalculatePipingFactor(location, surfaceLine, soilProfile, 0);
                    const double resultExpected = 90;
                    Assert.AreEqual(resultExpected, result);
                }
            }
        }

        /// <summary>
        /// Calculate an extra case manually.
        /// </summary>
        [Test]
        public void CanCalculateThePipingFactorUsingBligh()
        {
            // setup
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            using (var dike = new Dike())
            {
                var soilProfile = FactoryForSoilProfileTests.CreateClaySandProfileForPipingBligh();
                // DampingFactorPL4 is set to 0.0, a clay-sand profile made for this case is used,
                // and the final argument is 2. The expected factor is 4.5, compared exactly.
                var pc = new PipingCalculatorBligh(new ModelParametersForPLLines() { DampingFactorPL4 = 0.0 }, 1, dike.GaugePLLines, dike.Gauges, 1);

                // call
                using (var location = new Location())
                {
                    double? result = pc.CalculatePipingFactor(location, surfaceLine, soilProfile, 2);
                    const double resultExpected = 4.5;
                    Assert.AreEqual(resultExpected, result);
                }
            }
        }

        [Test]
        public void CanCalculateHCritical()
        {
            // The asserted results are the first argument divided by 18 when the second is 180,
            // and by 15 when it is 260. So 15/18 = 0.8333, 15/15 = 1, 20/18 = 1.1111, 20/15 =
            // 1.3333 and 60/18 = 3.3333, each checked to within 0.00001.
            double liVal = PipingCalculatorBligh.CalculateHCritical(15, 180);
            Assert.AreEqual(0.833333, liVal, 0.00001);

            liVal = PipingCalculatorBligh.CalculateHCritical(15, 260);
            Assert.AreEqual(1, liVal, 0.00001);

            liVal = PipingCalculatorBligh.CalculateHCritical(20, 180);
            Assert.AreEqual(1.111111111, liVal, 0.00001);

            liVal = PipingCalculatorBligh.CalculateHCritical(20, 260);
            Assert.AreEqual(1.333333333, liVal, 0.00001);

            liVal = PipingCalculatorBligh.CalculateHCritical(60, 180);
            Assert.AreEqual(3.333333333, liVal, 0.00001);
        }

    }
}
