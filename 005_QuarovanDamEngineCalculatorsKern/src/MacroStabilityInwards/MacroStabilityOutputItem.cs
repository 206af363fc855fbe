/*
 * Carries the outcome of one macro-stability calculation: where it ran, its CalculationResult and
 * safety factor, the model type, the active and passive centre points with their radii, the result
 * slices, and the grids that were fed in. It only holds values and computes nothing.
 */
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.General.Results;
using Quarovan.DamEngine.Data.Geometry;
using Quarovan.DamEngine.Data.Standard.Calculation;
using System.Collections.Generic;
using Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityInwards
{
    public class MacroStabilityOutputItem
    {
        public string ProjectName { get; set; }
        public string CalculationPath { get; set; }
        public CalculationResult CalculationResult { get; set; }
        public double CircleSurfacePointRightXCoordinate { get; set; }
        public double SafetyFactor { get; set; }
        public StabilityModelType StabilityModelType { get; set; }
        public Point2D ActiveCenterPoint { get; set; }
        public double ActiveCenterPointRadius { get; set; }
        public Point2D PassiveCenterPoint { get; set; }
        public double PassiveCenterPointRadius { get; set; }
        public List<StabilityResultSlice> ResultSlices { get; set; }
        /// <summary>
        /// These grids use the engine-side types, the same form the
        /// CSharpWrapperConverters.CreateEngine... methods return.
        /// </summary>
        public BishopCalculationGrid InputBishopCalculationGrid { get; set; }
        public UpliftVanCalculationGrid InputUpliftVanCalculationGrid { get; set; }
    }
}
