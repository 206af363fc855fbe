/*
 * Exercises the dam stability calculator through NUnit tests. Two fast tests check that
 * MinMStabResults picks the zone-1 result with the lower safety factor, and four fast tests pin
 * the three water levels a Scenario derives for the advanced probabilistic run. The other tests
 * build a Scenario from the tutorial surface line and a Location, configure a StabilityCalculator
 * for either a 1D soil profile or a 2D .sti geometry file, run Calculate, and then read the safety
 * factor or failure probability back from the scenario. Those calculator tests start executables
 * and open TestData files through paths relative to the working directory, and the log is cleared
 * after every test.
 */
namespace Quarovan.Dam.Tests
{
    using System.IO;

    using Quarovan.Dam.Data;
    using Quarovan.Dam.TestHelper;
    using Quarovan.Geometry;
    using Quarovan.Geotechnics.SurfaceLines;
    using Quarovan.Geotechnics.TestUtils;
    using Quarovan.Soilbase;
    using Quarovan.Standard;
    using Quarovan.Standard.Logging;

    using NUnit.Framework;

    /// <summary>
    /// <see cref="StabilityCalculator"/> unit tests
    /// </summary>
    [TestFixture]
    public class StabilityCalculatorTest
    {
        /// <summary>
        /// Absolute tolerance for the MinMStabResults comparisons, where the values are copied
        /// rather than computed; the kernel tests pass their own, wider tolerances.
        /// </summary>
        private const double tolerance = 0.0001;


        /// <summary>
        /// Runs after each test, whether it passed or failed.
        /// </summary>
        [NUnit.Framework.TearDown]
        public void TearDown()
        {
            // LogManager is reached statically, so entries logged by one test would otherwise
            // still be there when the next test starts.
            LogManager.Clear();
        }

        [Test]
        public void IsFirstParameterMinimalSafetyFactor()
        {
            // The nested initializer sets members on the zone1 that MStabResults already holds
            // instead of assigning a new zone1, so it depends on MStabResults creating zone1
            // itself.
            var a = new MStabResults
                        {
                            zone1 =
                                {
                                    safetyFactor = 2.0,
                                    circleSurfacePointRightXCoordinate = 12.0
                                }
                        };
            var b = new MStabResults
                        {
                            zone1 =
                                {
                                    safetyFactor = 3.0,
                                    circleSurfacePointRightXCoordinate = 10.0
                                }
                        };
            // a has the lower safety factor (2.0 against 3.0) but the larger x-coordinate (12.0
            // against 10.0). Getting both values back from a shows that the whole zone1 comes from
            // the same argument and that the choice is made on safety factor, not on x.
            MStabResults result = StabilityCalculator.MinMStabResults(a, b);

            Assert.AreEqual(a.zone1.safetyFactor, result.zone1.safetyFactor, tolerance);
            Assert.AreEqual(a.zone1.circleSurfacePointRightXCoordinate, result.zone1.circleSurfacePointRightXCoordinate, tolerance);

        }

        /// <summary>
        /// Mirror of the previous test: here the second argument has the lower safety factor, so a
        /// method that always returned its first argument would fail.
        /// </summary>
        [Test]
        public void IsSecondParameterMinimalSafetyFactor()
        {
            var a = new MStabResults
                        {
                            zone1 =
                                {
                                    safetyFactor = 2.0,
                                    circleSurfacePointRightXCoordinate = 12.0
                                }
                        };
            var b = new MStabResults
                        {
                            zone1 =
                                {
                                    safetyFactor = 1.0,
                                    circleSurfacePointRightXCoordinate = 10.0
                                }
                        };
            // b's safety factor 1.0 is below a's 2.0, so the test expects b's safety factor 1.0
            // and its x-coordinate 10.0.
            MStabResults result = StabilityCalculator.MinMStabResults(a, b);

            Assert.AreEqual(b.zone1.safetyFactor, result.zone1.safetyFactor, tolerance);
            Assert.AreEqual(b.zone1.circleSurfacePointRightXCoordinate, result.zone1.circleSurfacePointRightXCoordinate, tolerance);
        }

