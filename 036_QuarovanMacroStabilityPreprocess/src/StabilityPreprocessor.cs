/*
 * Runs one preprocessing pass that brings a stability model up to date with its preprocessing
 * settings. Update clears the log, then goes through the construction stages and regenerates each
 * location's waternet where asked. It then sets soil parameters from soil types, rebuilds or
 * clears the search grid, tangent boundaries and forbidden zones, and finally writes the genetic
 * algorithm and Levenberg-Marquardt options. UpdateYieldStressPoint stands apart from that path
 * and relies on a stress calculation that the instance builds once and keeps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.Geo.Common.WaterMesh;
using Quarovan.MacroStability.Data;
using Quarovan.SearchAlgorithms;
using Quarovan.SoilStress.Calculation;
using Quarovan.SoilStress.Data;
using Quarovan.WaternetCreator.Creator;

namespace Quarovan.MacroStability.Preprocessing
{
    public class StabilityPreprocessor
    {
        /// <summary>
        /// Built on the first UpdateYieldStressPoint call from that call's stress model and reused
        /// by every later call on this instance, even when a different stress model is passed.
        /// </summary>
        private StressCalculation stressCalculation;

        public void Update(StabilityModel stabilityModel, PreprocessingModel preprocessingModel)
        {
            // Clearing first means the list afterwards holds only messages from this run.
            preprocessingModel.LogMessages.Clear();
            //waternet update
            for (int index = 0; index < stabilityModel.ConstructionStages.Count; ++index)
            {
                // Stages are paired by position, so PreProcessingConstructionStages must have at
                // least as many entries as ConstructionStages, or indexing past its end fails.
                ConstructionStage stabilityModelConstructionStage = stabilityModel.ConstructionStages[index];
                var preProcessingConstructionStage = preprocessingModel.PreProcessingConstructionStages[index];

                foreach (MacroStabilityWaternetModelInput location in preProcessingConstructionStage.Locations)
                {
                    // A location with no waternet of its own takes the stage's CurrentWaternet, so
                    // the update below acts on that waternet.
                    if (location.Waternet == null)
                    {
                        location.Waternet = stabilityModelConstructionStage.GeotechnicsData.CurrentWaternet;
                    }

                    //location update
                    this.UpdateWaternet(location.Waternet, location, preprocessingModel.LogMessages);
                }
            }

            //soilmodel/soiltype update
            foreach (Soil soil in stabilityModel.Soils)
            {
                // Soils with UseSoilType off keep their own values; for the rest, an unlisted soil
                // type throws and stops Update before the search area and options are written.
                if (soil.UseSoilType)
                {
                    this.UpdateSoil(soil);
                }
            }

            //searcharea update
            this.UpdateSearchArea(
                stabilityModel,
                preprocessingModel.LastStage.SurfaceLine,
                preprocessingModel.SearchAreaConditions);

            // Both option writers use the auto flags from the search area conditions and switch on
            // whether the model is Bishop.
            this.UpdateGeneticAlgorithm(preprocessingModel.SearchAreaConditions.AutoGeneticAlgorithmOptions,
                stabilityModel.ModelOption,
                stabilityModel.GeneticAlgorithmOptions);
            this.UpdateLevenbergMarquardt(preprocessingModel.SearchAreaConditions.AutoLevenbergMarquardtOptions,
                stabilityModel.ModelOption,
                stabilityModel.LevenbergMarquardtOptions);
        }

        public void UpdateSearchArea(StabilityModel stabilityModel, SurfaceLine2 surfaceLine,
            SearchAreaConditions conditions)
        {
            var searchAreaProvider = new SearchAreaProvider(stabilityModel, surfaceLine);
            // On failed validation nothing is built, and the existing Spencer slip planes are
            // cleared instead.
            if (IsValidForSearchArea(stabilityModel, surfaceLine, conditions))
            {
                searchAreaProvider.SurfaceLine = surfaceLine;
                searchAreaProvider.SetSoilProfile2D(stabilityModel.LastStage.SoilProfile);
                // Only an Inwards grid orientation counts as inward stability; any other value
                // sets false.
                searchAreaProvider.InwardStability = stabilityModel.GridOrientation == GridOrientation.Inwards;

                // The grid, tangent line and zone steps each depend on their own flag, so any mix
                // of them can run.
                if (conditions.AutoSearchArea)
                {
                    searchAreaProvider.CreateGrid(stabilityModel, conditions);
                }

                if (conditions.AutoTangentLines)
                {
                    SlipCircleTangentLine tangentLine = stabilityModel.GetTangentLine();

                    // With no tangent line from the model, the existing boundaries are left as
                    // they are.
                    if (tangentLine != null)
                    {
                        searchAreaProvider.UpdateBoundaries(tangentLine, conditions);
                    }
                }

                if (conditions.AutomaticForbiddenZones)
                {
                    searchAreaProvider.CreateZone(stabilityModel);
                }
            }
            else
            {
                // Reached only when AutoSearchArea is on and validation fails, because the check
                // returns true whenever it is off.
                stabilityModel.SpencerSlipPlanes.Clear();
            }
        }

        public void UpdateSoil(Soil soil)
        {
            // Each supported type writes a fixed RRatio and rheological coefficient pair, with
            // SandNatural and Rivierklei2014 getting the same pair. For example, PeatNatural gives
            // RRatio 0.0051 and a coefficient of 1/3, about 0.3333.
            switch (soil.SoilType)
            {
                case SoilType.ClayNatural:
                    soil.RRatio = 0.0023;
                    soil.RheologicalCoefficient = 0.25;
                    break;
                case SoilType.PeatNatural:
                    soil.RRatio = 0.0051;
                    soil.RheologicalCoefficient = 1.0 / 3.0;
                    break;
                case SoilType.SandNatural:
                    soil.RRatio = 0.0511;
                    soil.RheologicalCoefficient = 0.5;
                    break;
                case SoilType.StrongSandNatural:
                    soil.RRatio = 0.1150;
                    soil.RheologicalCoefficient = 2.0 / 3.0;
                    break;
                case SoilType.ConcretePermeable:
                    soil.RRatio = 0.3067;
                    soil.RheologicalCoefficient = 1.0;
                    break;
                case SoilType.OldMarine:
                    soil.RRatio = 0.0329;
                    soil.RheologicalCoefficient = 1.0;
                    break;
                case SoilType.Rivierklei2014:
                    soil.RRatio = 0.0511;
                    soil.RheologicalCoefficient = 0.5;
                    break;
                case SoilType.Zeeklei2014:
                    soil.RRatio = 0.0920;
                    soil.RheologicalCoefficient = 1.0 / 3.0;
                    break;
                default:
                    // Any type without a case throws, with the type name as the message.
                    throw new NotSupportedException(soil.SoilType.ToString());
            }
        }

        public void UpdateWaternet(Waternet waterNet, MacroStabilityWaternetModelInput location,
                           List<LogMessage> logMessages = null)
        {
            // When CreateWaternet is off, the waternet is left untouched and nothing is logged.
            if (location.CreateWaternet)
            {
                UpdateWaterNetUsingCreator(waterNet, location, logMessages);
            }
        }

        /// <summary>
        /// Write LevenbergMarquardtOptions
        /// </summary>
        public void UpdateLevenbergMarquardt(bool auto,
                                     ModelOptions model,
                                     LevenbergMarquardtOptions options)
        {
            // The auto flag only controls iteration count, shift and drift grant, while the lambda
            // values below are written in every case. For example, a non-Bishop model with auto
            // off still gets LambdaLower 0.0015625, LambdaUpper 1024 and LambdaBoost 4, and keeps
            // its existing IterationCount.
            if (auto)
            {
                if (model == ModelOptions.Bishop)
                {
                    options.IterationCount = 100;
                    options.Shift = 0.01;
                    options.DriftGrant = 0.01;
                }
                else
                {
                    options.IterationCount = 100;
                    options.Shift = 0.0001;
                    options.DriftGrant = 0.0001;
                }
            }
            if (model == ModelOptions.Bishop)
            {
                options.LambdaLower = 1.0;
                options.LambdaUpper = 4096.0;
                options.LambdaBoost = 4.0;
            }
            else
            {
                options.LambdaLower = 0.0015625;
                options.LambdaUpper = 1024.0;
                options.LambdaBoost = 4.0;
            }
        }

        /// <summary>
        /// Write GeneticAlgorithmOptions
        /// </summary>
        public void UpdateGeneticAlgorithm(bool auto,
                                   ModelOptions model,
                                   GeneticAlgorithmOptions options)
        {
            // Population method and both random frequencies are always written and depend only on
            // the model; the two branches differ only in the population method.
            if (model == ModelOptions.Bishop)
            {
                options.InitializePopulationMethod = InitializePopulationMethod.AUTO_BISHOP;
                options.CrossOverRandomFrequency = RandomFrequency.SINGULAR;
                options.MutationRandomFrequency = RandomFrequency.SINGULAR;
            }
            else
            {
                options.InitializePopulationMethod = InitializePopulationMethod.AUTO_DEFAULT;
                options.CrossOverRandomFrequency = RandomFrequency.SINGULAR;
                options.MutationRandomFrequency = RandomFrequency.SINGULAR;
            }

            // The auto values keep each group of fractions summing to one: crossover is 0.3 + 0 +
            // 0.7, and mutation is 0.9 creep + 0.1 inverse + 0 jump.
            if (auto)
            {
                options.CrossOverDoublePointFraction = 0.3;
                options.CrossOverScatterFraction = 0;
                options.CrossOverSinglePointFraction = 0.7;
                options.EliteCount = 2;
                options.GenerationCount = 50;
                options.MutationCreepFraction = 0.9;
                options.MutationCreepReduction = 0.05;
                options.MutationInverseFraction = 0.1;
                options.MutationJumpFraction = 0;
                options.MutationRate = 0.3;
                options.PopulationCount = 60;
                options.Seed = 1;
            }
        }

        public void UpdateYieldStressPoint(YieldStressPoint yieldStressPoint, StressValueType stressValueType, StressModel stressModel)
        {
            // Lazy creation wraps the single given stress model in a one-element array.
            if (stressCalculation == null)
            {
                stressCalculation = new StressCalculation(new[]
                {
                    stressModel
                });
            }
            // Soil and effective stress are both read at the point's X and Z, then passed together
            // so the point updates itself for the requested stress value type.
            SoilProperties soilProperties = stressCalculation.GetSoil(yieldStressPoint.X, yieldStressPoint.Z);
            var effectiveStress = stressCalculation.GetEffectiveStress(yieldStressPoint.X, yieldStressPoint.Z);
            yieldStressPoint.Update(soilProperties, effectiveStress, stressValueType);
        }

        private void UpdateWaterNetUsingCreator(Waternet waterNet, MacroStabilityWaternetModelInput location, List<LogMessage> logMessages)
        {
            // A new creator is made on each call, so the messages copied below come from this
            // creator only.
            var waterNetCreator = new WaternetCreator();
            //if waternetcreatormodelinput not valid, then call clear waternet
            if (IsSurfaceLineValid(location.SoilProfile2D, location.Surfaceline) && waterNetCreator.CanGenerateWaternet(location))
            {
                waterNetCreator.TryToUpdateWaterNet(waterNet, location);

                // Passing a null log list skips message collection; the waternet is still updated.
                if (logMessages != null)
                {
                    logMessages.AddRange(waterNetCreator.LogMessages);
                }
            }
            else
            {
                waterNetCreator.ClearWaternet(waterNet);
            }
        }

        private bool IsSurfaceLineValid(SoilProfile2D soilProfile, SurfaceLine2 surfaceLine)
        {
            int indexWithError;
            // The checks run in order and each later one runs only while the result is still
            // valid; the index of the first bad point is discarded.
            bool isValid = SurfaceLine2Validator.AreAllCharacteristicPointsXCoordinatesAscending(surfaceLine, out indexWithError);
            if (isValid && !SurfaceLine2Validator.AreAllCharacteristicPointsInCorrectShape(surfaceLine))
            {
                isValid = false;
            }
            // The profile needs at least one aquifer surface; a profile with no surfaces fails
            // here.
            if (isValid && !soilProfile.Surfaces.Any(p => p.IsAquifer))
            {
                isValid = false;
            }
            return isValid;
        }

        private bool IsValidForSearchArea(StabilityModel stabilityModel, SurfaceLine2 surfaceLine,
            SearchAreaConditions conditions)
        {
            if (conditions.AutoSearchArea)
            {
                int indexWithError;
                // Same three checks as IsSurfaceLineValid, but against the stability model's last
                // stage profile, short-circuiting at the first failure.
                return SurfaceLine2Validator.AreAllCharacteristicPointsXCoordinatesAscending(surfaceLine, out indexWithError) &&
                       SurfaceLine2Validator.AreAllCharacteristicPointsInCorrectShape(surfaceLine) &&
                       stabilityModel.LastStage.SoilProfile.Surfaces.Any(p => p.IsAquifer);
            }
            // Without automatic search area generation, no validation is needed and the update
            // always proceeds.
            return true;
        }
    }
}
