/*
 * Exercises UpliftLocationDeterminator, which combines a surface line, a one-dimensional soil
 * profile and PL lines to report locations with their uplift factors. Three tests each leave out
 * one of those inputs and expect UpliftLocationDeterminatorException from GetLocationAndResult.
 * The other tests build the inputs from the test factories, sometimes with PL lines generated by
 * CreatePLLines. They compare the returned location with a characteristic point or with fixed
 * coordinates, and the uplift factor with precomputed values.
 */
using Quarovan.Dam.Data;
using Quarovan.Dam.TestHelper;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.TestUtils;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class UpliftLocationDeterminatorTest
    {
        /// <summary>
        /// Generates PL lines at the given river level with a fixed polder level of −0.5, fixed
        /// damping factors and a fixed penetration length. The precomputed factors in the tests
        /// therefore depend on these settings as well as on the factory geometry.
        /// </summary>
        private static PLLines CreatePLLines(SurfaceLine2 surfaceLine, SoilProfile1D soilProfile, double riverLevel,
                                             bool isUseOvenDryUnitWeight)
        {
            // Adjusting PL3 and PL4 to prevent uplift is turned off, so the heads stay as
            // generated and the tests below can find factors under 1.0.
            var plLinesCreator = new PLLinesCreator
                {
                    IsUseOvenDryUnitWeight = isUseOvenDryUnitWeight,
                    SoilProfile = soilProfile,
                    SurfaceLine = surfaceLine,
                    WaterLevelRiverHigh = riverLevel,
                    WaterLevelPolder = -0.5,
                    ModelParametersForPLLines = {DampingFactorPL3 = 0.3, DampingFactorPL4 = 0.4, PenetrationLength = 1.5},
                    IsAdjustPL3AndPL4SoNoUpliftWillOccurEnabled = false
                };

            // CreateAllPLLines takes a Location; an H1 location is supplied and disposed once the
            // call returns.
            using (var location = new Location {DamType = DamType.H1})
            {
                return plLinesCreator.CreateAllPLLines(location);
            }
        }

        [TestFixtureSetUp]
        public void FixtureSetup()
        {
        }

        [TestFixtureTearDown]
        public void FixtureTearDown()
        {
        }

        /// <summary>
        /// Surface line and PL lines are set but SoilProfile is not, so the query must throw rather
        /// than return a result.
        /// </summary>
        [Test]
        [ExpectedException(typeof(UpliftLocationDeterminatorException))]
        public void ThrowsExceptionIfSoilProfileNotAssignedInUpliftLocationDeterminator()
        {
            using (SurfaceLine2 surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            {
                var locationDeterminator = new UpliftLocationDeterminator
                    {
                        SurfaceLine = surfaceLine,
                        PLLines = PLLinesFactoryForTests.CreatePLLinesForUpliftLocationDeterminatorTests()
                    };

                locationDeterminator.GetLocationAndResult(1.0);
            }
        }

        /// <summary>
        /// The same check with PLLines left unset.
        /// </summary>
        [Test]
        [ExpectedException(typeof(UpliftLocationDeterminatorException))]
        public void ThrowsExceptionIfPLLinesNotAssignedInUpliftLocationDeterminator()
        {
            using (SurfaceLine2 surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            {
                var locationDeterminator = new UpliftLocationDeterminator
                    {
                        SurfaceLine = surfaceLine,
                        SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile()
                    };

                locationDeterminator.GetLocationAndResult(1.0);
            }
        }

        /// <summary>
        /// The same check with SurfaceLine left unset, so no disposable surface line is created.
        /// </summary>
        [Test]
        [ExpectedException(typeof(UpliftLocationDeterminatorException))]
        public void ThrowsExceptionIfSurfaceLineNotAssignedInUpliftLocationDeterminator()
        {
            var locationDeterminator = new UpliftLocationDeterminator
                {
                    SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfile(),
                    PLLines = PLLinesFactoryForTests.CreatePLLinesForUpliftLocationDeterminatorTests()
                };

            locationDeterminator.GetLocationAndResult(1.0);
        }

        [Test]
        public void CheckIfUpliftIsDetectedForBothSandlayers()
        {
            using (SurfaceLine2 surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineForPipingBligh())
            {
                var upliftLocationDeterminator = new UpliftLocationDeterminator
                    {
                        SoilProfile = FactoryForSoilProfileTests.CreateClaySandClaySandProfileForPipingBligh(),
                        PLLines = PLLinesFactoryForTests.CreatePLLinesForUpliftLocationDeterminatorTests(),
                        SurfaceLine = surfaceLine
                    };

                // With a required factor of 1.0 and a profile holding two sand layers, the
                // reported location is expected to be the ditch point on the dike side.
                UpliftLocationAndResult incrementalResult = upliftLocationDeterminator.GetLocationAndResult(1.0);

                Assert.IsTrue(incrementalResult.LocationEquals(upliftLocationDeterminator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide)));
            }
        }

        [Test]
        public void GetLowestUpliftFactorCoordinateFromSimpleSurfaceLineAndOneSandLayerProfile()
        {
            using (SurfaceLine2 surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            {
                SoilProfile1D profile = FactoryForSoilProfileTests.CreateClaySandProfile();
                // River level 4, with the oven-dry option off.
                PLLines plLines = CreatePLLines(surfaceLine, profile, 4, false);

                var upliftLocationDeterminator = new UpliftLocationDeterminator
                    {
                        SurfaceLine = surfaceLine,
                        SoilProfile = profile,
                        PLLines = plLines
                    };

                UpliftLocationAndResult resultAtMaxUpliftFactor =
                    upliftLocationDeterminator.GetLocationAtWithLowestUpliftFactor();

                // The lowest factor is expected at X 59.5 and Z −2. The 1e-6 tolerance ties these
                // values to the exact factory geometry and PL-line settings.
                Assert.AreEqual(59.5, resultAtMaxUpliftFactor.X, 0.000001);
                Assert.AreEqual(-2, resultAtMaxUpliftFactor.Z, 0.000001);
                Assert.AreEqual(0.675781015, resultAtMaxUpliftFactor.UpliftFactor.Value, 0.000001);
            }
        }

        [Test]
        public void GetLocationInPolderNearestDikeWithUpliftFactorLowerThanOneFromSimpleSurfaceLineAndOneSandLayerProfile()
        {
            using (SurfaceLine2 surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            {
                SoilProfile1D profile = FactoryForSoilProfileTests.CreateClaySandProfileForPipingBligh();
                PLLines plLines = CreatePLLines(surfaceLine, profile, 4, false);

                var upliftLocationDeterminator = new UpliftLocationDeterminator
                    {
                        SurfaceLine = surfaceLine,
                        SoilProfile = profile,
                        PLLines = plLines
                    };

                // The polder location nearest the dike with a factor below 1.0 is expected to be
                // the dike-side ditch point, with a factor of about 0.067.
                UpliftLocationAndResult resultAtMaxUpliftFactor = upliftLocationDeterminator.GetLocationInPolderNearestDikeWithUpliftFactorLowerThanRequired(1.0);

                Assert.IsTrue(resultAtMaxUpliftFactor.LocationEquals(upliftLocationDeterminator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide)));

                Assert.AreEqual(0.0666253589441213, resultAtMaxUpliftFactor.UpliftFactor.Value, 0.000001);
            }
        }

        [Test]
        public void GetLocationInPolderNearestDikeWithUpliftFactorLowerThanOneFromSimpleSurfaceLineAndOneSandLayerProfileAndDryOption()
        {
            using (SurfaceLine2 surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            {
                SoilProfile1D profile = FactoryForSoilProfileTests.CreateClaySandProfileForPipingBligh();

                // Each layer's dry unit weight takes the former above-phreatic weight, which is
                // then raised by 1, so the oven-dry option decides which of two different values
                // applies.
                foreach (
                    SoilLayer1D layer1D in profile.Layers)
                {
                    layer1D.Soil.DryUnitWeight = layer1D.Soil.AbovePhreaticLevel;
                    layer1D.Soil.AbovePhreaticLevel = layer1D.Soil.AbovePhreaticLevel + 1d;
                }

                // The PL lines are still generated with the oven-dry flag false; only the
                // determinator is given IsUseOvenDryUnitWeight = true.
                PLLines plLines = CreatePLLines(surfaceLine, profile, 4, false);

                var upliftLocationDeterminator = new UpliftLocationDeterminator
                {
                    SurfaceLine = surfaceLine,
                    SoilProfile = profile,
                    PLLines = plLines,
                    IsUseOvenDryUnitWeight = true
                };

                UpliftLocationAndResult resultAtMaxUpliftFactor = upliftLocationDeterminator.GetLocationInPolderNearestDikeWithUpliftFactorLowerThanRequired(1.0);

                Assert.IsTrue(resultAtMaxUpliftFactor.LocationEquals(upliftLocationDeterminator.SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide)));

                // The expected factor equals that of the previous test, which used the unchanged
                // weights that the dry weights now hold.
                Assert.AreEqual(0.0666253589441213, resultAtMaxUpliftFactor.UpliftFactor.Value, 0.000001);
            }
        }
    }
}
