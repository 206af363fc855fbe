using System.Collections.Generic;
using Quarovan.DamEngine.Calculators.DikesDesign;
using Quarovan.DamEngine.Calculators.KernelWrappers.Common;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.General.Results;
using Quarovan.DamEngine.Data.Standard.Logging;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.Interfaces
{
    /// <summary>
    /// Runs one kernel for one DamKernelInput: Prepare converts the input, Validate checks it
    /// (returns the number of errors), Execute calculates and PostProcess makes the design results.
    /// For a design, EvaluateDesign tells whether the result meets the required safety factor and
    /// else how the geometry should be adapted.
    /// </summary>
    public interface IKernelWrapper
    {
        PrepareResult Prepare(DamKernelInput damKernelInput, int iterationIndex, out IKernelDataInput kernelDataInput,
                              out IKernelDataOutput kernelDataOutput);

        int Validate(IKernelDataInput kernelDataInput, IKernelDataOutput kernelDataOutput, out List<LogMessage> messages);

        void Execute(IKernelDataInput kernelDataInput, IKernelDataOutput kernelDataOutput, out List<LogMessage> messages);

        void PostProcess(DamKernelInput damKernelInput, IKernelDataOutput kernelDataOutput, DesignScenario designScenario,
                         string resultMessage, out List<DesignResult> designResults);

        bool EvaluateDesign(DamKernelInput damKernelInput, IKernelDataInput kernelDataInput, IKernelDataOutput kernelDataOutput,
                            out DesignAdvise designAdvise, out string evaluationMessage);
    }
}
