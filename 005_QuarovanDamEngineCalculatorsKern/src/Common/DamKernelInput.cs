using System;
using System.Collections.Generic;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.General.PlLines;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.Common
{
    /// <summary>
    /// Input of a kernel wrapper, in terms of the kernel (made by the wrapper's Prepare).
    /// </summary>
    public interface IKernelDataInput
    {
    }

    /// <summary>
    /// Output of a kernel wrapper, in terms of the kernel (filled by the wrapper's Execute).
    /// </summary>
    public interface IKernelDataOutput
    {
    }

    public enum PrepareResult
    {
        Successful,
        Failed,
        NotRelevant
    }

    /// <summary>
    /// What one calculation is about: a location, one of its soil scenarios and a water level
    /// situation, for a failure mechanism; plus where its files go.
    /// </summary>
    public class DamKernelInput
    {
        public Location Location { get; set; }

        public SoilGeometryProbability SubSoilScenario { get; set; }

        public DesignScenario DesignScenario { get; set; }

        public double RiverLevelHigh { get; set; }

        public double? RiverLevelLow { get; set; }

        /// <summary>
        /// The time of the step of a time series being calculated (null outside a time series).
        /// </summary>
        public DateTime? TimeStepDateTime { get; set; }

        public DamFailureMechanismeCalculationSpecification DamFailureMechanismeCalculationSpecification { get; set; }

        public string ProjectDir { get; set; }

        public string CalculationDir { get; set; }

        public string FilenamePrefix { get; set; }

        /// <summary>
        /// The PL lines for this location, scenario and profile (made before the wrapper runs).
        /// </summary>
        public PlLines PlLines { get; set; }
    }
}
