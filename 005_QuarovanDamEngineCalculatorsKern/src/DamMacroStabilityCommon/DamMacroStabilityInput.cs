using System.Collections.Generic;
using Quarovan.DamEngine.Calculators.KernelWrappers.Common;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.Standard.Calculation;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.DamMacroStabilityCommon
{
    /// <summary>
    /// Input of a run of the external stability program: the program, its input file (and the one of
    /// the second model in the combined mode) and the parameters.
    /// </summary>
    public class DamMacroStabilityInput : IKernelDataInput
    {
        public string DGeoStabilityExePath { get; set; }

        public string DGeoStabilityInputFileName { get; set; }

        public string DGeoStabilityInputFileNameSecondModel { get; set; }

        public FailureMechanismParametersMStab FailureMechanismParametersMStab { get; set; }
    }

    public class DamMacroStabilityOutput : IKernelDataOutput
    {
        public CalculationResult CalculationResult { get; set; }

        public UpliftSituation UpliftSituation { get; set; }

        public List<DamMacroStabilityOutputItem> StabilityOutputItems { get; set; }
    }

    /// <summary>
    /// The result of one model: safety factor and entry and exit x of the slip plane, per zone.
    /// </summary>
    public class DamMacroStabilityOutputItem
    {
        public struct ResultsSingleZone
        {
            public double SafetyFactor;
            public double CircleSurfacePointLeftXCoordinate;
            public double CircleSurfacePointRightXCoordinate;
        }

        public CalculationResult CalculationResult { get; set; }

        public MStabModelType StabilityModelType { get; set; }

        public string ProjectFileName { get; set; }

        public ResultsSingleZone Zone1Results { get; set; }

        public ResultsSingleZone? Zone2Results { get; set; }
    }
}
