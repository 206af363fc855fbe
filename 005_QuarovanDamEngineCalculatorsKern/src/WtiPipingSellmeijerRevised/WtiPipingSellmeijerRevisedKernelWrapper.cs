/*
 * Puts WTIPiping's three calculators through the kernel cycle: Prepare builds the schematisation
 * and, only when it shows uplift, fills the input with calculators that share the exit point's
 * heads, levels and damping. The same input object is put into the output as Calculators, so
 * PostProcess and EvaluateDesign read back the results that Execute left on the calculators. The
 * calls must come in the order Prepare, Validate, Execute, then PostProcess or EvaluateDesign.
 * Without uplift the calculators stay null: Validate then finds nothing, and Execute reports
 * Succeeded without calculating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.DamEngine.Calculators.DikesDesign;
using Quarovan.DamEngine.Calculators.KernelWrappers.Common;
using Quarovan.DamEngine.Calculators.KernelWrappers.Interfaces;
using Quarovan.DamEngine.Calculators.Uplift;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.General.Results;
using Quarovan.DamEngine.Data.Standard.Calculation;
using Quarovan.DamEngine.Data.Standard.Logging;
using Quarovan.WTIPiping;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.WtiPipingSellmeijerRevised
{
    public class WtiPipingSellmeijerRevisedInput : IKernelDataInput
    {
        /// <summary>
        /// Null when there is no uplift, and Uplift and Heave are then null too; Validate, Execute
        /// and PostProcess test only this property.
        /// </summary>
        public Sellmeijer2011Calculator Sellmeijer { get; set; }

        public WTIUpliftCalculator Uplift { get; set; }

        public HeaveCalculator Heave { get; set; }
    }

    public class WtiPipingSellmeijerRevisedOutput : IKernelDataOutput
    {
        public PipingSchematisation Schematisation { get; set; }

        /// <summary>
        /// The calculators that were run; they hold the results.
        /// </summary>
        public WtiPipingSellmeijerRevisedInput Calculators { get; set; }

        /// <summary>
        /// Prepare sets NoRun, Validate may set InvalidInputData, and Execute sets Succeeded or
        /// RunFailed.
        /// </summary>
        public CalculationResult CalculationResult { get; set; }
    }

    /// <summary>
    /// Piping by the WTI 2017 rules at the exit point: backward erosion (Sellmeijer 2011), uplift
    /// and heave, all from WTIPiping. Piping needs all three to fail, so the overall safety factor
    /// is the largest of the three and the overall critical river level the largest of theirs.
    /// The damping at the exit point is RExit = (PhiExit - polder level) / (river level - polder
    /// level); the critical river level for uplift is the one where PhiExit - HExit reaches the
    /// critical head difference DeltaPhiCu.
    /// </summary>
    public class WtiPipingSellmeijerRevisedKernelWrapper : IKernelWrapper
    {
        /// <summary>
        /// The same value holds for every location; the heave calculator gets it as Ich.
        /// </summary>
        public const double CriticalHeaveGradient = 0.3;

        public PrepareResult Prepare(DamKernelInput damKernelInput, int iterationIndex, out IKernelDataInput kernelDataInput,
                                     out IKernelDataOutput kernelDataOutput)
        {
            var schematisation = DamPipingHelper.CreateSchematisation(damKernelInput);
            var input = new WtiPipingSellmeijerRevisedInput();
            kernelDataInput = input;
            kernelDataOutput = new WtiPipingSellmeijerRevisedOutput { Schematisation = schematisation, Calculators = input, CalculationResult = CalculationResult.NoRun };
            // Returning here leaves all three calculators null, so the later steps skip
            // calculation and result output.
            if (!schematisation.UpliftSituation.IsUplift)
            {
                return PrepareResult.Successful;
            }
            var exitPoint = schematisation.ExitPoint;
            // Only the first aquifer layer gives the grain size, drag coefficient and bedding
            // angle, so the list must not be empty when there is uplift.
            var topAquifer = schematisation.AquiferLayers[0].Soil;
            // Example: PhiExit 2.0, polder level 0.0 and river level 5.0 give RExit = 2.0 / 5.0 =
            // 0.4; uplift and heave get this same value.
            var rExit = (exitPoint.HeadInAquifer - schematisation.PolderLevel) / (schematisation.RiverLevel - schematisation.PolderLevel);
            // DTotal is the cover layer thickness at the exit point and HExit its phreatic level;
            // a model factor of 1.0 leaves the safety factor unscaled.
            input.Sellmeijer = new Sellmeijer2011Calculator
            {
                HRiver = schematisation.RiverLevel,
                HExit = exitPoint.PhreaticLevel,
                DTotal = exitPoint.CoverLayerThickness,
                SeepageLength = schematisation.SeepageLength,
                D70 = topAquifer.DiameterD70,
                WhitesDragCoefficient = topAquifer.WhitesConstant,
                BeddingAngle = topAquifer.BeddingAngle,
                DAquifer = schematisation.AquiferThickness,
                DarcyPermeability = DamPipingHelper.GetAquiferPermeability(damKernelInput.SubSoilScenario.SoilProfile1D, schematisation),
                ModelFactorPiping = 1.0,
                BottomLevelAquitardAboveExitPointZ = double.NaN
            };
            // Uplift and heave read the same exit point heads and river and polder levels as
            // Sellmeijer, so the three results describe one situation.
            input.Uplift = new WTIUpliftCalculator
            {
                EffectiveStress = exitPoint.EffectiveStress,
                HExit = exitPoint.PhreaticLevel,
                PhiExit = exitPoint.HeadInAquifer,
                HRiver = schematisation.RiverLevel,
                PhiPolder = schematisation.PolderLevel,
                RExit = rExit,
                VolumetricWeightOfWater = UpliftLocationDeterminator.UnitWeightWater
            };
            input.Heave = new HeaveCalculator
            {
                Ich = CriticalHeaveGradient,
                PhiExit = exitPoint.HeadInAquifer,
                DTotal = exitPoint.CoverLayerThickness,
                PhiPolder = schematisation.PolderLevel,
                RExit = rExit,
                HExit = exitPoint.PhreaticLevel
            };
            return PrepareResult.Successful;
        }

        public int Validate(IKernelDataInput kernelDataInput, IKernelDataOutput kernelDataOutput, out List<LogMessage> messages)
        {
            var input = (WtiPipingSellmeijerRevisedInput) kernelDataInput;
            messages = new List<LogMessage>();
            if (input.Sellmeijer != null)
            {
                // Each error string of the three calculators becomes an error message with no
                // subject.
                var errors = input.Sellmeijer.Validate().Concat(input.Uplift.Validate()).Concat(input.Heave.Validate());
                messages.AddRange(errors.Select(e => new LogMessage(LogMessageType.ErrorMessage, null, e)));
            }
            if (messages.Count > 0)
            {
                ((WtiPipingSellmeijerRevisedOutput) kernelDataOutput).CalculationResult = CalculationResult.InvalidInputData;
            }
            // The count is the return value; zero means Execute may run.
            return messages.Count;
        }

        public void Execute(IKernelDataInput kernelDataInput, IKernelDataOutput kernelDataOutput, out List<LogMessage> messages)
        {
            var input = (WtiPipingSellmeijerRevisedInput) kernelDataInput;
            var output = (WtiPipingSellmeijerRevisedOutput) kernelDataOutput;
            messages = new List<LogMessage>();
            try
            {
                if (input.Sellmeijer != null)
                {
                    // The calculations run in turn. An exception in any of them leaves the later
                    // ones unrun and marks the whole run RunFailed with its message.
                    input.Sellmeijer.Calculate();
                    input.Uplift.Calculate();
                    input.Heave.Calculate();
                }
                // This is also reached without uplift, where nothing was calculated.
                output.CalculationResult = CalculationResult.Succeeded;
            }
            catch (Exception e)
            {
                output.CalculationResult = CalculationResult.RunFailed;
                messages.Add(new LogMessage(LogMessageType.ErrorMessage, null, e.Message));
            }
        }

        public void PostProcess(DamKernelInput damKernelInput, IKernelDataOutput kernelDataOutput, DesignScenario designScenario,
                                string resultMessage, out List<DesignResult> designResults)
        {
            var output = (WtiPipingSellmeijerRevisedOutput) kernelDataOutput;
            var designResult = DamPipingHelper.NewDesignResult(damKernelInput, designScenario, output.Schematisation);
            designResult.CalculationResult = output.CalculationResult;
            designResults = new List<DesignResult> { designResult };
            var input = output.Calculators;
            // After a failed run, or when there is no uplift, the design result holds only the
            // calculation result and no piping values.
            if (output.CalculationResult != CalculationResult.Succeeded || input?.Sellmeijer == null)
            {
                return;
            }
            var results = designResult.PipingDesignResults;
            var sellmeijer = input.Sellmeijer;
            var uplift = input.Uplift;
            var heave = input.Heave;
            // This solves RExit = (PhiExit - PhiPolder) / (HRiver - PhiPolder) for HRiver, with
            // PhiExit at its critical value. Example: model factor 1.0, DeltaPhiCu 1.2, HExit 0.5,
            // PhiPolder 0.0 and RExit 0.4 give (1.2 + 0.5 - 0.0) / 0.4 + 0.0 = 4.25.
            var hcu = (uplift.ModelFactorUplift * uplift.DeltaPhiCu + uplift.HExit - uplift.PhiPolder) / uplift.RExit + uplift.PhiPolder;
            results.Wti2017BackwardErosionSafetyFactor = sellmeijer.FoSp;
            results.Wti2017BackwardErosionHcritical = sellmeijer.Hcp;
            results.Wti2017BackwardErosionDeltaPhiC = sellmeijer.Hc;
            results.Wti2017BackwardErosionDeltaPhiReduced = sellmeijer.ReducedFall;
            results.CCreep = sellmeijer.CCreep;
            results.Wti2017UpliftSafetyFactor = uplift.FoSu;
            results.Wti2017UpliftDeltaPhiC = uplift.DeltaPhiCu;
            results.Wti2017UpliftHcritical = hcu;
            results.EffectiveStress = uplift.EffectiveStress;
            results.Wti2017HeaveSafetyFactor = heave.FoSh;
            results.Wti2017HeaveHcritical = heave.Hch;
            results.Wti2017Gradient = heave.Gradient;
            results.Wti2017SafetyFactorOverall = Math.Max(sellmeijer.FoSp, Math.Max(uplift.FoSu, heave.FoSh));
            results.Wti2017HcriticalOverall = Math.Max(sellmeijer.Hcp, Math.Max(hcu, heave.Hch));
            // This is the same value as the heave safety factor above, kept under a second name.
            results.HeaveFactor = heave.FoSh;
            results.ResultMessage = resultMessage;
        }

        /// <summary>
        /// The design is met when there is no uplift or the safety factor reaches the required
        /// piping factor; otherwise a shoulder inwards is advised (it lengthens the seepage length).
        /// </summary>
        public bool EvaluateDesign(DamKernelInput damKernelInput, IKernelDataInput kernelDataInput, IKernelDataOutput kernelDataOutput,
                                   out DesignAdvise designAdvise, out string evaluationMessage)
        {
            var output = (WtiPipingSellmeijerRevisedOutput) kernelDataOutput;
            var required = damKernelInput.Location.ModelFactors.RequiredSafetyFactorPiping;
            // Without uplift the factor is positive infinity, so every required factor is met.
            // With uplift, the calculators' results are read here, so Execute must have run them
            // first.
            var factor = output.Schematisation.UpliftSituation.IsUplift ? Math.Max(output.Calculators.Sellmeijer.FoSp, Math.Max(output.Calculators.Uplift.FoSu, output.Calculators.Heave.FoSh)) : double.PositiveInfinity;
            return DamPipingHelper.EvaluateDesign(factor, required, out designAdvise, out evaluationMessage);
        }
    }
}
