/*
 * Tests SchematizationFactorCalculation against one shared instance that a fixture-level setup
 * fills once: detriment factor 1.0, a location named "Test Location", factor data with required
 * probability 70, delta 0.025 and range 1.0 to 1.3, and two scenario results whose profile
 * probabilities each add to 100. Helper methods stamp one CalculationResult onto every scenario
 * and profile result. Each status-dependent test therefore sets the statuses it needs before
 * calling CalculateSchematizationFactorResultForType. Because the instance is shared, tests that
 * depend on DetrimentFactor or SchematizationFactorMin set those values themselves instead of
 * relying on setup.
 */
using Quarovan.Dam.Data;
using Quarovan.Dam.TestHelper;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class SchematizationFactorCalculationTest
    {
        #region Fields

        /// <summary>
        /// Created once per fixture instance and changed by both setup and tests, so values left by
        /// one test are visible to the next.
        /// </summary>
        private readonly SchematizationFactorCalculation schematizationFactorCalculation = new SchematizationFactorCalculation();

        #endregion

        #region Setup and TearDown

        /// <summary>
        /// Runs once before all tests in the fixture, not before each test, so everything built
        /// here is shared by every test.
        /// </summary>
        [TestFixtureSetUp]
        public void TestFixtureSetup()
        {
            schematizationFactorCalculation.DetrimentFactor = 1.0;
            schematizationFactorCalculation.Location = new Location("Test Location");

            schematizationFactorCalculation.SchematizationFactorData = new SchematizationFactorData
            {
                RequiredProbability = 70.0,
                SchematizationFactorDelta = 0.025,
                SchematizationFactorMax = 1.3,
                SchematizationFactorMin = 1.0
            };

            // Scenario01 has two profiles, 36 + 64 = 100, and its result safety factor 1.05 equals
            // its smaller profile factor; Scenario05 has five, 36 + 14 + 4 + 22 + 24 = 100, and
            // its result factor 0.76 equals its smallest profile factor.
            var scenarioResult2 = new RWScenariosResult();

            var scenarioResult2_1 = new RWScenarioResult
            {
                ScenarioType = ScenarioType.Scenario01,
                RWScenarioProfileResults =
                {
                    new RWScenarioProfileResult
                    {
                        // Each profile result repeats the scenario type of the scenario result
                        // that contains it.
                        ScenarioType = ScenarioType.Scenario01,
                        SoilGeometryProbability = new SoilGeometryProbability
                        {
                            SoilProfile = new SoilProfile1D {Name = "Prof 01A"},
                            Probability = 36
                        },
                        SafetyFactor = 1.05
                    },
                    new RWScenarioProfileResult
                    {
                        ScenarioType = ScenarioType.Scenario01,
                        SoilGeometryProbability = new SoilGeometryProbability
                        {
                            SoilProfile = new SoilProfile1D {Name = "Prof 01B"},
                            Probability = 64
                        },
                        SafetyFactor = 1.15
                    }
                },
                SafetyFactor = 1.05
            };
            scenarioResult2.RWScenarioResults.Add(scenarioResult2_1);

            var scenarioResult2_2 = new RWScenarioResult
            {
                ScenarioType = ScenarioType.Scenario05,
                RWScenarioProfileResults =
                {
                    new RWScenarioProfileResult
                    {
                        ScenarioType = ScenarioType.Scenario05,
                        SoilGeometryProbability = new SoilGeometryProbability
                        {
                            SoilProfile = new SoilProfile1D {Name = "Prof 05A"},
                            Probability = 36
                        },
                        SafetyFactor = 1.05
                    },
                    new RWScenarioProfileResult
                    {
                        ScenarioType = ScenarioType.Scenario05,
                        SoilGeometryProbability = new SoilGeometryProbability
                        {
                            SoilProfile = new SoilProfile1D {Name = "Prof 05B"},
                            Probability = 14
                        },
                        SafetyFactor = 1.265
                    },
                    new RWScenarioProfileResult
                    {
                        ScenarioType = ScenarioType.Scenario05,
                        SoilGeometryProbability = new SoilGeometryProbability
                        {
                            SoilProfile = new SoilProfile1D {Name = "Prof 05C"},
                            Probability = 4
                        },
                        SafetyFactor = 0.76
                    },
                    new RWScenarioProfileResult
                    {
                        ScenarioType = ScenarioType.Scenario05,
                        SoilGeometryProbability = new SoilGeometryProbability
                        {
                            SoilProfile = new SoilProfile1D {Name = "Prof 05D"},
                            Probability = 22
                        },
                        SafetyFactor = 1.01
                    },
                    new RWScenarioProfileResult
                    {
                        ScenarioType = ScenarioType.Scenario05,
                        SoilGeometryProbability = new SoilGeometryProbability
                        {
                            SoilProfile = new SoilProfile1D {Name = "Prof 05E"},
                            Probability = 24
                        },
                        SafetyFactor = 0.93
                    }
                },
                SafetyFactor = 0.76
            };

            scenarioResult2.RWScenarioResults.Add(scenarioResult2_2);

            // Assigned after both scenarios are added; the helper methods below walk this same
            // object through ScenariosResult.
            schematizationFactorCalculation.ScenariosResult = scenarioResult2;
        }

        [TestFixtureTearDown]
        public void TestFixtureTearDown()
        {
            // The location was created in fixture setup and lives for the whole fixture, so it is
            // disposed once here.
            schematizationFactorCalculation.Location.Dispose();
        }

        #endregion

        #region Custom utitily methods

        private void SetScenarioResultsAsSucceeded()
        {
            const CalculationResult status = CalculationResult.Succeeded;
            SetScenarioResultsAs(status);
        }

        /// <summary>
        /// Sets the status at both levels, the scenario and every profile inside it, so no result
        /// keeps a status left by an earlier test.
        /// </summary>
        private void SetScenarioResultsAs(CalculationResult status)
        {
            foreach (var scenarioResult in schematizationFactorCalculation.ScenariosResult.RWScenarioResults)
            {
                scenarioResult.CalculationResult = status;
                foreach (var scenarioProfileResult in scenarioResult.RWScenarioProfileResults)
                {
                    scenarioProfileResult.CalculationResult = status;
                }
            }
        }

        private void SetScenarioResultsAsFailed()
        {
            const CalculationResult status = CalculationResult.RunFailed;
            SetScenarioResultsAs(status);
        }

        #endregion

        #region Test methods

        /// <summary>
        /// Restores the previous detriment factor at the end so later tests see the earlier value;
        /// a failing assertion throws before that restore runs.
        /// </summary>
        [Test]
        public void TestDetermineAllowedProbabilty()
        {
            var detrimentFactorOld = schematizationFactorCalculation.DetrimentFactor;

            schematizationFactorCalculation.DetrimentFactor = 1.15;
            // The absolute tolerance of 1e-9 around 1.28e-07 is below one percent of the expected
            // value.
            Assert.AreEqual(1.28e-07, schematizationFactorCalculation.DetermineAllowedProbabilty(), 0.000000001);

            schematizationFactorCalculation.DetrimentFactor = 0.9;
            Assert.AreEqual(0.000617, schematizationFactorCalculation.DetermineAllowedProbabilty(), 0.000001);

            schematizationFactorCalculation.DetrimentFactor = detrimentFactorOld;
        }

        [Test]
        public void TestFailDetermineCalculateSchematizationFactorResultForTypeWhenNoSucceededScenarioResults()
        {
            // Marks every scenario and profile result RunFailed, so no succeeded result remains
            // for the calculation to use.
            SetScenarioResultsAsFailed();

            var rwSchematizationFactorResult = schematizationFactorCalculation.CalculateSchematizationFactorResultForType(SchematizationType.SF_1DRepresentative);
            //Assert
            Assert.AreEqual(CalculationResult.RunFailed, rwSchematizationFactorResult.CalculationResult);
            // On failure, location name and schematization type are still filled in, while profile
            // name, summed probability and factor stay at null and 0.
            Assert.AreEqual("Test Location", rwSchematizationFactorResult.LocationName);
            Assert.AreEqual(SchematizationType.SF_1DRepresentative, rwSchematizationFactorResult.SchematizationType);
            Assert.AreEqual(null, rwSchematizationFactorResult.SoilProfileName);
            Assert.AreEqual(0, rwSchematizationFactorResult.SummedProfileProbability);
            Assert.AreEqual(0, rwSchematizationFactorResult.SchematizationFactor);
        }

        [Test]
        public void TestDetermineCalculateSchematizationFactorResultForType()
        {
            // Statuses, factor minimum and detriment factor are set here rather than taken from
            // shared state that another test may have changed.
            SetScenarioResultsAsSucceeded();
            schematizationFactorCalculation.SchematizationFactorData.SchematizationFactorMin = 1.0;
            schematizationFactorCalculation.DetrimentFactor = 0.8951;
            var rwSchematizationFactorResult = schematizationFactorCalculation.CalculateSchematizationFactorResultForType(SchematizationType.SF_1DRepresentative);
            //Assert
            Assert.AreEqual(CalculationResult.Succeeded, rwSchematizationFactorResult.CalculationResult);
            Assert.AreEqual("Test Location", rwSchematizationFactorResult.LocationName);
            Assert.AreEqual(SchematizationType.SF_1DRepresentative, rwSchematizationFactorResult.SchematizationType);
            // Sorted by descending safety factor, the Scenario05 running total goes 14 (05B,
            // 1.265), 50 (05A, 1.05), then 72 with 05D at 1.01, the first total to reach the
            // required 70.
            Assert.AreEqual("Prof 05D", rwSchematizationFactorResult.SoilProfileName);
            Assert.AreEqual(72, rwSchematizationFactorResult.SummedProfileProbability);
            // 1.025 is SchematizationFactorMin 1.0 plus one SchematizationFactorDelta step of
            // 0.025, inside the 1.3 maximum.
            Assert.AreEqual(1.025, rwSchematizationFactorResult.SchematizationFactor);
        }

        #endregion
    }
}
