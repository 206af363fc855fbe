/*
 * Runs DamProjectCalculator on tutorial surface-line scenarios and checks the stability safety
 * factor it reports. CreateDamProjectData builds a project with one dike and a single
 * inside-stability specification. While doing so it sets static state on DamProject and
 * DamProjectCalculationSpecification: the working path and the selected analysis type. Each test
 * then sets the analysis type again and builds scenarios whose Location is replaced by the
 * project's first dike location. It writes the model factors onto that shared location and
 * compares exportData[n][0] against an expected factor within 0.001. CreateDamProjectCalculator
 * points the calculator at a relative executable path and a fresh temporary base path.
 */
using System.Collections.Generic;
using System.IO;
using Quarovan.Dam.Data;
using Quarovan.Dam.TestHelper;
using Quarovan.Geotechnics.TestUtils;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class DamProjectCalculatorTest
    {
        [Test]
        [Category("Slow")]
        public void SingleDamCalculationWithStablityReturnsCorrectSafetyFactor()
        {
            using (var damProjectData = CreateDamProjectData())
            {
                var calculator = CreateDamProjectCalculator(damProjectData);

                // Set after CreateDamProjectData because the selected analysis type is static and
                // shared by every test; the value set last is the one Calculate sees.
                DamProjectCalculationSpecification.SelectedAnalysisType = AnalysisType.StabilityAnalysis;
                
                var scenarios = new List<Scenario>();

                using (var location1 = new Location())
                using (var surfaceLine1 = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
                {
                    var scenario1 = FactoryForStabilityTests.CreateScenarioForLocation(location1, surfaceLine1);
                    scenario1.DikeTableHeight = 5.0;
                    scenario1.RiverLevel = 3.0;
                    scenario1.WaterHeightDecimeringsHoogte = 0.75;
                    scenario1.MaxWaterLevel = 10.0;
                    scenario1.Location = damProjectData.WaterBoard.Dikes[0].Locations[0];
                    scenario1.Location.ModelFactors.RequiredSafetyFactorStabilityInnerSlope = 1.0;
                    scenario1.Location.ModelFactors.UpliftCriterionStability = 1.0;
                    
                    scenarios.Add(scenario1);

                    var exportData = calculator.Calculate(damProjectData, scenarios);

                    // With a delta of 0.001, any result from 1.460 to 1.462 passes.
                    const double factOfSafety = 1.461;
                    
                    Assert.AreEqual(factOfSafety, exportData[0][0].StabilitySafetyFactor.Value, 0.001);
                }
            }
        }


        /// <summary>
        /// Calculates a single design
        /// </summary>
        [Test]
        [Ignore("Design to be finalized")]
        
        public void SingleDesign()
        {
            using (var damProjectData = CreateDamProjectData())
            {
                var calculator = CreateDamProjectCalculator(damProjectData);

                DamProjectCalculationSpecification.SelectedAnalysisType = AnalysisType.ProbabilisticAnalysis;

                var scenarios = new List<Scenario>();

                using (var surfaceLine1 = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
                using (var location = new Location())
                {
                    var scenario1 = FactoryForStabilityTests.CreateScenarioForLocation(location, surfaceLine1);
                    scenario1.DikeTableHeight = 5.5;
                    scenario1.RiverLevel = 3.0;
                    scenario1.WaterHeightDecimeringsHoogte = 0.75;
                    scenario1.MaxWaterLevel = 10.0;
                    scenario1.Location = damProjectData.WaterBoard.Dikes[0].Locations[0];
                    scenario1.Location.ModelFactors.RequiredSafetyFactorStabilityInnerSlope = 1.5;
                    scenario1.Location.ModelFactors.UpliftCriterionStability = 1.0;
                    
                    scenarios.Add(scenario1);

                    var exportData = calculator.Calculate(damProjectData, scenarios);

                    const double factOfSafety = 1.575;

                    Assert.AreEqual(factOfSafety, exportData[0][0].StabilitySafetyFactor.Value, 0.001);
                }
            }
        }


        /// <summary>
        /// Tests the design calculation with multiple calculation tasks.
        /// </summary>
        [Test]
        [Ignore("Design to be finalized")]
        public void MultipleDesign()
        {
            using (var damProjectData = CreateDamProjectData())
            {
                var calculator = CreateDamProjectCalculator(damProjectData);

                DamProjectCalculationSpecification.SelectedAnalysisType = AnalysisType.ProbabilisticAnalysis;

                var scenarios = new List<Scenario>();

                using (var surfaceLine1 = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
                using (var surfaceLine2 = FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1())
                using (var location1 = new Location())
                using (var location2 = new Location())
                {
                    var scenario1 = FactoryForStabilityTests.CreateScenarioForLocation(location1, surfaceLine1);
                    scenario1.DikeTableHeight = 5.0;
                    scenario1.RiverLevel = 3.0;
                    scenario1.WaterHeightDecimeringsHoogte = 0.75;
                    scenario1.MaxWaterLevel = 10.0;
                    // Both scenarios point at the same project location, so scenario2's
                    // model-factor assignments overwrite scenario1's. Here they are equal (1.5 and
                    // 1.0), so the result does not change.
                    scenario1.Location = damProjectData.WaterBoard.Dikes[0].Locations[0];
                    scenario1.Location.ModelFactors.RequiredSafetyFactorStabilityInnerSlope = 1.5;
                    scenario1.Location.ModelFactors.UpliftCriterionStability = 1.0;

                    scenarios.Add(scenario1);

                    var scenario2 = FactoryForStabilityTests.CreateScenarioForLocation(location2, surfaceLine2);
                    scenario2.DikeTableHeight = 6.0;
                    scenario2.RiverLevel = 4.0;
                    scenario2.WaterHeightDecimeringsHoogte = 0.65;
                    scenario2.MaxWaterLevel = 13.0;
                    scenario2.Location = damProjectData.WaterBoard.Dikes[0].Locations[0];
                    scenario2.Location.ModelFactors.RequiredSafetyFactorStabilityInnerSlope = 1.5;
                    scenario2.Location.ModelFactors.UpliftCriterionStability = 1.0;
                    
                    scenarios.Add(scenario2);

                    var exportData = calculator.Calculate(damProjectData, scenarios);

                    const double factOfSafety1 = 1.630;
                    // The first index follows the scenario order in the list: [0] is scenario1 and
                    // [1] is scenario2.
                    Assert.AreEqual(factOfSafety1, exportData[0][0].StabilitySafetyFactor.Value, 0.001);

                    const double factOfSafety2 = 1.554;
                    Assert.AreEqual(factOfSafety2, exportData[1][0].StabilitySafetyFactor.Value, 0.001);
                }
            }
        }

        #region Helper methods

        /// <summary>
        /// Builds a project with one dike from the test factory and one inside-stability
        /// specification that carries the factory's MStab parameters.
        /// </summary>
        private DamProjectData CreateDamProjectData()
        {
            var damProjectData = new DamProjectData();

            var dike = FactoryForStabilityTests.CreateDike();
            damProjectData.WaterBoard.Dikes.Add(dike);

            // Create specification stability
            var mStabParameters = FactoryForStabilityTests.CreateMStabParameters();
  
            // DamProject settings are static, so these paths apply to every calculation that runs
            // after this helper.
            DamProject.ProjectWorkingPathLocation = ProjectPathLocation.DocumentsFolder;

            // GetFullPath resolves the relative "DamCalculation" against the current directory.
            DamProject.UserWorkingPath = Path.GetFullPath(@"DamCalculation");
            var calcStabilitySpecification1 = new DamFailureMechanismeCalculationSpecification
            {
                FailureMechanismSystemType = FailureMechanismSystemType.StabilityInside,
                FailureMechanismeParamatersMStab = new FailureMechanismeParamatersMStab
                {
                    MStabParameters = mStabParameters
                }
            };

            DamProjectCalculationSpecification.SelectedAnalysisType = AnalysisType.StabilityAnalysis;
            // Unlike the analysis type, the probabilistic type is stored on this project's own
            // specification.
            damProjectData.DamProjectCalculationSpecification.SelectedProbabilisticType = ProbabilisticType.Simple;
            damProjectData.DamProjectCalculationSpecification.DamCalculationSpecifications.Add(calcStabilitySpecification1);
            

            return damProjectData;
        }

        /// <summary>
        /// Create the DamProjectCalculator. The EXE used to run the calculations is located in the 
        /// Bin directory of the test project.
        /// </summary>
        private DamProjectCalculator CreateDamProjectCalculator(DamProjectData damProjectData)
        {
            var calculator = new DamProjectCalculator(damProjectData);
            // A relative path, resolved against the working directory at run time, so the
            // executable is expected next to the test binaries.
            calculator.MStabProgramPath = @".\DGeoStability.exe";
            // GetTempFileName creates an empty file with a unique name. Deleting it afterwards
            // leaves that unique path unused for the calculator's base directory.
            calculator.CalculationBaseDirectory = Path.GetTempFileName();

            // Create temporary file is automatically created. We can use this as a temporary folder for now.
            if (File.Exists(calculator.CalculationBaseDirectory))
            {
                File.Delete(calculator.CalculationBaseDirectory);
            }
            
            return calculator;
        }
        #endregion Helper methods
     }
 }