        [Test]
        [Category("Slow")]
        public void CanCalculateStabilitySafetyFactorGeometry1D()
        {
            // The nested using blocks dispose the calculator first, then the location, then the
            // surface line, whether the assertion passes or throws.
            using (SurfaceLine2 surfaceLine1D = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                using (var location = new Location())
                {
                    // The scenario is built from both the location and the surface line, so it
                    // must not outlive either using block.
                    Scenario scenario = FactoryForStabilityTests.CreateScenarioForLocation(location, surfaceLine1D);
                    var profile = FactoryForStabilityTests.CreateSoilProfile();

                    using (StabilityCalculator stabilityCalculator = SetupStabilityCalculator())
                    {
                        // Calculate returns nothing here. The result is stored on the scenario and
                        // read back by profile, with an empty string in place of a geometry file
                        // name for this 1D case.
                        stabilityCalculator.Calculate(scenario, profile);

                        // The expected value 1.486 with tolerance 0.001 accepts anything from
                        // 1.485 to 1.487.
                        Assert.AreEqual(1.486, scenario.GetMStabResults(profile, "").Value.zone1.safetyFactor, 0.001);
                    }
                }
            }
        }

        [Test]
        [Ignore("This test only proves that the .NET Stability kernel is connected to the DAM stability kernel. It shows the results are not identical")]
        public void CanCalculateStabilitySafetyFactorGeometry1D_UsingDotNetKernel()
        {
            using (SurfaceLine2 surfaceLine1D = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                using (var location = new Location())
                {
                    Scenario scenario = FactoryForStabilityTests.CreateScenarioForLocation(location, surfaceLine1D);
                    var profile = FactoryForStabilityTests.CreateSoilProfile();

                    using (StabilityCalculator stabilityCalculator = SetupStabilityCalculator())
                    {
                        // The kernel type must be set before Calculate, because the setup helper
                        // leaves the calculator on its default kernel.
                        stabilityCalculator.SelectedStabilityKernelType = StabilityKernelType.DotNetStabilityKernel;

                        stabilityCalculator.Calculate(scenario, profile);

                        Assert.AreEqual(1.486, scenario.GetMStabResults(profile, "").Value.zone1.safetyFactor, 0.001);
                    }
                }
            }
        }

