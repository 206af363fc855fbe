/*
 * Each job gets a kernel wrapper chosen from its specification, and Calculate drives it through
 * Prepare, Validate and Execute. For AdaptGeometry, Design then repeats Calculate on adapted
 * surface lines, guided by the wrapper's EvaluateDesign, before PostProcess turns the last output
 * into design results. One DamKernelInput per job is shared by all these calls and is changed
 * along the way: Calculate sets its PlLines and Design replaces its Location. An exception in one
 * job is logged and recorded as a RunFailed result, so the remaining jobs still run, and progress
 * is reported after every job.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.DamEngine.Calculators.KernelWrappers.Common;
using Quarovan.DamEngine.Calculators.KernelWrappers.DamPipingBligh;
using Quarovan.DamEngine.Calculators.KernelWrappers.Interfaces;
using Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityInwards;
using Quarovan.DamEngine.Calculators.KernelWrappers.WtiPipingSellmeijerRevised;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.General.Results;
using Quarovan.DamEngine.Data.Geotechnics;
using Quarovan.DamEngine.Data.Standard.Calculation;
using Quarovan.DamEngine.Data.Standard.Logging;

namespace Quarovan.DamEngine.Calculators.DikesDesign
{
    /// <summary>
    /// Runs the design calculations of a project: for each location, each of its design scenarios
    /// (with the scenario's factors) and each soil profile of its segment for the mechanism of the
    /// current specification, the PL lines are made and the kernel of that specification is run
    /// through its wrapper; the design results and messages go into the project. For the analysis
    /// AdaptGeometry the geometry is adapted until the required safety factor is met (see Design).
    /// </summary>
    public class DesignCalculator
    {
        /// <summary>
        /// Design stops after this many calculated adaptations; if the design is still not met, the
        /// scenario is marked MaximumIterationsReached.
        /// </summary>
        public const int MaxDesignIterations = 25;
        /// <summary>
        /// Added to the shoulder width at each shoulder advice, so after three shoulder advices the
        /// shoulder is 3 * 2.0 = 6.0 wide.
        /// </summary>
        public const double ShoulderStep = 2.0;
        /// <summary>
        /// Added to the slope tangent (horizontal per vertical) at each slope advice: a slope with
        /// tangent 2.0 becomes 2.5 after one advice and 3.0 after two.
        /// </summary>
        public const double SlopeStep = 0.5;

        /// <summary>
        /// Called after each job with the fraction of jobs done; when null, no progress is
        /// reported.
        /// </summary>
        public ProgressDelegate ProgressDelegate { get; set; }

        /// <summary>
        /// Returns null for any combination not handled below, such as StabilityOutside or another
        /// piping model; CalculateOne turns that null into a NotSupportedException, which Execute
        /// logs as a failed job.
        /// </summary>
        public static IKernelWrapper CreateKernelWrapper(DamFailureMechanismeCalculationSpecification specification)
        {
            switch (specification.FailureMechanismSystemType)
            {
                case FailureMechanismSystemType.Piping:
                    switch (specification.PipingModelType)
                    {
                        case PipingModelType.Bligh:
                            return new DamPipingBlighKernelWrapper();
                        case PipingModelType.Wti2017:
                            return new WtiPipingSellmeijerRevisedKernelWrapper();
                    }
                    break;
                case FailureMechanismSystemType.StabilityInside:
                    return new MacroStabilityInwardsKernelWrapper();
            }
            return null;
        }

        public void Execute(DamProjectData damProjectData)
        {
            var specification = damProjectData.DamProjectCalculationSpecification.CurrentSpecification;
            var messages = damProjectData.CalculationMessages;
            var results = damProjectData.DesignCalculations;
            // One job per location, design scenario and matching soil profile. A location without
            // a segment adds no jobs. The list is materialised so its count is known for progress:
            // 2 locations with 3 scenarios and 4 matching profiles give 24 jobs.
            var jobs = (from location in damProjectData.Locations
                        from scenario in location.DesignScenarios
                        from subSoilScenario in location.Segment?.SoilProfileProbabilities ?? new List<SoilGeometryProbability>()
                        where IsForMechanism(subSoilScenario, specification.FailureMechanismSystemType)
                        select new { location, scenario, subSoilScenario }).ToList();
            var done = 0;
            foreach (var job in jobs)
            {
                // A new input per job is needed because the calculation changes it (PL lines,
                // location, soil scenario). Null path parts become empty strings because
                // Path.Combine throws on null.
                var damKernelInput = new DamKernelInput
                {
                    Location = GetLocationOfScenario(job.location, job.scenario),
                    DesignScenario = job.scenario,
                    SubSoilScenario = job.subSoilScenario,
                    RiverLevelHigh = job.scenario.RiverLevel,
                    DamFailureMechanismeCalculationSpecification = specification,
                    ProjectDir = damProjectData.ProjectPath,
                    CalculationDir = Path.Combine(damProjectData.ProjectPath ?? "", damProjectData.CalculationMap ?? ""),
                    FilenamePrefix = $"Loc({job.location.Name})_Sce({job.scenario.LocationScenarioID})"
                };
                // Identifies the job in log messages that carry no subject of their own.
                var subject = $"{job.location.Name}, {job.scenario.LocationScenarioID}, {job.subSoilScenario}";
                try
                {
                    results.AddRange(CalculateOne(damKernelInput, damProjectData.AnalysisType, subject, messages));
                }
                catch (Exception e)
                {
                    // The job still gets a result, marked RunFailed, so each job appears in
                    // DesignCalculations.
                    messages.Add(new LogMessage(LogMessageType.ErrorMessage, subject, e.Message));
                    results.Add(new DesignResult(specification, job.scenario, job.subSoilScenario.SoilProfile1D, job.subSoilScenario.ToString())
                    {
                        LocationName = job.location.Name,
                        CalculationResult = CalculationResult.RunFailed
                    });
                }
                done++;
                // The cast avoids integer division: after 3 of 24 jobs the delegate gets 0.125
                // rather than 0.
                ProgressDelegate?.Invoke((double) done / jobs.Count);
            }
        }

        /// <summary>
        /// A segment's soil profile counts for the mechanism it is for; one without a mechanism for
        /// every mechanism.
        /// </summary>
        private static bool IsForMechanism(SoilGeometryProbability subSoilScenario, FailureMechanismSystemType failureMechanismSystemType)
        {
            // A profile with no mechanism (null or NotSpecified) is used for every mechanism; any
            // type other than the two stability ones goes to piping only.
            switch (subSoilScenario.SegmentFailureMechanismType)
            {
                case null:
                case SegmentFailureMechanismType.NotSpecified:
                    return true;
                case SegmentFailureMechanismType.StabilityInner:
                    return failureMechanismSystemType == FailureMechanismSystemType.StabilityInside;
                case SegmentFailureMechanismType.StabilityOuter:
                    return failureMechanismSystemType == FailureMechanismSystemType.StabilityOutside;
                default:
                    return failureMechanismSystemType == FailureMechanismSystemType.Piping;
            }
        }

        /// <summary>
        /// The location as the scenario is calculated: with the scenario's required safety factors
        /// and uplift criteria, where it has them.
        /// </summary>
        private static Location GetLocationOfScenario(Location location, DesignScenario scenario)
        {
            // Without scenario factors the location object itself is used; otherwise a copy
            // carries the factors, so other scenarios of the same location keep the location's own
            // factors.
            if (scenario.ModelFactors == null)
            {
                return location;
            }
            var copy = location.Copy(location.SurfaceLine);
            copy.ModelFactors = scenario.ModelFactors;
            return copy;
        }

        private static List<DesignResult> CalculateOne(DamKernelInput damKernelInput, AnalysisType analysisType, string subject, List<LogMessage> allMessages)
        {
            var kernelWrapper = CreateKernelWrapper(damKernelInput.DamFailureMechanismeCalculationSpecification);
            if (kernelWrapper == null)
            {
                throw new NotSupportedException("This failure mechanism and model can not be calculated.");
            }
            // The first calculation runs on the unadapted geometry in every analysis type; Design
            // only continues from its output.
            var kernelDataOutput = Calculate(kernelWrapper, damKernelInput, subject, allMessages, out var kernelDataInput);
            var resultMessage = "";
            // Stays null unless the geometry is adapted, so NumberOfIterations is set only in
            // AdaptGeometry runs.
            int? iterations = null;
            var designIsOk = true;
            if (analysisType == AnalysisType.AdaptGeometry)
            {
                designIsOk = Design(kernelWrapper, damKernelInput, subject, allMessages, ref kernelDataInput, ref kernelDataOutput, out resultMessage, out var iterationCount);
                iterations = iterationCount;
            }
            kernelWrapper.PostProcess(damKernelInput, kernelDataOutput, damKernelInput.DesignScenario, resultMessage, out var designResults);
            foreach (var designResult in designResults)
            {
                designResult.LocationName = damKernelInput.Location.Name;
                designResult.ScenarioName = damKernelInput.DesignScenario.LocationScenarioID;
                if (designResult.StabilityDesignResults != null && iterations.HasValue)
                {
                    designResult.StabilityDesignResults.NumberOfIterations = iterations;
                }
                // Any unmet design is reported as MaximumIterationsReached, with Design's message
                // written into whichever of the piping or stability results the wrapper filled.
                if (!designIsOk)
                {
                    designResult.CalculationResult = CalculationResult.MaximumIterationsReached;
                    // The result tells why the design stopped.
                    if (designResult.PipingDesignResults != null)
                    {
                        designResult.PipingDesignResults.ResultMessage = resultMessage;
                    }
                    if (designResult.StabilityDesignResults != null)
                    {
                        designResult.StabilityDesignResults.ResultMessage = resultMessage;
                    }
                }
            }
            return designResults;
        }

        /// <summary>
        /// Adapts the inner side of the dike until the wrapper finds the required safety factor met:
        /// where it advises a shoulder, the shoulder (half as high as the dike) widens by
        /// ShoulderStep, where it advises a flatter slope, the slope tangent grows by SlopeStep; each
        /// time the adapted surface line is made from the original one and calculated again, at most
        /// MaxDesignIterations times. Returns whether the design is met; if not, the message tells
        /// why: no design within the maximum of iterations, or an adaption that does not fit in the
        /// surface line (the last geometry that fits is kept).
        /// </summary>
        private static bool Design(IKernelWrapper kernelWrapper, DamKernelInput damKernelInput, string subject, List<LogMessage> allMessages,
                                   ref IKernelDataInput kernelDataInput, ref IKernelDataOutput kernelDataOutput, out string resultMessage, out int iterations)
        {
            // Every adaptation is rebuilt from this original line, so slopeTangent and
            // shoulderWidth hold absolute totals, not increments on the previous adapted line.
            var original = damKernelInput.Location.SurfaceLine;
            var crest = original.CharacteristicPoints.GetPoint2D(CharacteristicPointType.DikeTopAtPolder);
            var toe = original.CharacteristicPoints.GetPoint2D(CharacteristicPointType.DikeToeAtPolder);
            // Example: crest (10, 5) and toe (16, 2) give tangent 6 / 3 = 2.0 and a shoulder
            // height of 1.5.
            var slopeTangent = (toe.X - crest.X) / (crest.Z - toe.Z);
            var originalSlopeTangent = slopeTangent;
            var shoulderHeight = 0.5 * (crest.Z - toe.Z);
            var shoulderWidth = 0.0;
            iterations = 0;
            // Evaluated on the output of the first calculation; if the design is already met or no
            // advice is given, the loop is skipped and iterations stays 0.
            var designIsOk = kernelWrapper.EvaluateDesign(damKernelInput, kernelDataInput, kernelDataOutput, out var designAdvise, out resultMessage);
            // The loop ends when the design is met, when the wrapper gives no advice, or after
            // MaxDesignIterations calculations.
            while (!designIsOk && designAdvise != DesignAdvise.None && iterations < MaxDesignIterations)
            {
                if (designAdvise == DesignAdvise.SlopeInwards)
                {
                    slopeTangent += SlopeStep;
                }
                else
                {
                    shoulderWidth += ShoulderStep;
                }
                SurfaceLine2 surfaceLine;
                try
                {
                    // The slope is rebuilt only after at least one slope advice has raised the
                    // tangent. A shoulder is then added on top of the possibly flattened line:
                    // after two slope advices and one shoulder advice, the line has tangent 3.0
                    // (from 2.0) and a shoulder 2.0 wide.
                    surfaceLine = slopeTangent > originalSlopeTangent ? SurfaceLineAdapter.ConstructNewSurfaceLineBySlope(original, slopeTangent) : original;
                    if (shoulderWidth > 0)
                    {
                        surfaceLine = SurfaceLineAdapter.ConstructNewSurfaceLineByShoulder(surfaceLine, shoulderHeight, shoulderWidth);
                    }
                }
                catch (SurfaceLineAdapterException e)
                {
                    // The refs still hold the input and output of the last geometry that was
                    // calculated, and its evaluation message is kept after the adapter's message.
                    resultMessage = e.Message + " The design stops at the last adaption that fits: " + resultMessage;
                    return false;
                }
                // Counts only adaptations that could be built and were calculated.
                iterations++;
                // The location is copied with the new line, so the previous location object keeps
                // its surface line; Calculate derives new PL lines from this copy.
                damKernelInput.Location = damKernelInput.Location.Copy(surfaceLine);
                kernelDataOutput = Calculate(kernelWrapper, damKernelInput, subject, allMessages, out kernelDataInput);
                designIsOk = kernelWrapper.EvaluateDesign(damKernelInput, kernelDataInput, kernelDataOutput, out designAdvise, out resultMessage);
            }
            // Only a loop stopped by the count gets this message. Setting CalculationResult on the
            // DesignScenario object also changes it for later jobs that share that scenario.
            if (!designIsOk && iterations == MaxDesignIterations)
            {
                var scenario = damKernelInput.DesignScenario;
                scenario.CalculationResult = CalculationResult.MaximumIterationsReached;
                resultMessage = scenario.GetResultMessage(damKernelInput.SubSoilScenario.SoilProfile1D, damKernelInput.SubSoilScenario.StiFileName) + " " + resultMessage;
            }
            return designIsOk;
        }

        private static IKernelDataOutput Calculate(IKernelWrapper kernelWrapper, DamKernelInput damKernelInput, string subject, List<LogMessage> allMessages,
                                                   out IKernelDataInput kernelDataInput)
        {
            // PL lines are rebuilt on every call because Design may have changed the location's
            // surface line, and Prepare uses them (for the macro stability wrapper, for uplift and
            // the waternet).
            damKernelInput.PlLines = PlLinesCreator.PlLinesCreator.CreatePlLines(damKernelInput.Location, damKernelInput.RiverLevelHigh, damKernelInput.DesignScenario?.HeadPl3);
            var prepareResult = kernelWrapper.Prepare(damKernelInput, 0, out kernelDataInput, out var kernelDataOutput);
            if (prepareResult != PrepareResult.Successful)
            {
                // Thrown to the job loop in Execute, which logs it and records a RunFailed result.
                throw new InvalidOperationException($"The kernel input could not be prepared ({prepareResult}).");
            }
            List<LogMessage> messages;
            var errorCount = kernelWrapper.Validate(kernelDataInput, kernelDataOutput, out messages);
            AddMessages(allMessages, messages, subject);
            // With validation errors, Execute is skipped and the output is returned as Prepare
            // made it (NoRun for the macro stability wrapper).
            if (errorCount == 0)
            {
                kernelWrapper.Execute(kernelDataInput, kernelDataOutput, out messages);
                AddMessages(allMessages, messages, subject);
            }
            return kernelDataOutput;
        }

        private static void AddMessages(List<LogMessage> allMessages, List<LogMessage> messages, string subject)
        {
            foreach (var message in messages)
            {
                // A message keeps its own subject; only messages without one get the job's
                // subject.
                message.Subject = message.Subject ?? subject;
                allMessages.Add(message);
            }
        }
    }
}
