/*
 * Turns one kernel output model into a MacroStabilityOutputItem appended to the caller's output,
 * and maps the kernel's messages into engine log messages. The type of the kernel's minimum safety
 * curve decides which circle fields are filled, and the curve's slices give the result slices and
 * the slip surface's right X.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityInwards;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.General.Results;
using Quarovan.DamEngine.Data.Geometry;
using Quarovan.DamEngine.Data.Standard.Calculation;
using Quarovan.DamEngine.Data.Standard.Logging;
using Quarovan.MacroStability.Io.XmlOutput;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon.MacroStabilityIo
{
    /// <summary>
    /// Reads the output of the macro stability kernel into the engine.
    /// </summary>
    public static class FillEngineFromMacroStabilityKernelOutput
    {
        /// <summary>
        /// Appends an output item for the kernel's run: its model, safety factor, the circle (or,
        /// for Uplift-Van, both circles) and slices of the minimum safety curve, and the right X of
        /// the slip surface. The kernel's messages are returned.
        /// </summary>
        public static void FillDamProjectDataFromKernelModel(FullOutputModelType kernelOutput, MacroStabilityOutput macroStabilityOutput, out List<LogMessage> messages)
        {
            var stabilityOutput = kernelOutput.StabilityOutput;
            // Null kernel messages give an empty list. Errors and warnings keep their level, and
            // every other message type becomes information.
            messages = (stabilityOutput.Messages ?? new MessagesTypeMessage[0]).Select(m => new LogMessage(
                m.MessageType == MessageType.Error ? LogMessageType.ErrorMessage :
                m.MessageType == MessageType.Warning ? LogMessageType.WarningMessage : LogMessageType.InformationMessage,
                null, m.Message)).ToList();
            // Any kernel model other than Uplift-Van is recorded as Bishop, and a run that did not
            // succeed is recorded as RunFailed.
            var item = new MacroStabilityOutputItem
            {
                CalculationResult = stabilityOutput.Succeeded ? CalculationResult.Succeeded : CalculationResult.RunFailed,
                StabilityModelType = stabilityOutput.ModelOption == StabilityModelOption.UpliftVan ? StabilityModelType.UpliftVan : StabilityModelType.Bishop,
                SafetyFactor = stabilityOutput.SafetyFactor
            };
            var curve = stabilityOutput.MinimumSafetyCurve;
            // A single circle fills only the active center and radius, leaving the passive fields
            // unset. A curve of neither type leaves all of them unset.
            if (curve is SlidingCircleMinimumSafetyCurveType circle)
            {
                item.ActiveCenterPoint = new Point2D(circle.Center.X, circle.Center.Z);
                item.ActiveCenterPointRadius = circle.Radius;
            }
            if (curve is DualSlidingCircleMinimumSafetyCurveType dualCircle)
            {
                item.ActiveCenterPoint = new Point2D(dualCircle.ActiveCircleCenter.X, dualCircle.ActiveCircleCenter.Z);
                item.ActiveCenterPointRadius = dualCircle.ActiveCircleRadius;
                item.PassiveCenterPoint = new Point2D(dualCircle.PassiveCircleCenter.X, dualCircle.PassiveCircleCenter.Z);
                item.PassiveCenterPointRadius = dualCircle.PassiveCircleRadius;
            }
            var slices = curve?.Slices?.ToList() ?? new List<MinimumSafetyCurveBaseTypeSlice>();
            // This is the rightmost top-right X over all slices; for example, 10.0, 12.5 and 14.0
            // give 14.0. It is NaN when the curve or its slices are missing.
            item.CircleSurfacePointRightXCoordinate = slices.Count > 0 ? slices.Max(s => s.TopRightPoint.X) : double.NaN;
            item.ResultSlices = slices.Select(s => new StabilityResultSlice
            {
                TopLeftPoint = new Point2D(s.TopLeftPoint.X, s.TopLeftPoint.Z),
                TopRightPoint = new Point2D(s.TopRightPoint.X, s.TopRightPoint.Z),
                BottomLeftPoint = new Point2D(s.BottomLeftPoint.X, s.BottomLeftPoint.Z),
                BottomRightPoint = new Point2D(s.BottomRightPoint.X, s.BottomRightPoint.Z)
            }).ToList();
            // The item is appended, not replaced, so earlier items stay; the stix file writer
            // connector takes the last item.
            macroStabilityOutput.StabilityOutputItems.Add(item);
        }
    }
}
