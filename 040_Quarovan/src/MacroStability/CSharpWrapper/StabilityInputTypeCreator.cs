/*
 * Builds the top-level StabilityInputType from the wrapper's StabilityInput. Each nested part is
 * handed to its own creator, and the scalar settings are copied directly. Only the soils and
 * construction stages receive the ObjectRegistry; the algorithm options, grids, constraints, slip
 * planes and enum conversions are built from their input alone.
 */
namespace Quarovan.MacroStability.CSharpWrapper
{
    using System;
    using Quarovan.MacroStability.CSharpWrapper.Input;
    using Quarovan.MacroStability.Io.XmlInput;
    using StabilityInput = Quarovan.MacroStability.CSharpWrapper.Input.StabilityInput;

    internal static class StabilityInputTypeCreator
    {
        /// <summary>
        /// StabilityInput here is the alias for the Input namespace type. A null model returns
        /// null; otherwise a null registry throws before any part is built.
        /// </summary>
        public static StabilityInputType Create(StabilityInput stabilityModel, ObjectRegistry registry)
        {
            if (stabilityModel == null)
            {
                return null;
            }

            if (registry == null)
            {
                throw new ArgumentNullException(nameof(registry));
            }

            // Object-initializer assignments run in the order written, so the registry sees the
            // soils before the construction stages. Every scalar is paired with a Specified flag
            // set to true, so each is marked present even when it holds a default, for example a
            // MaxGridMoves of 0. ModelOption goes through StabilityModelOptionCreator, which maps
            // a StabilityModelOptionType to the Output namespace's StabilityModelOption.
            return new StabilityInputType
            {
                Soils = SoilTypeCreator.CreateSoils(stabilityModel.Soils, registry),
                ConstructionStages = ConstructionStageInputTypeCreator.Create(stabilityModel.ConstructionStages, registry),
                BeeswarmAlgorithmOptions = BeeSwarmAlgorithmOptionsTypeCreator.Create(stabilityModel.BeeswarmAlgorithmOptions),
                BishopCalculationCircle = BishopCalculationCircleTypeCreator.Create(stabilityModel.BishopCalculationCircle),
                GeneticAlgorithmOptions = GeneticAlgorithmOptionsTypeCreator.Create(stabilityModel.GeneticAlgorithmOptions),
                LevenbergMarquardtOptions = LevenbergMarquardtOptionsTypeCreator.Create(stabilityModel.LevenbergMarquardtOptions),
                Orientation = OrientationTypeCreator.Create(stabilityModel.Orientation),
                RequiredForcePointsInSlices = stabilityModel.RequiredForcePointsInSlices,
                RequiredForcePointsInSlicesSpecified = true,
                ModelOption = StabilityModelOptionCreator.Create(stabilityModel.ModelOption),
                SearchAlgorithm = SearchAlgorithmTypeCreator.Create(stabilityModel.SearchAlgorithm),
                SlipPlaneConstraints = SlipPlaneConstraintsTypeCreator.Create(stabilityModel.SlipPlaneConstraints),
                SpencerSlipPlanes = SpencerSlipPlanesTypeCreator.Create(stabilityModel.SpencerSlipPlanes),
                TraversalGridPoints = stabilityModel.TraversalGridPoints,
                TraversalGridPointsSpecified = true,
                TraversalRefinements = stabilityModel.TraversalRefinements,
                TraversalRefinementsSpecified = true,
                UpliftVanCalculationGrid = UpliftVanCalculationGridTypeCreator.Create(stabilityModel.UpliftVanCalculationGrid),
                MaximumSliceWidth = stabilityModel.MaximumSliceWidth,
                MaximumSliceWidthSpecified = true,
                MoveGrid = stabilityModel.MoveGrid,
                MoveGridSpecified = true,
                MaxAllowedAngleBetweenSlices = stabilityModel.MaxAllowedAngleBetweenSlices,
                MaxAllowedAngleBetweenSlicesSpecified = true,
                MaxGridMoves = stabilityModel.MaxGridMoves,
                MaxGridMovesSpecified = true,
                NumberOfRefinementsGrid = stabilityModel.NumberOfRefinementsGrid,
                NumberOfRefinementsGridSpecified = true,
                NumberOfRefinementsTangentLines = stabilityModel.NumberOfRefinementsTangentLines,
                NumberOfRefinementsTangentLinesSpecified = true,
                MinimumEffectiveStress = stabilityModel.MinimumEffectiveStress,
                MinimumEffectiveStressSpecified = true
            };
        }
    }
}
