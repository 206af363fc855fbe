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
using Quarovan.MacroStability.Interface;
using Quarovan.MacroStability.Io;
using Quarovan.MacroStability.Io.XmlInput;
using CharacteristicPointType = Quarovan.DamEngine.Data.Geotechnics.CharacteristicPointType;
using Point2D = Quarovan.DamEngine.Data.Geometry.Point2D;
using UpliftVanCalculationGrid = Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon.UpliftVanCalculationGrid;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityInwards
{
    /// <summary>
    /// The kernel inputs to run: Bishop, Uplift-Van or both (each null when not run), with what the
    /// calculation and its stix file need; Input is the input of the model being run.
    /// </summary>
    public class MacroStabilityKernelDataInput : IKernelDataInput
    {
        public FullInputModelType BishopInput { get; set; }

        public BishopCalculationGrid BishopCalculationGrid { get; set; }

        public FullInputModelType UpliftVanInput { get; set; }

        public UpliftVanCalculationGrid UpliftVanCalculationGrid { get; set; }

        public FullInputModelType Input { get; set; }

        public DamKernelInput DamKernelInput { get; set; }

        public int IterationIndex { get; set; }

        public MStabParameters MStabParameters { get; set; }

        public Waternet WaterNet { get; set; }

        public double XCoordinateLowestUpliftFactorPoint { get; set; }

        public IEnumerable<Tuple<StabilityModelType, FullInputModelType>> Inputs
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
        /// The succeeded item of lowest safety factor, or null.
        /// </summary>
        public MacroStabilityOutputItem GoverningItem
        {
            get { return StabilityOutputItems.Where(i => i.CalculationResult == CalculationResult.Succeeded).OrderBy(i => i.SafetyFactor).FirstOrDefault(); }
        }
    }

    /// <summary>
    /// Macro stability of the inner slope, calculated in process by the macro stability kernel
    /// through the common stability helper, by Bishop, by Uplift-Van, or by both (BishopUpliftVan:
    /// Uplift-Van only where uplift occurs), the lowest safety factor governing. The 1D profile is
    /// made 2D with the surface line; the waternet comes from the PL lines.
    /// Bishop: the grid of BishopGridCreator.
    /// Uplift-Van: with a specified grid size, the grids of UpliftVanGridCreator; else the active
    /// (left) centres lie over the crest, from 1 m above it up by the height of the dike, the passive
    /// (right) centres over the polder from the inner dike toe over twice the dike height, from 1 m
    /// above the toe up by the height of the dike, 3 x 3 each; 3 tangent lines from the top of the
    /// aquifer up to halfway to the inner dike toe (where the lifted cover layer slides).
    /// Each model's kernel input, output and stix files go to the stability folder of the
    /// calculation folder.
    /// </summary>
    public class MacroStabilityInwardsKernelWrapper : IKernelWrapper
    {
        private const int UpliftVanGridCount = 3;

        public PrepareResult Prepare(DamKernelInput damKernelInput, int iterationIndex, out IKernelDataInput kernelDataInput,
                                     out IKernelDataOutput kernelDataOutput)
        {
            var output = new MacroStabilityOutput { CalculationResult = CalculationResult.NoRun };
            kernelDataOutput = output;
            var location = damKernelInput.Location;
            var profile = damKernelInput.SubSoilScenario.SoilProfile1D;
            var lowest = UpliftLocationDeterminator.GetLocationWithLowestUpliftFactor(location.SurfaceLine, profile, damKernelInput.PlLines);
            output.UpliftSituation = UpliftLocationDeterminator.DetermineUpliftSituation(lowest, location.ModelFactors.UpliftCriterionStability);

            // The scenario of the segment stays as it is: this calculation (and a design's next
            // ones) combine a copy with the surface line.
            damKernelInput.SubSoilScenario = damKernelInput.SubSoilScenario.Copy();
            MacroStabilityCommonHelper.CombineSoilProfileWithSurfaceLine(damKernelInput.SubSoilScenario, location.SurfaceLine, location.GetDikeEmbankmentSoil());
            var specification = damKernelInput.DamFailureMechanismeCalculationSpecification;
            var model = specification.StabilityModelType;
            var input = new MacroStabilityKernelDataInput
            {
                DamKernelInput = damKernelInput,
                IterationIndex = iterationIndex,
                MStabParameters = specification.FailureMechanismParametersMStab.MStabParameters,
                WaterNet = MacroStabilityCommonHelper.CreateWaternet(damKernelInput, damKernelInput.PlLines),
                XCoordinateLowestUpliftFactorPoint = lowest?.X ?? location.SurfaceLine.CharacteristicPoints.GetPoint2D(CharacteristicPointType.DikeToeAtPolder).X
            };
            if (model != StabilityModelType.UpliftVan)
            {
                input.BishopCalculationGrid = MacroStabilityCommonHelper.DetermineBishopCalculationGrid(damKernelInput);
                input.BishopInput = CreateKernelInput(damKernelInput, StabilityModelType.Bishop, input.BishopCalculationGrid, null, input.WaterNet);
            }
            if (model == StabilityModelType.UpliftVan || model == StabilityModelType.BishopUpliftVan && output.UpliftSituation.IsUplift)
            {
                input.UpliftVanCalculationGrid = input.MStabParameters.SlipCircleDefinition.UpliftVanGridSizeDetermination == GridSizeDetermination.Specified
                    ? MacroStabilityCommonHelper.DetermineUpliftVanCalculationGrid(damKernelInput, input.XCoordinateLowestUpliftFactorPoint)
                    : DetermineUpliftVanCalculationGrid(damKernelInput);
                input.UpliftVanInput = CreateKernelInput(damKernelInput, StabilityModelType.UpliftVan, null, input.UpliftVanCalculationGrid, input.WaterNet);
            }
            kernelDataInput = input;
            return PrepareResult.Successful;
        }

        /// <summary>
        /// The kernel's input, made by its C# wrapper from the engine's.
        /// </summary>
        private static FullInputModelType CreateKernelInput(DamKernelInput damKernelInput, StabilityModelType model, BishopCalculationGrid bishopCalculationGrid,
                                                            UpliftVanCalculationGrid upliftVanCalculationGrid, Waternet waternet)
        {
            var input = FillMacroStabilityWrapperInputFromEngine.CreateMacroStabilityInput(damKernelInput, model, bishopCalculationGrid, upliftVanCalculationGrid, waternet);
            return MacroStabilityXmlSerialization.LoadInputFromXmlString(new Calculator(input).KernelInputXml);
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

        public int Validate(IKernelDataInput kernelDataInput, IKernelDataOutput kernelDataOutput, out List<LogMessage> messages)
        {
            var input = (MacroStabilityKernelDataInput) kernelDataInput;
            messages = new List<LogMessage>();
            var errorCount = 0;
            foreach (var modelInput in input.Inputs)
            {
                input.Input = modelInput.Item2;
                errorCount += MacroStabilityCommonHelper.Validate(input, kernelDataOutput, out var modelMessages);
                messages.AddRange(modelMessages);
            }
            return errorCount;
        }

        public void Execute(IKernelDataInput kernelDataInput, IKernelDataOutput kernelDataOutput, out List<LogMessage> messages)
        {
            var input = (MacroStabilityKernelDataInput) kernelDataInput;
            var output = (MacroStabilityOutput) kernelDataOutput;
            messages = new List<LogMessage>();
            var result = CalculationResult.Succeeded;
            foreach (var modelInput in input.Inputs)
            {
                input.Input = modelInput.Item2;
                try
                {
                    var fileName = MacroStabilityCommonHelper.GetStabilityInputFileName(input.DamKernelInput, input.IterationIndex, modelInput.Item1);
                    var calculator = new MacroStabilityInterface(input.Input);
                    if (MacroStabilityCommonHelper.PrepareKernel(calculator, fileName) != PrepareResult.Successful)
                    {
                        result = CalculationResult.RunFailed;
                        continue;
                    }
                    MacroStabilityXmlSerialization.SaveInputAsXmlFile(fileName, input.Input);
                    MacroStabilityCommonHelper.PerformStabilityCalculation(input, output, fileName, calculator, out var errorMessages);
                    messages.AddRange(errorMessages);
                    if (output.CalculationResult != CalculationResult.Succeeded)
                    {
                        result = output.CalculationResult;
                    }
                }
                catch (Exception e)
                {
                    result = CalculationResult.ExceptionDuringCalculation;
                    messages.Add(new LogMessage(LogMessageType.ErrorMessage, null, e.Message));
                }
            }
            output.CalculationResult = result;
        }

        public void PostProcess(DamKernelInput damKernelInput, IKernelDataOutput kernelDataOutput, DesignScenario designScenario,
                                string resultMessage, out List<DesignResult> designResults)
        {
            var output = (MacroStabilityOutput) kernelDataOutput;
            var designResult = MacroStabilityCommonHelper.NewDesignResult(damKernelInput, designScenario);
            designResult.LocationName = damKernelInput.Location.Name;
            designResult.BaseFileName = damKernelInput.FilenamePrefix;
            designResult.CalculationResult = output.CalculationResult;
            var item = output.GoverningItem;
            if (item != null)
            {
                MacroStabilityCommonHelper.FillDesignResult(item, designResult);
            }
            var results = designResult.StabilityDesignResults;
            results.StabilityModelType = damKernelInput.DamFailureMechanismeCalculationSpecification.StabilityModelType;
            results.UpliftSituation = output.UpliftSituation;
            results.ResultMessage = resultMessage;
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
    }
}
