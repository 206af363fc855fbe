using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;
using Quarovan.SearchAlgorithms;
using Quarovan.SoilStress.Calculation;
using Quarovan.SoilStress.Data;
using Quarovan.WaternetCreator.Creator;

namespace Quarovan.MacroStability.Preprocessing
{
    /// <summary>
    /// Provides methods to preprocess calculations (ie. managing automatic settings) in macro stability.
    /// </summary>
    public class StabilityPreprocessor
    {
        /// <summary>
        /// Created on the first UpdateYieldStressPoint call and reused afterwards, so later calls
        /// use the first call's stress model and minimum effective stress even if they pass
        /// different ones.
        /// </summary>
        private StressCalculation stressCalculation;

        /// <summary>
        /// Updates the MacroStability model based on <see cref="SearchAreaConditions"/>.
        /// </summary>
        /// <param name="stabilityModel">The stability model.</param>
        /// <param name="preprocessingModel">The preprocessing model with the search area properties.</param>
        public void Update(StabilityModel stabilityModel, PreprocessingModel preprocessingModel)
        {
            // Make sure the log messages are cleared
            preprocessingModel.LogMessages.Clear();

            // Update waternets
            for (int i = 0; i < stabilityModel.ConstructionStages.Count; i++)
            {
                // Stage i of the preprocessing model is paired with stage i of the stability
                // model, so PreProcessingConstructionStages needs at least as many entries as
                // ConstructionStages or indexing throws.
                var constructionStage = stabilityModel.ConstructionStages[i];
                var preprocessingConstructionStage = preprocessingModel.PreProcessingConstructionStages[i];
                foreach (var location in preprocessingConstructionStage.Locations)
                {
                    // A location without a waternet of its own falls back to the stage's current
                    // waternet, and it is stored on the location so later runs find it set.
                    if (location.Waternet == null)
                    {
                        location.Waternet = constructionStage.GeotechnicsData.CurrentWaternet;
                    }

                    // Messages land in the list cleared at the start of Update, so it only holds
                    // messages from this run.
                    UpdateWaternet(location.Waternet, location, preprocessingModel.LogMessages);
                }
            }

            // Update soils
            foreach (var soil in stabilityModel.Soils)
            {
                // Only soils flagged to use their soil type get their creep parameters
                // overwritten; the others keep their own values.
                if (soil.UseSoilType)
                {
                    UpdateSoil(soil);
                }
            }

            // The search area is built only from the surface line of the last stage.
            var lastStage = preprocessingModel.LastStage;

            // Make sure the input of the search area is updated
            UpdateSearchArea(stabilityModel, lastStage.SurfaceLine, preprocessingModel.SearchAreaConditions);

            // Update the genetic search algorithm
            UpdateGeneticAlgorithm(preprocessingModel.SearchAreaConditions.AutoGeneticAlgorithmOptions,
                stabilityModel.ModelOption, stabilityModel.GeneticAlgorithmOptions);

            // Update the Levenberg Marquardt search algorithm
            UpdateLevenbergMarquardt(preprocessingModel.SearchAreaConditions.AutoLevenbergMarquardtOptions,
                stabilityModel.ModelOption,
                stabilityModel.LevenbergMarquardtOptions);
        }

