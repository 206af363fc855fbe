/*
 * Runs a Bligh piping check through the kernel-wrapper steps, which expect the order Prepare,
 * Validate, Execute, then PostProcess and EvaluateDesign. Prepare builds one piping
 * schematisation, which the input and output objects both refer to, and creates a calculator only
 * when that schematisation reports uplift. A null calculator is how the later steps know there is
 * nothing to calculate. Execute copies the calculator's factors into the output; PostProcess puts
 * them into a design result, and EvaluateDesign compares them with the location's required piping
 * factor.
 */
using System;
using System.Collections.Generic;
using Quarovan.DamEngine.Calculators.DikesDesign;
using Quarovan.DamEngine.Calculators.KernelWrappers.Common;
using Quarovan.DamEngine.Calculators.KernelWrappers.Interfaces;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.General.Results;
using Quarovan.DamEngine.Data.Standard.Calculation;
using Quarovan.DamEngine.Data.Standard.Logging;
using Quarovan.WTIPiping;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.DamPipingBligh
{
    /// <summary>
    /// Calculator stays null when the schematisation has no uplift.
    /// </summary>
    public class DamPipingBlighInput : IKernelDataInput
    {
        public PipingSchematisation Schematisation { get; set; }

        public BlighCalculator Calculator { get; set; }
    }

    public class DamPipingBlighOutput : IKernelDataOutput
    {
        public PipingSchematisation Schematisation { get; set; }

        public CalculationResult CalculationResult { get; set; }

        /// <summary>
        /// FoSp, Hc and Hcp are copied from the calculator after a successful Calculate, and keep
        /// their default of 0 otherwise.
        /// </summary>
        public double FoSp { get; set; }

        public double Hc { get; set; }

        public double Hcp { get; set; }
    }

    /// <summary>
    /// Piping by Bligh (WTIPiping's BlighCalculator) at the exit point: the critical head
    /// difference is the seepage length divided by the creep factor of the aquifer's D50; the safety
    /// factor is that over the river level minus the exit level minus 0.3 times the cover layer
    /// thickness.
    /// </summary>
    public class DamPipingBlighKernelWrapper : IKernelWrapper
    {
        public PrepareResult Prepare(DamKernelInput damKernelInput, int iterationIndex, out IKernelDataInput kernelDataInput,
                                     out IKernelDataOutput kernelDataOutput)
        {
            var schematisation = DamPipingHelper.CreateSchematisation(damKernelInput);
            var input = new DamPipingBlighInput { Schematisation = schematisation };
            kernelDataInput = input;
            // The output starts as NoRun, so it carries a result even if Execute is never called.
            kernelDataOutput = new DamPipingBlighOutput { Schematisation = schematisation, CalculationResult = CalculationResult.NoRun };
            if (schematisation.UpliftSituation.IsUplift)
            {
                var exitPoint = schematisation.ExitPoint;
                // D50 is taken from the first aquifer layer, so an uplift schematisation needs at
                // least one aquifer layer with a soil, or this indexing throws.
                input.Calculator = new BlighCalculator
                {
                    HRiver = schematisation.RiverLevel,
                    HExit = exitPoint.PhreaticLevel,
                    DTotal = exitPoint.CoverLayerThickness,
                    SeepageLength = schematisation.SeepageLength,
                    D50 = schematisation.AquiferLayers[0].Soil.DiameterD50,
                    ModelFactorPiping = 1.0,
                    BottomLevelAquitardAboveExitPointZ = double.NaN
                };
            }
            // Successful is returned with or without uplift; the missing calculator is what marks
            // the no-uplift case.
            return PrepareResult.Successful;
        }

        public int Validate(IKernelDataInput kernelDataInput, IKernelDataOutput kernelDataOutput, out List<LogMessage> messages)
        {
            messages = new List<LogMessage>();
            var calculator = ((DamPipingBlighInput) kernelDataInput).Calculator;
            if (calculator != null)
            {
                foreach (var error in calculator.Validate())
                {
                    messages.Add(new LogMessage(LogMessageType.ErrorMessage, null, error));
                }
            }
            // Any validation error marks the output InvalidInputData. The returned count is the
            // number of errors, which is 0 when there is no calculator.
            if (messages.Count > 0)
            {
                ((DamPipingBlighOutput) kernelDataOutput).CalculationResult = CalculationResult.InvalidInputData;
            }
            return messages.Count;
        }

        public void Execute(IKernelDataInput kernelDataInput, IKernelDataOutput kernelDataOutput, out List<LogMessage> messages)
        {
            messages = new List<LogMessage>();
            var calculator = ((DamPipingBlighInput) kernelDataInput).Calculator;
            var output = (DamPipingBlighOutput) kernelDataOutput;
            // No calculator means no uplift, so the run counts as Succeeded while FoSp, Hc and Hcp
            // stay 0. PostProcess and EvaluateDesign skip those values through their uplift
            // checks.
            if (calculator == null)
            {
                output.CalculationResult = CalculationResult.Succeeded;
                return;
            }
            try
            {
                calculator.Calculate();
                output.FoSp = calculator.FoSp;
                output.Hc = calculator.Hc;
                output.Hcp = calculator.Hcp;
                output.CalculationResult = CalculationResult.Succeeded;
            }
            catch (Exception e)
            {
                // An exception from Calculate comes before the copies, so the factors stay 0 and
                // the output records RunFailed with the exception's message.
                output.CalculationResult = CalculationResult.RunFailed;
                messages.Add(new LogMessage(LogMessageType.ErrorMessage, null, e.Message));
            }
        }

        public void PostProcess(DamKernelInput damKernelInput, IKernelDataOutput kernelDataOutput, DesignScenario designScenario,
                                string resultMessage, out List<DesignResult> designResults)
        {
            var output = (DamPipingBlighOutput) kernelDataOutput;
            var designResult = DamPipingHelper.NewDesignResult(damKernelInput, designScenario, output.Schematisation);
            designResult.CalculationResult = output.CalculationResult;
            // The Bligh factor, the critical head (taken from Hcp) and the message are filled only
            // when the run succeeded and there was uplift. Otherwise the result holds just the
            // calculation result and what NewDesignResult sets.
            if (output.CalculationResult == CalculationResult.Succeeded && designResult.PipingDesignResults.UpliftSituation.Value.IsUplift)
            {
                designResult.PipingDesignResults.BlighFactor = output.FoSp;
                designResult.PipingDesignResults.BlighHcritical = output.Hcp;
                designResult.PipingDesignResults.ResultMessage = resultMessage;
            }
            designResults = new List<DesignResult> { designResult };
        }

        /// <summary>
        /// The design is met when there is no uplift or the safety factor reaches the required
        /// piping factor; otherwise a shoulder inwards is advised (it lengthens the seepage length).
        /// </summary>
        public bool EvaluateDesign(DamKernelInput damKernelInput, IKernelDataInput kernelDataInput, IKernelDataOutput kernelDataOutput,
                                   out DesignAdvise designAdvise, out string evaluationMessage)
        {
            var output = (DamPipingBlighOutput) kernelDataOutput;
            var required = damKernelInput.Location.ModelFactors.RequiredSafetyFactorPiping;
            // Without uplift, positive infinity is passed as the factor, so any finite required
            // factor is reached. With uplift the Bligh FoSp is used; for example, 1.1 against a
            // required 1.2 falls short.
            var factor = output.Schematisation.UpliftSituation.IsUplift ? output.FoSp : double.PositiveInfinity;
            return DamPipingHelper.EvaluateDesign(factor, required, out designAdvise, out evaluationMessage);
        }
    }
}