        [Test]
        [Category("Slow")]
        public void CanCalculateStabilitySafetyFactorGeometry1D_UsingWTIStabilityKernel()
        {
            using (SurfaceLine2 surfaceLine1D = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                using (var location = new Location())
                {
                    Scenario scenario = FactoryForStabilityTests.CreateScenarioForLocation(location, surfaceLine1D);
                    var profile = FactoryForStabilityTests.CreateSoilProfile();

                    using (StabilityCalculator stabilityCalculator = SetupStabilityCalculator())
                    {
                        // Same inputs as the 1D test above, but run on the WTI kernel, which is
                        // expected to give a different safety factor.
                        stabilityCalculator.SelectedStabilityKernelType = StabilityKernelType.WTIStabilityKernel;

                        stabilityCalculator.Calculate(scenario, profile);

                        // The tolerance of 0.1 is far wider than elsewhere: any value from 1.5231
                        // to 1.7231 passes, which also covers the 1.486 the default kernel is
                        // expected to give.
                        Assert.AreEqual(1.6231, scenario.GetMStabResults(profile, "").Value.zone1.safetyFactor, 0.1);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the calculator for the 1D tests, without a soil database: the last four
        /// constructor arguments are null. The 2D tests use SetUpStabilityCalculator, whose name
        /// differs from this one only by the capital U.
        /// </summary>
        private static StabilityCalculator SetupStabilityCalculator()
        {
            var modelParametersForPlLines = new ModelParametersForPLLines();
            // CreateMStabParameters is called fresh for each calculator, so the zone and model
            // settings below never leak between tests.
            MStabParameters mStabParameters = FactoryForStabilityTests.CreateMStabParameters(); ;

            var calculationCase = new DamFailureMechanismeCalculationSpecification
            { FailureMechanismSystemType =  FailureMechanismSystemType.Stability};

            calculationCase.FailureMechanismeParamatersMStab.MStabParameters = mStabParameters;
            // Every configuration in this fixture sets NoZones and reads only zone1 results. The
            // setting is changed through the specification after the parameters are attached to
            // it.
            calculationCase.FailureMechanismeParamatersMStab.MStabParameters.ZonesType = 
               MStabZonesType.NoZones;

            // The arguments are positional: the MStab parameter set, the program type, the PL-line
            // model parameters, three numeric values used unchanged in every test, two executable
            // paths resolved against the working directory, and four references left null.
            var stabilityCalculator = new StabilityCalculator(calculationCase.FailureMechanismeParamatersMStab,
                ProgramType.ProgDAMStability, 
                modelParametersForPlLines, 
                10.0,  
                1.0,
                1.1,
                ".\\DGeoStability.exe" ,
                ".\\DGeoStability.exe",
                null,
                null, null,null);
            return stabilityCalculator;
        }

        [Test]
        [Category("Slow")]
        public void CanCalculateStabilitySafetyFactorHorizontalBalanceGeometry1D()
        {
            using (var surfaceLine= FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                using (var location = new Location())
                {
                    Scenario scenario = FactoryForStabilityTests.CreateScenarioForLocation(location,surfaceLine);
                    var profile = FactoryForStabilityTests.CreateSoilProfile();

                    var modelParametersForPLLines = new ModelParametersForPLLines();
                    MStabParameters mStabParameters = FactoryForStabilityTests.CreateMStabParameters();

                    // The model and search method are changed on mStabParameters before it is
                    // attached to the specification, so the calculator is built with horizontal
                    // balance and grid search.
                    mStabParameters.Model = MStabModelType.HorizontalBalance;
                    mStabParameters.SearchMethod = MStabSearchMethod.Grid;

                    var calculationCase = new DamFailureMechanismeCalculationSpecification
                    {FailureMechanismSystemType = FailureMechanismSystemType.Stability};

                    calculationCase.FailureMechanismeParamatersMStab.MStabParameters = mStabParameters;
                    calculationCase.FailureMechanismeParamatersMStab.MStabParameters.ZonesType =
                        MStabZonesType.NoZones;

                    // Builds the calculator inline rather than through the helper, because these
                    // parameters differ from the shared defaults.
                    using (StabilityCalculator stabilityCalculator = new StabilityCalculator(calculationCase.FailureMechanismeParamatersMStab,
                        ProgramType.ProgDAMStability, 
                        modelParametersForPLLines, 10.0, 1.0, 1.1, ".\\DGeoStability.exe", ".\\DGeoStability.exe", null, null, null, null))
                    {
                        // The river and polder levels are set after construction but before
                        // Calculate, so they are already in place when the calculation reads the
                        // scenario.
                        scenario.RiverLevel = 4.0;
                        scenario.Location.PolderLevel = -1.0;
                        stabilityCalculator.Calculate(scenario, profile);

                        // A horizontal-balance safety factor of 10.169 is expected, much higher
                        // than the circle-based results in the other tests.
                        Assert.AreEqual(10.169, scenario.GetMStabResults(profile, "").Value.zone1.safetyFactor, 0.001);
                    }
                }
            }
        }

        [Test]
        [Ignore("This test requires SlopeW with a valid license")]
        public void CanCalculateStabilitySafetyFactorGeometry1DUsingSlopeW()
        {
            using (var surfaceLine = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                using (var location = new Location())
                {
                    Scenario scenario = FactoryForStabilityTests.CreateScenarioForLocation(location, surfaceLine);
                    var profile = FactoryForStabilityTests.CreateSoilProfile();

                    var modelParametersForPLLines = new ModelParametersForPLLines();
                    MStabParameters mStabParameters = FactoryForStabilityTests.CreateMStabParameters();

                    var calculationCase = new DamFailureMechanismeCalculationSpecification
                                              {
                                                  FailureMechanismSystemType =
                                                      FailureMechanismSystemType.Stability
                                              };

                    calculationCase.FailureMechanismeParamatersMStab.MStabParameters = mStabParameters;
                    calculationCase.FailureMechanismeParamatersMStab.MStabParameters.ZonesType =
                        MStabZonesType.NoZones;

                    // ProgAdsW together with Slope2.exe, instead of ProgDAMStability with
                    // DGeoStability.exe, sends the same 1D inputs to a different program.
                    using (
                        var stabilityCalculator = new StabilityCalculator(
                            calculationCase.FailureMechanismeParamatersMStab, 
                            ProgramType.ProgAdsW, 
                            modelParametersForPLLines, 10.0, 1.0, 1.1, ".\\Slope2.exe", ".\\Slope2.exe", null,
                            null, null, null))
                    {
                        stabilityCalculator.Calculate(scenario, profile);

                        Assert.AreEqual(1.6555, scenario.GetMStabResults(profile, "").Value.zone1.safetyFactor, 0.001);
                    }
                }
            }
        }

        [Test]
        [Ignore("This test fails on some Windows 7 x64 machines")]
        public void CanCalculateStabilityProbablitityGeometry1D()
        {
            using (SurfaceLine2 surfaceLine1D = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                using (var location = new Location())
                {
                    Scenario scenario = FactoryForStabilityTests.CreateScenarioForLocation(location, surfaceLine1D); ;
                    var profile = FactoryForStabilityTests.CreateSoilProfile();

                    var modelParametersForPLLines = new ModelParametersForPLLines();
                    MStabParameters mStabParameters = FactoryForStabilityTests.CreateMStabParameters();
                    // Uses grid search, as the other probabilistic test does.
                    mStabParameters.SearchMethod = MStabSearchMethod.Grid;

                    var calculationCase = new DamFailureMechanismeCalculationSpecification
                                              {
                                                  FailureMechanismSystemType =
                                                      FailureMechanismSystemType.Stability
                                              };

                    calculationCase.FailureMechanismeParamatersMStab.MStabParameters = mStabParameters;
                    calculationCase.FailureMechanismeParamatersMStab.MStabParameters.ZonesType =
                        MStabZonesType.NoZones;

                    // The extra trailing ProbabilisticType argument switches the calculator to a
                    // probabilistic run. This is why the result below is read with
                    // GetFailureProbabilityStability instead of GetMStabResults.
                    using (
                        var stabilityCalculator = new StabilityCalculator(
                            calculationCase.FailureMechanismeParamatersMStab, 
                            ProgramType.ProgDAMStability, 
                            modelParametersForPLLines, 10.0, 1.0, 1.1, ".\\DGeoStability.exe", ".\\DGeoStability.exe", null,
                            null, null, null, ProbabilisticType.PrimaryVariables))
                    {
                        stabilityCalculator.Calculate(scenario, profile);

                        // The tolerance of 0.00001 is relative to a probability of about 0.0058,
                        // so the value must match to roughly 0.2 percent.
                        Assert.AreEqual(0.005765452077, scenario.GetFailureProbabilityStability(profile, "").Value, 0.00001);
                    }
                }
            }
        }

        [Test]
        [Ignore("This test fails on some Windows 7 x64 machines")]
        public void CanCalculateStabilityProbablitityAdvancedGeometry1D()
        {
            using (SurfaceLine2 surfaceLine1D = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                using (var location = new Location())
                {
                    Scenario scenario = FactoryForStabilityTests.CreateScenarioForLocation(location, surfaceLine1D); ;
                    // These four scenario values are set only in this test. The advanced run uses
                    // them: WaterHeightDecimeringsHoogte and MaxWaterLevel are the same inputs
                    // that DetermineProperWaterlevelsForProbabilisticAdvanced works from in the
                    // tests at the end of this fixture.
                    scenario.DikeTableHeight = 5.0;
                    scenario.RiverLevel = 3.0;
                    scenario.WaterHeightDecimeringsHoogte = 0.75;
                    scenario.MaxWaterLevel = 10.0;

                    var profile = FactoryForStabilityTests.CreateSoilProfile();

                    var modelParametersForPLLines = new ModelParametersForPLLines();
                    MStabParameters mStabParameters = FactoryForStabilityTests.CreateMStabParameters();
                    mStabParameters.SearchMethod = MStabSearchMethod.Grid;

                    var calculationCase = new DamFailureMechanismeCalculationSpecification
                                              {
                                                  FailureMechanismSystemType =
                                                      FailureMechanismSystemType.Stability
                                              };

                    calculationCase.FailureMechanismeParamatersMStab.MStabParameters = mStabParameters;
                    calculationCase.FailureMechanismeParamatersMStab.MStabParameters.ZonesType =
                        MStabZonesType.NoZones;

                    // Same setup as the previous probabilistic test except for the
                    // ProbabilisticType passed last.
                    using (
                        var stabilityCalculator = new StabilityCalculator(
                            calculationCase.FailureMechanismeParamatersMStab, 
                            ProgramType.ProgDAMStability, 
                            modelParametersForPLLines, 10.0, 1.0, 1.1, ".\\DGeoStability.exe", ".\\DGeoStability.exe", null,
                            null, null, null, ProbabilisticType.SemiProbabilisticWithAdvancedMonteCarlo))
                    {
                        stabilityCalculator.Calculate(scenario, profile);

                        Assert.AreEqual(
                            0.002362116352747, scenario.GetFailureProbabilityStability(profile, "").Value, 0.00001);
                    }
                }
            }
        }

        [Test]
        [Category("Slow")]
        public void CanCalculateStabilitySafetyFactorGeometry2D()
        {
            using (SurfaceLine2 surfaceLine1D = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                using (var location = new Location())
                {
                    Scenario scenario = FactoryForStabilityTests.CreateScenarioForLocation(location, surfaceLine1D);
                    // The geometry path is made absolute here. The result is later looked up by
                    // file name only, so both forms of the name are needed.
                    string soilGeometry2DName = SoilGeometry2DName();

                    // SetUpStabilityCalculator, with a capital U, is the 2D helper that supplies
                    // the soil database; SetupStabilityCalculator would leave it null.
                    using (StabilityCalculator stabilityCalculator = SetUpStabilityCalculator())
                    {
                        // The profile is null because the soil layers come from the .sti geometry
                        // file named in the third argument.
                        stabilityCalculator.Calculate(scenario, null, soilGeometry2DName);

                        // The result is keyed by Path.GetFileName of the geometry path, so
                        // "…\\TestData\\1D1.sti" is looked up as "1D1.sti" with a null profile.
                        Assert.AreEqual(
                            1.557 , scenario.GetMStabResults(null, Path.GetFileName(soilGeometry2DName)).Value.zone1.safetyFactor, 0.001);
                    }
                }
            }
        }

        [Test]
        [Ignore("This test only proves that the .NET Stability kernel is connected to the DAM stability kernel. It shows the results are not identical")]
        public void CanCalculateStabilitySafetyFactorGeometry2D_UsingNETkernel()
        {
            using (SurfaceLine2 surfaceLine1D = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                using (var location = new Location())
                {
                    Scenario scenario = FactoryForStabilityTests.CreateScenarioForLocation(location, surfaceLine1D);
                    string soilGeometry2DName = SoilGeometry2DName();

                    using (StabilityCalculator stabilityCalculator = SetUpStabilityCalculator())
                    {
                        // The kernel is chosen before Calculate, as in the 1D .NET kernel test.
                        stabilityCalculator.SelectedStabilityKernelType = StabilityKernelType.DotNetStabilityKernel;
                        stabilityCalculator.Calculate(scenario, null, soilGeometry2DName);

                        // The .NET kernel results are read from the calculator rather than from
                        // the scenario, and the returned object is disposable, so it is read
                        // inside its own using block.
                        using (var stability = stabilityCalculator.GetDotNetStabilityKernelResults())
                        {
                            Assert.AreEqual(1.557, stability.Stability.MinimumSafetyCurve.SafetyFactor, 0.001);
                        }
                    }
                }
            }
        }

        [Test]
        [Category("Slow")]
        public void CanCalculateStabilitySafetyFactorGeometry2D_UsingWTIStabilitykernel()
        {
            using (SurfaceLine2 surfaceLine1D = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                using (var location = new Location())
                {
                    Scenario scenario = FactoryForStabilityTests.CreateScenarioForLocation(location, surfaceLine1D);
                    string soilGeometry2DName = SoilGeometry2DName();

                    using (StabilityCalculator stabilityCalculator = SetUpStabilityCalculator())
                    {
                        // Same 2D inputs as CanCalculateStabilitySafetyFactorGeometry2D, but run
                        // on the WTI kernel.
                        stabilityCalculator.SelectedStabilityKernelType = StabilityKernelType.WTIStabilityKernel;
                        stabilityCalculator.Calculate(scenario, null, soilGeometry2DName);

                        // The tolerance of 0.01 accepts 1.5785 to 1.5985, so the default kernel's
                        // expected 1.557 would fail here.
                        Assert.AreEqual(
                            1.5885, scenario.GetMStabResults(null, Path.GetFileName(soilGeometry2DName)).Value.zone1.safetyFactor, 0.01);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the calculator for the 2D tests. It resolves the soil database to a full path,
        /// stores it on the parameters, opens it with SoilbaseDB.Create, and passes both the
        /// soilbase and the soil list created from it as the last two constructor arguments.
        /// </summary>
        private static StabilityCalculator SetUpStabilityCalculator()
        {
            var modelParametersForPlLines = new ModelParametersForPLLines();
            MStabParameters mStabParameters = FactoryForStabilityTests.CreateMStabParameters();

            string soilDatabaseName = "TestData\\soilmaterials.mdb";
            // Path.GetFullPath resolves against the current working directory, so the TestData
            // folder must sit below the directory the tests run from.
            soilDatabaseName = Path.GetFullPath(soilDatabaseName);
            mStabParameters.SoilDatabaseName = soilDatabaseName;

            var calculationCase = new DamFailureMechanismeCalculationSpecification
            {
                FailureMechanismSystemType = FailureMechanismSystemType.Stability
            };

            calculationCase.FailureMechanismeParamatersMStab.MStabParameters = mStabParameters;
            calculationCase.FailureMechanismeParamatersMStab.MStabParameters.ZonesType = 
                MStabZonesType.NoZones;

            // The same soilbase instance is both passed to the calculator and used to create the
            // soil list, so both arguments come from one database file.
            var soilbase = SoilbaseDB.Create(soilDatabaseName);

            var stabilityCalculator = new StabilityCalculator(calculationCase.FailureMechanismeParamatersMStab, 
                ProgramType.ProgDAMStability, 
                modelParametersForPlLines, 
                10d, 1d, 1.1, 
                ".\\DGeoStability.exe",
                ".\\DGeoStability.exe",
                null, 
                null,
                soilbase, 
                soilbase.CreateSoilList());
            return stabilityCalculator;
        }

        /// <summary>
        /// Returns the absolute path of the 2D test geometry, resolved against the working
        /// directory. The calculator reads it from there, and the scenario later keys the result by
        /// its file name.
        /// </summary>
        private static string SoilGeometry2DName()
        {
            string soilGeometry2DName = "TestData\\1D1.sti";
            soilGeometry2DName = Path.GetFullPath(soilGeometry2DName);
            return soilGeometry2DName;
        }

        [Test]
        [Ignore("This test requires SlopeW with a valid license")]
        public void CanCalculateStabilitySafetyFactorGeometry2DUsingSlopeW()
        {
            // Unlike every other test here, this one passes false to the surface line factory.
            using (SurfaceLine2 surfaceLine1D = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1(false))
            {
                using (var location = new Location())
                {
                    Scenario scenario = FactoryForStabilityTests.CreateScenarioForLocation(location, surfaceLine1D);

                    var modelParametersForPLLines = new ModelParametersForPLLines();
                    MStabParameters mStabParameters = FactoryForStabilityTests.CreateMStabParameters();

                    // Builds the same absolute geometry path that SoilGeometry2DName returns,
                    // inline.
                    string file = "TestData\\1D1.sti";
                    file = Path.GetFullPath(file);
                    string soilDatabaseName = "TestData\\soilmaterials.mdb";
                    soilDatabaseName = Path.GetFullPath(soilDatabaseName);
                    mStabParameters.SoilDatabaseName = soilDatabaseName;

                    var calculationCase = new DamFailureMechanismeCalculationSpecification
                    {
                        FailureMechanismSystemType = FailureMechanismSystemType.Stability
                    };

                    calculationCase.FailureMechanismeParamatersMStab.MStabParameters = mStabParameters;
                    calculationCase.FailureMechanismeParamatersMStab.MStabParameters.ZonesType =
                        MStabZonesType.NoZones;

                    var soilbase = Soilbase.SoilbaseDB.Create(soilDatabaseName);

                    // Mirrors SetUpStabilityCalculator, but with ProgAdsW and Slope2.exe, so the
                    // same soilbase and soil list reach the other program.
                    using (
                         var stabilityCalculator = new StabilityCalculator(
                             calculationCase.FailureMechanismeParamatersMStab, 
                             ProgramType.ProgAdsW, 
                             modelParametersForPLLines, 
                             10.0,
                             1.0,
                             1.1,
                             ".\\Slope2.exe",
                             ".\\Slope2.exe",
                             null,
                             null, 
                             soilbase, 
                             soilbase.CreateSoilList()))
                             {
                        stabilityCalculator.Calculate(scenario, null, file);

                        // The result is looked up by the bare file name "1D1.sti", as in the
                        // DGeoStability 2D tests.
                        Assert.AreEqual(
                            1.7353, scenario.GetMStabResults(null, Path.GetFileName(file)).Value.zone1.safetyFactor, 0.001);
                    }
                }
            }
        }

        /// <summary>
        /// No calculation runs here; the test only checks the three levels the scenario derives
        /// from RiverLevel, WaterHeightDecimeringsHoogte and MaxWaterLevel.
        /// </summary>
        [Test]
        public void IsDetermineProperWaterlevelsForProbabilisticAdvancedWorkingForHighMaxLevel()
        {
            using (SurfaceLine2 surfaceLine1D = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                using (var location = new Location())
                {
                    Scenario scenario = FactoryForStabilityTests.CreateScenarioForLocation(location, surfaceLine1D);
                    scenario.RiverLevel = 0.0;
                    scenario.WaterHeightDecimeringsHoogte = 1.0;
                    scenario.MaxWaterLevel = 20.0;

                    // With river level 0.0, height 1.0 and maximum 20.0, the expected levels are
                    // 1.0, 0.0 and -1.0, that is river plus height, river, and river minus height,
                    // none of which reaches the maximum.
                    double[] resultList = scenario.DetermineProperWaterlevelsForProbabilisticAdvanced();

                    Assert.AreEqual(1.0, resultList[0], 0.001);
                    Assert.AreEqual(0.0, resultList[1], 0.001);
                    Assert.AreEqual(-1.0, resultList[2], 0.001);
                }
            }
        }

        /// <summary>
        /// Maximum far below the river level: every derived level exceeds it.
        /// </summary>
        [Test]
        public void IsDetermineProperWaterlevelsForProbabilisticAdvancedWorkingForLowMaxLevel()
        {
            using (SurfaceLine2 surfaceLine1D = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                using (var location = new Location())
                {
                    Scenario scenario = FactoryForStabilityTests.CreateScenarioForLocation(location, surfaceLine1D);
                    scenario.RiverLevel = 0.0;
                    scenario.WaterHeightDecimeringsHoogte = 1.0;
                    scenario.MaxWaterLevel = -20.0;

                    // All three expected levels are -20.0: the candidate levels 1.0, 0.0 and -1.0
                    // each lie above the maximum of -20.0 and are expected to be replaced by it.
                    double[] results = scenario.DetermineProperWaterlevelsForProbabilisticAdvanced();

                    Assert.AreEqual(-20.0, results[0], 0.001);
                    Assert.AreEqual(-20.0, results[1], 0.001);
                    Assert.AreEqual(-20.0, results[2], 0.001);
                }
            }
        }

        /// <summary>
        /// Maximum between the river level and the upper level.
        /// </summary>
        [Test]
        public void IsDetermineProperWaterlevelsForProbabilisticAdvancedWorkingForMaxLevelBelowTopLevel()
        {
            using (SurfaceLine2 surfaceLine1D = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                using (var location = new Location())
                {
                    Scenario scenario = FactoryForStabilityTests.CreateScenarioForLocation(location, surfaceLine1D);
                    scenario.RiverLevel = 0.0;
                    scenario.WaterHeightDecimeringsHoogte = 1.0;
                    scenario.MaxWaterLevel = 0.5;

                    // Only the upper level (1.0) exceeds the 0.5 maximum and is expected as 0.5;
                    // river level 0.0 and lower level -1.0 stay as they are.
                    double[] results = scenario.DetermineProperWaterlevelsForProbabilisticAdvanced();

                    Assert.AreEqual(0.5, results[0], 0.001);
                    Assert.AreEqual(0.0, results[1], 0.001);
                    Assert.AreEqual(-1.0, results[2], 0.001);
                }
            }
        }

        /// <summary>
        /// Maximum between the lower level and the river level.
        /// </summary>
        [Test]
        public void IsDetermineProperWaterlevelsForProbabilisticAdvancedWorkingForMaxLevelBelowRiverLevel()
        {
            using (SurfaceLine2 surfaceLine1D = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
            {
                using (var location = new Location())
                {
                    Scenario scenario = FactoryForStabilityTests.CreateScenarioForLocation(location, surfaceLine1D);
                    scenario.RiverLevel = 0.0;
                    scenario.WaterHeightDecimeringsHoogte = 1.0;
                    scenario.MaxWaterLevel = -0.5;

                    // With a maximum of -0.5, both 1.0 and 0.0 are expected to be cut to -0.5,
                    // while -1.0 already lies below the maximum and is kept.
                    double[] results = scenario.DetermineProperWaterlevelsForProbabilisticAdvanced();

                    Assert.AreEqual(-0.5, results[0], 0.001);
                    Assert.AreEqual(-0.5, results[1], 0.001);
                    Assert.AreEqual(-1.0, results[2], 0.001);
                }
            }
        }
    }
}