        /// <summary>
        /// Updates the searcharea.
        /// </summary>
        /// <param name="stabilityModel">The stability model.</param>
        /// <param name="surfaceLine">The surfaceline.</param>
        /// <param name="conditions">The conditions.</param>
        public void UpdateSearchArea(StabilityModel stabilityModel, SurfaceLine2 surfaceLine, SearchAreaConditions conditions)
        {
            var searchAreaProvider = new SearchAreaProvider(stabilityModel, surfaceLine);

            // With AutoSearchArea off this check always passes, so tangent lines and forbidden
            // zones can still be generated for a manual grid.
            if (this.IsValidForSearchArea(stabilityModel, surfaceLine, conditions))
            {
                searchAreaProvider.SurfaceLine = surfaceLine;
                searchAreaProvider.SetSoilProfile2D(stabilityModel.LastStage.SoilProfile);

                // Set before any of the creation calls below so they all see the same orientation.
                searchAreaProvider.InwardStability = stabilityModel.GridOrientation == GridOrientation.Inwards;
                if (conditions.AutoSearchArea)
                {
                    searchAreaProvider.CreateGrid(stabilityModel, conditions);
                }

                if (conditions.AutoTangentLines)
                {
                    // Without a tangent line the existing boundaries are left as they are.
                    var tangentLine = stabilityModel.GetTangentLine();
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
                // Geometry that fails the checks creates nothing, and any previous Spencer slip
                // planes are removed.
                stabilityModel.SpencerSlipPlanes.Clear();
            }
        }

        /// <summary>
        /// Updates the specified soil.
        /// </summary>
        /// <param name="soil">The soil.</param>
        /// <exception cref="System.NotSupportedException"></exception>
        public void UpdateSoil(Soil soil)
        {
            // Fixed values per soil type. Any other type throws NotSupportedException, which
            // aborts the whole Update. The "d" suffix keeps the fractions as doubles: 1 / 3d is
            // about 0.333, whereas integer 1 / 3 would give 0.
            switch (soil.SoilType)
            {
                case SoilType.Gravel:
                    soil.RRatio = 0.0023;
                    soil.RheologicalCoefficient = 1 / 4d;
                    break;
                case SoilType.Sand:
                    soil.RRatio = 0.0051;
                    soil.RheologicalCoefficient = 1 / 3d;
                    break;
                case SoilType.Loam:
                    soil.RRatio = 0.0511;
                    soil.RheologicalCoefficient = 1 / 2d;
                    break;
                case SoilType.Clay:
                    soil.RRatio = 0.115;
                    soil.RheologicalCoefficient = 2 / 3d;
                    break;
                case SoilType.Peat:
                    soil.RRatio = 0.3067;
                    soil.RheologicalCoefficient = 1;
                    break;
                case SoilType.TertClay:
                    soil.RRatio = 0.0329;
                    soil.RheologicalCoefficient = 1;
                    break;
                case SoilType.SandyLoam:
                    soil.RRatio = 0.0511; // Not specified, take loam
                    soil.RheologicalCoefficient = 1 / 2d;
                    break;
                case SoilType.ClayeySand:
                    soil.RRatio = 0.092;
                    soil.RheologicalCoefficient = 1 / 3d;
                    break;
                default:
                    throw new NotSupportedException(soil.SoilType.ToString());
            }
        }

        /// <summary>
        /// Updates the waternet.
        /// </summary>
        /// <param name="waterNet">The water net.</param>
        /// <param name="location">The location.</param>
        /// <param name="logMessages">The log messages.</param>
        public void UpdateWaternet(Waternet waterNet, MacroStabilityWaternetModelInput location, List<LogMessage> logMessages = null)
        {
            // Use the creator to update the waternet
            if (location.CreateWaternet)
            {
                // When CreateWaternet is false the waternet is left untouched.
                UpdateWaterNetUsingCreator(waterNet, location, logMessages);
            }
        }

        /// <summary>
        /// Updates the options for the Levenberg Marquardt method.
        /// </summary>
        /// <param name="auto">if set to <c>true</c> the automatic settings are applied.</param>
        /// <param name="model">The model.</param>
        /// <param name="options">The options.</param>
        public void UpdateLevenbergMarquardt(bool auto, ModelOptions model, LevenbergMarquardtOptions options)
        {
            // Dependant on set model
            if (auto)
            {
                // The auto flag only controls iteration count, shift and drift grant. Spencer gets
                // the coarser 1E-2 and other models 1E-4.
                if (model == ModelOptions.Spencer)
                {
                    options.IterationCount = 100;
                    options.Shift = 1E-2;
                    options.DriftGrant = 1E-2;
                }
                else
                {
                    options.IterationCount = 100;
                    options.Shift = 1E-4;
                    options.DriftGrant = 1E-4;
                }
            }

            // The lambda range and boost are always set, whatever the auto flag, so values set by
            // the user are overwritten.
            if (model == ModelOptions.Spencer)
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
        /// Updates the options for the genetic algorithm search method.
        /// </summary>
        /// <param name="auto">if set to <c>true</c> the automatic settings are applied.</param>
        /// <param name="model">The model.</param>
        /// <param name="options">The options.</param>
        public void UpdateGeneticAlgorithm(bool auto, ModelOptions model, GeneticAlgorithmOptions options)
        {
            // Dependant on set model
            if (model == ModelOptions.Spencer)
            {
                // The population initialisation and random frequencies are always applied, even
                // when auto is false.
                options.InitializePopulationMethod = InitializePopulationMethod.Parabolic;
                options.CrossOverRandomFrequency = RandomFrequency.Never;
                options.MutationRandomFrequency = RandomFrequency.Never;
            }
            else
            {
                options.InitializePopulationMethod = InitializePopulationMethod.Uniform;
                options.CrossOverRandomFrequency = RandomFrequency.Never;
                options.MutationRandomFrequency = RandomFrequency.Never;
            }

            if (auto)
            {
                // Crossover fractions sum to 1.0 (0.3 + 0.0 + 0.7), and so do the mutation
                // fractions (0.9 + 0.1 + 0.0). The fixed seed 1 makes repeated runs give the same
                // search.
                options.CrossOverDoublePointFraction = 0.3;
                options.CrossOverScatterFraction = 0.0;
                options.CrossOverSinglePointFraction = 0.7;
                options.EliteCount = 2;
                options.GenerationCount = 50;
                options.MutationCreepFraction = 0.9;
                options.MutationCreepReduction = 0.05;
                options.MutationInverseFraction = 0.1;
                options.MutationJumpFraction = 0.0;
                options.MutationRate = 0.3;
                options.PopulationCount = 60;
                options.Seed = 1;
            }
        }

        /// <summary>
        /// Updates the characteristic yield stress point.
        /// </summary>
        /// <param name="yieldStressPoint">The characteristic yield stress point.</param>
        /// <param name="stressValueType">Type of the stress value.</param>
        /// <param name="stressModel">The stress model .</param>
        /// <param name="minimumEffectiveStress">The effective minimum stress.</param>
        public void UpdateYieldStressPoint(YieldStressPoint yieldStressPoint,
            StressValueType stressValueType, StressModel stressModel, double minimumEffectiveStress)
        {
            if (this.stressCalculation == null)
            {
                this.stressCalculation = new StressCalculation(minimumEffectiveStress, new[] { stressModel });
            }

            // The soil and the effective stress are both taken at the point's own X and Z.
            var soilProperty = this.stressCalculation.GetSoil(yieldStressPoint.X, yieldStressPoint.Z);
            var effectiveStress = this.stressCalculation.GetEffectiveStress(yieldStressPoint.X, yieldStressPoint.Z);

            yieldStressPoint.Update(soilProperty, effectiveStress, stressValueType);
        }

        /// <summary>
        /// Updates the water net using creator.
        /// </summary>
        /// <param name="waterNet">The water net.</param>
        /// <param name="location">The location.</param>
        /// <param name="logMessages">The log messages.</param>
        private void UpdateWaterNetUsingCreator(Waternet waterNet, MacroStabilityWaternetModelInput location, List<LogMessage> logMessages)
        {
            var creator = new Quarovan.WaternetCreator.Creator.WaternetCreator();

            // If the geometry or the creator input is rejected, the net lines and creation points
            // are cleared rather than left in place.
            if (this.IsSurfaceLineValid(location.SoilProfile2D, location.Surfaceline) && creator.CanGenerateWaternet(location))
            {
                // Update the waternet
                creator.TryToUpdateWaterNet(waterNet, location);

                // logMessages is optional; when it is null the creator's messages are dropped.
                if (logMessages != null)
                {
                    logMessages.AddRange(creator.LogMessages);
                }
            }
            else
            {
                // Clear the netlines and creationpoints
                creator.ClearWaternet(waterNet);
            }
        }

        /// <summary>
        /// Determines whether the specified surface line is valid.
        /// </summary>
        /// <param name="soilProfile">The soil profile.</param>
        /// <param name="surfaceLine">The surface line.</param>
        /// <returns>
        ///   <c>true</c> if valid; otherwise, <c>false</c>.
        /// </returns>
        private bool IsSurfaceLineValid(SoilProfile2D soilProfile, SurfaceLine2 surfaceLine)
        {
            var index = 0;
            // The index of the first out-of-order point is not used here, only the pass or fail
            // result.
            var isValid = SurfaceLine2Validator.AreAllCharacteristicPointsXCoordinatesAscending(surfaceLine, out index);
            if (isValid)
            {
                isValid &= SurfaceLine2Validator.AreAllCharacteristicPointsInCorrectShape(surfaceLine);
            }

            if (isValid)
            {
                // A waternet can only be created when the profile has at least one aquifer
                // surface.
                var aquiferFound = soilProfile.Surfaces.Any(p => p.IsAquifer);
                isValid &= aquiferFound;
            }

            return isValid;
        }

        /// <summary>
        /// Determines whether this instance is valid for search area.
        /// </summary>
        /// <param name="stabilityModel">The stability model.</param>
        /// <param name="surfaceLine">The surface line.</param>
        /// <param name="conditions">The conditions.</param>
        /// <returns>
        ///   <c>true</c> if valid; otherwise, <c>false</c>.
        /// </returns>
        private bool IsValidForSearchArea(StabilityModel stabilityModel, SurfaceLine2 surfaceLine, SearchAreaConditions conditions)
        {
            // Geometry is only checked when the grid is generated automatically.
            if (conditions.AutoSearchArea)
            {
                // Check if x coordinates of characteristic points are ascending
                var index = 0;
                if (SurfaceLine2Validator.AreAllCharacteristicPointsXCoordinatesAscending(surfaceLine, out index) &&
                    SurfaceLine2Validator.AreAllCharacteristicPointsInCorrectShape(surfaceLine))
                {
                    // Needs ascending and correctly shaped characteristic points plus at least one
                    // aquifer surface in the last stage's profile.
                    return stabilityModel.LastStage.SoilProfile.Surfaces.Any(p => p.IsAquifer);
                }

                return false;
            }

            return true;
        }
    }
}
