using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.DamEngine.Calculators.DikesDesign;
using Quarovan.DamEngine.Calculators.KernelWrappers.Common;
using Quarovan.DamEngine.Calculators.KernelWrappers.Interfaces;
using Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon;
using Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon.MacroStabilityIo;
using Quarovan.DamEngine.Calculators.Uplift;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.General.Results;
using Quarovan.DamEngine.Data.Geometry;
using Quarovan.DamEngine.Data.Geotechnics;
using Quarovan.DamEngine.Data.Standard.Calculation;
using Quarovan.DamEngine.Data.Standard.Logging;
using Quarovan.MacroStability.CSharpWrapper;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.CSharpWrapper.Output;
using MessageType = Quarovan.MacroStability.CSharpWrapper.Output.MessageType;
using CharacteristicPointType = Quarovan.DamEngine.Data.Geotechnics.CharacteristicPointType;
using Point2D = Quarovan.DamEngine.Data.Geometry.Point2D;
using UpliftVanCalculationGrid = Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon.UpliftVanCalculationGrid;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityInwards
{
    /// <summary>
    /// The kernel inputs to run: Bishop, Uplift-Van or both (each null when not run).
    /// </summary>
    public class MacroStabilityKernelDataInput : IKernelDataInput
    {
        public MacroStabilityInput BishopInput { get; set; }

        public BishopCalculationGrid BishopCalculationGrid { get; set; }

        public MacroStabilityInput UpliftVanInput { get; set; }

        public UpliftVanCalculationGrid UpliftVanCalculationGrid { get; set; }

        public IEnumerable<Tuple<StabilityModelType, MacroStabilityInput>> Inputs
        {
            get
            {
                if (BishopInput != null)
                {
                    yield return Tuple.Create(StabilityModelType.Bishop, BishopInput);
                }
                if (UpliftVanInput != null)
                {
                    yield return Tuple.Create(StabilityModelType.UpliftVan, UpliftVanInput);
                }
            }
        }
    }

    public class MacroStabilityOutput : IKernelDataOutput
    {
        public CalculationResult CalculationResult { get; set; }

        public UpliftSituation UpliftSituation { get; set; }

        public List<MacroStabilityOutputItem> StabilityOutputItems { get; set; } = new List<MacroStabilityOutputItem>();

        /// <summary>
        /// The calculated item of lowest safety factor, or null.
        /// </summary>
        public MacroStabilityOutputItem GoverningItem
        {
            get { return StabilityOutputItems.OrderBy(i => i.SafetyFactor).FirstOrDefault(); }
        }
    }

    /// <summary>
    /// Macro stability of the inner slope, calculated in process by the macro stability kernel
    /// through its C# wrapper, by Bishop, by Uplift-Van, or by both (BishopUpliftVan: Uplift-Van only
    /// where uplift occurs), the lowest safety factor governing.
    /// Bishop: the centres lie over the inner slope (from the inner crest point to the inner dike
    /// toe, from 1 m above the crest up by the height of the slope, 5 x 5); the tangent lines run
    /// from 0.5 m below the inner dike toe down to the top of the aquifer (or to 1 m above the
    /// profile bottom), 5 levels.
    /// Uplift-Van: the active (left) centres lie over the crest, from 1 m above it up by the height of
    /// the dike, the passive (right) centres over the polder from the inner dike toe over twice the
    /// dike height, from 1 m above the toe up by the height of the dike, 3 x 3 each; 3 tangent lines from the top of the aquifer up to halfway
    /// to the inner dike toe (where the lifted cover layer slides).
    /// </summary>
    public class MacroStabilityInwardsKernelWrapper : IKernelWrapper
    {
        private const int GridCount = 5;
        private const int UpliftVanGridCount = 3;

        public PrepareResult Prepare(DamKernelInput damKernelInput, int iterationIndex, out IKernelDataInput kernelDataInput,
                                     out IKernelDataOutput kernelDataOutput)
        {
            var output = new MacroStabilityOutput { CalculationResult = CalculationResult.NoRun };
            kernelDataOutput = output;
            var profile = damKernelInput.SubSoilScenario.SoilProfile1D;
            var lowest = UpliftLocationDeterminator.GetLocationWithLowestUpliftFactor(damKernelInput.Location.SurfaceLine, profile, damKernelInput.PlLines);
            output.UpliftSituation = UpliftLocationDeterminator.DetermineUpliftSituation(lowest, damKernelInput.Location.ModelFactors.UpliftCriterionStability);

            var model = damKernelInput.DamFailureMechanismeCalculationSpecification.StabilityModelType;
            var input = new MacroStabilityKernelDataInput();
            if (model != StabilityModelType.UpliftVan)
            {
                input.BishopCalculationGrid = DetermineBishopCalculationGrid(damKernelInput);
                input.BishopInput = FillMacroStabilityWrapperInputFromEngine.CreateMacroStabilityInput(damKernelInput, StabilityModelType.Bishop, input.BishopCalculationGrid, null);
            }
            if (model == StabilityModelType.UpliftVan || model == StabilityModelType.BishopUpliftVan && output.UpliftSituation.IsUplift)
            {
                input.UpliftVanCalculationGrid = DetermineUpliftVanCalculationGrid(damKernelInput);
                input.UpliftVanInput = FillMacroStabilityWrapperInputFromEngine.CreateMacroStabilityInput(damKernelInput, StabilityModelType.UpliftVan, null, input.UpliftVanCalculationGrid);
            }
            kernelDataInput = input;
            return PrepareResult.Successful;
        }

        public static UpliftVanCalculationGrid DetermineUpliftVanCalculationGrid(DamKernelInput damKernelInput)
        {
            var points = damKernelInput.Location.SurfaceLine.CharacteristicPoints;
            var crestRiver = points.GetPoint2D(CharacteristicPointType.DikeTopAtRiver);
            var crest = points.GetPoint2D(CharacteristicPointType.DikeTopAtPolder);
            var toe = points.GetPoint2D(CharacteristicPointType.DikeToeAtPolder);
            var profile = damKernelInput.SubSoilScenario.SoilProfile1D;
            var aquifer = profile.GetUpperAquiferLayers();
            var height = Math.Max(crest.Z - toe.Z, 1.0);
            var tangentBottom = aquifer.Count > 0 ? aquifer[0].TopLevel : profile.BottomLevel + 1.0;
            var tangentTop = 0.5 * (tangentBottom + toe.Z);
            var grid = new UpliftVanCalculationGrid
            {
                LeftGridXLeft = crestRiver.X,
                LeftGridXRight = crest.X,
                LeftGridXCount = UpliftVanGridCount,
                LeftGridZBottom = crest.Z + 1.0,
                LeftGridZTop = crest.Z + 1.0 + height,
                LeftGridZCount = UpliftVanGridCount,
                RightGridXLeft = toe.X,
                RightGridXRight = toe.X + 2 * height,
                RightGridXCount = UpliftVanGridCount,
                RightGridZBottom = toe.Z + 1.0,
                RightGridZTop = toe.Z + 1.0 + height,
                RightGridZCount = UpliftVanGridCount,
                TangentLineZTop = tangentTop,
                TangentLineZBottom = tangentBottom,
                TangentLineCount = UpliftVanGridCount
            };
            for (var i = 0; i < UpliftVanGridCount; i++)
            {
                grid.TangentLineLevels.Add(tangentTop - i * (tangentTop - tangentBottom) / (UpliftVanGridCount - 1));
            }
            return grid;
        }

        public static BishopCalculationGrid DetermineBishopCalculationGrid(DamKernelInput damKernelInput)
        {
            var points = damKernelInput.Location.SurfaceLine.CharacteristicPoints;
            var crest = points.GetPoint2D(CharacteristicPointType.DikeTopAtPolder);
            var toe = points.GetPoint2D(CharacteristicPointType.DikeToeAtPolder);
            var profile = damKernelInput.SubSoilScenario.SoilProfile1D;
            var aquifer = profile.GetUpperAquiferLayers();
            var height = Math.Max(crest.Z - toe.Z, 1.0);
            var tangentTop = toe.Z - 0.5;
            var tangentBottom = Math.Min(aquifer.Count > 0 ? aquifer[0].TopLevel : profile.BottomLevel + 1.0, tangentTop);
            var grid = new BishopCalculationGrid
            {
                GridXLeft = crest.X,
                GridXRight = toe.X,
                GridXCount = GridCount,
                GridZBottom = crest.Z + 1.0,
                GridZTop = crest.Z + 1.0 + height,
                GridZCount = GridCount,
                TangentLineZTop = tangentTop,
                TangentLineZBottom = tangentBottom,
                TangentLineCount = GridCount
            };
            for (var i = 0; i < GridCount; i++)
            {
                grid.TangentLineLevels.Add(tangentTop - i * (tangentTop - tangentBottom) / (GridCount - 1));
            }
            return grid;
        }

        public int Validate(IKernelDataInput kernelDataInput, IKernelDataOutput kernelDataOutput, out List<LogMessage> messages)
        {
            var input = (MacroStabilityKernelDataInput) kernelDataInput;
            messages = new List<LogMessage>();
            foreach (var modelInput in input.Inputs)
            {
                messages.AddRange(ConvertMessages(new Validator(modelInput.Item2).Validate().Messages));
            }
            var errorCount = messages.Count(m => m.MessageType == LogMessageType.ErrorMessage);
            if (errorCount > 0)
            {
                ((MacroStabilityOutput) kernelDataOutput).CalculationResult = CalculationResult.InvalidInputData;
            }
            return errorCount;
        }

        public void Execute(IKernelDataInput kernelDataInput, IKernelDataOutput kernelDataOutput, out List<LogMessage> messages)
        {
            var input = (MacroStabilityKernelDataInput) kernelDataInput;
            var output = (MacroStabilityOutput) kernelDataOutput;
            messages = new List<LogMessage>();
            output.CalculationResult = CalculationResult.Succeeded;
            foreach (var modelInput in input.Inputs)
            {
                try
                {
                    var stabilityOutput = new Calculator(modelInput.Item2).Calculate().StabilityOutput;
                    messages.AddRange(ConvertMessages(stabilityOutput?.Messages));
                    if (stabilityOutput == null || !stabilityOutput.Succeeded)
                    {
                        output.CalculationResult = CalculationResult.RunFailed;
                        continue;
                    }
                    output.StabilityOutputItems.Add(CreateOutputItem(modelInput.Item1, stabilityOutput, input));
                }
                catch (Exception e)
                {
                    output.CalculationResult = CalculationResult.ExceptionDuringCalculation;
                    messages.Add(new LogMessage(LogMessageType.ErrorMessage, null, e.Message));
                }
            }
        }

        private static MacroStabilityOutputItem CreateOutputItem(StabilityModelType model, StabilityOutput stabilityOutput, MacroStabilityKernelDataInput input)
        {
            var item = new MacroStabilityOutputItem
            {
                CalculationResult = CalculationResult.Succeeded,
                StabilityModelType = model,
                SafetyFactor = stabilityOutput.SafetyFactor,
                InputBishopCalculationGrid = input.BishopCalculationGrid,
                InputUpliftVanCalculationGrid = input.UpliftVanCalculationGrid
            };
            var curve = stabilityOutput.MinimumSafetyCurve;
            if (curve is SlidingCircleMinimumSafetyCurve circle)
            {
                item.ActiveCenterPoint = new Point2D(circle.Center.X, circle.Center.Z);
                item.ActiveCenterPointRadius = circle.Radius;
            }
            if (curve is DualSlidingCircleMinimumSafetyCurve dualCircle)
            {
                item.ActiveCenterPoint = new Point2D(dualCircle.ActiveCircleCenter.X, dualCircle.ActiveCircleCenter.Z);
                item.ActiveCenterPointRadius = dualCircle.ActiveCircleRadius;
                item.PassiveCenterPoint = new Point2D(dualCircle.PassiveCircleCenter.X, dualCircle.PassiveCircleCenter.Z);
                item.PassiveCenterPointRadius = dualCircle.PassiveCircleRadius;
            }
            var slices = curve?.Slices?.ToList() ?? new List<Slice>();
            item.CircleSurfacePointRightXCoordinate = slices.Count > 0 ? slices.Max(s => s.TopRightPoint.X) : double.NaN;
            item.ResultSlices = slices.Select(s => new StabilityResultSlice
            {
                TopLeftPoint = new Point2D(s.TopLeftPoint.X, s.TopLeftPoint.Z),
                TopRightPoint = new Point2D(s.TopRightPoint.X, s.TopRightPoint.Z),
                BottomLeftPoint = new Point2D(s.BottomLeftPoint.X, s.BottomLeftPoint.Z),
                BottomRightPoint = new Point2D(s.BottomRightPoint.X, s.BottomRightPoint.Z)
            }).ToList();
            return item;
        }

        public void PostProcess(DamKernelInput damKernelInput, IKernelDataOutput kernelDataOutput, DesignScenario designScenario,
                                string resultMessage, out List<DesignResult> designResults)
        {
            var output = (MacroStabilityOutput) kernelDataOutput;
            var designResult = new DesignResult(damKernelInput.DamFailureMechanismeCalculationSpecification, designScenario,
                                                damKernelInput.SubSoilScenario.SoilProfile1D, damKernelInput.SubSoilScenario.ToString())
            {
                LocationName = damKernelInput.Location.Name,
                BaseFileName = damKernelInput.FilenamePrefix,
                CalculationSubDir = "Stability",
                CalculationResult = output.CalculationResult,
                StabilityDesignResults = new StabilityDesignResults
                {
                    StabilityModelType = damKernelInput.DamFailureMechanismeCalculationSpecification.StabilityModelType,
                    UpliftSituation = output.UpliftSituation,
                    RedesignedSurfaceLine = damKernelInput.Location.SurfaceLine,
                    ResultMessage = resultMessage
                }
            };
            var item = output.GoverningItem;
            if (item != null)
            {
                var results = designResult.StabilityDesignResults;
                results.SafetyFactor = item.SafetyFactor;
                results.NumberOfIterations = 0;
                results.ActiveCenterPoint = item.ActiveCenterPoint;
                results.ActiveCenterPointRadius = item.ActiveCenterPointRadius;
                results.PassiveCenterPoint = item.PassiveCenterPoint;
                results.PassiveCenterPointRadius = item.PassiveCenterPointRadius;
                results.ResultSlices = item.ResultSlices;
            }
            designResults = new List<DesignResult> { designResult };
        }

        /// <summary>
        /// The design is met when the safety factor reaches the required factor of the inner slope.
        /// Otherwise a shoulder is advised when the slip circle leaves the surface beyond the limit
        /// point for a shoulder (the end of a shoulder, else the inner dike toe), else a flatter slope.
        /// </summary>
        public bool EvaluateDesign(DamKernelInput damKernelInput, IKernelDataInput kernelDataInput, IKernelDataOutput kernelDataOutput,
                                   out DesignAdvise designAdvise, out string evaluationMessage)
        {
            var output = (MacroStabilityOutput) kernelDataOutput;
            var required = damKernelInput.Location.ModelFactors.RequiredSafetyFactorStabilityInnerSlope;
            var item = output.GoverningItem;
            if (item == null)
            {
                designAdvise = DesignAdvise.None;
                evaluationMessage = "No safety factor calculated.";
                return false;
            }
            evaluationMessage = DamPipingHelper.FormatFactorAchievedVsFactorRequired(item.SafetyFactor, required);
            var points = damKernelInput.Location.SurfaceLine.CharacteristicPoints;
            var limitPoint = points.GetPoint2D(CharacteristicPointType.ShoulderTopInside) ?? points.GetPoint2D(CharacteristicPointType.DikeToeAtPolder);
            designAdvise = item.CircleSurfacePointRightXCoordinate > limitPoint.X ? DesignAdvise.ShoulderInwards : DesignAdvise.SlopeInwards;
            var designIsOk = item.SafetyFactor >= required;
            if (designIsOk)
            {
                designAdvise = DesignAdvise.None;
            }
            return designIsOk;
        }

        private static List<LogMessage> ConvertMessages(IEnumerable<Message> messages)
        {
            return (messages ?? Enumerable.Empty<Message>()).Select(m => new LogMessage(
                m.MessageType == MessageType.Error ? LogMessageType.ErrorMessage :
                m.MessageType == MessageType.Warning ? LogMessageType.WarningMessage : LogMessageType.InformationMessage,
                null, m.Content)).ToList();
        }
    }
}
