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
    /// and each soil profile of its segment, the PL lines are made and the kernel of the current
    /// specification is run through its wrapper; the design results and messages go into the
    /// project. For the analysis AdaptGeometry the geometry is adapted until the required safety
    /// factor is met (see Design).
    /// </summary>
    public class DesignCalculator
    {
        public const int MaxDesignIterations = 25;
        public const double ShoulderStep = 2.0;
        public const double SlopeStep = 0.5;

        public ProgressDelegate ProgressDelegate { get; set; }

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
            var jobs = (from location in damProjectData.Locations
                        from scenario in location.DesignScenarios
                        from subSoilScenario in location.Segment?.SoilProfileProbabilities ?? new List<SoilGeometryProbability>()
                        select new { location, scenario, subSoilScenario }).ToList();
            var done = 0;
            foreach (var job in jobs)
            {
                var damKernelInput = new DamKernelInput
                {
                    Location = job.location,
                    DesignScenario = job.scenario,
                    SubSoilScenario = job.subSoilScenario,
                    RiverLevelHigh = job.scenario.RiverLevel,
                    DamFailureMechanismeCalculationSpecification = specification,
                    ProjectDir = damProjectData.ProjectPath,
                    CalculationDir = Path.Combine(damProjectData.ProjectPath ?? "", damProjectData.CalculationMap ?? ""),
                    FilenamePrefix = $"Loc({job.location.Name})_Sce({job.scenario.LocationScenarioID})"
                };
                var subject = $"{job.location.Name}, {job.scenario.LocationScenarioID}, {job.subSoilScenario}";
                try
                {
                    results.AddRange(CalculateOne(damKernelInput, damProjectData.AnalysisType, subject, messages));
                }
                catch (Exception e)
                {
                    messages.Add(new LogMessage(LogMessageType.ErrorMessage, subject, e.Message));
                    results.Add(new DesignResult(specification, job.scenario, job.subSoilScenario.SoilProfile1D, job.subSoilScenario.ToString())
                    {
                        LocationName = job.location.Name,
                        CalculationResult = CalculationResult.RunFailed
                    });
                }
                done++;
                ProgressDelegate?.Invoke((double) done / jobs.Count);
            }
        }

        private static List<DesignResult> CalculateOne(DamKernelInput damKernelInput, AnalysisType analysisType, string subject, List<LogMessage> allMessages)
        {
            var kernelWrapper = CreateKernelWrapper(damKernelInput.DamFailureMechanismeCalculationSpecification);
            if (kernelWrapper == null)
            {
                throw new NotSupportedException("This failure mechanism and model can not be calculated.");
            }
            var kernelDataOutput = Calculate(kernelWrapper, damKernelInput, subject, allMessages, out var kernelDataInput);
            var resultMessage = "";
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
                if (!designIsOk)
                {
                    designResult.CalculationResult = CalculationResult.MaximumIterationsReached;
                }
            }
            return designResults;
        }

        /// <summary>
        /// Adapts the inner side of the dike until the wrapper finds the required safety factor met:
        /// where it advises a shoulder, the shoulder (half as high as the dike) widens by
        /// ShoulderStep, where it advises a flatter slope, the slope tangent grows by SlopeStep; each
        /// time the adapted surface line is made from the original one and calculated again, at most
        /// MaxDesignIterations times. Returns whether the design is met.
        /// </summary>
        private static bool Design(IKernelWrapper kernelWrapper, DamKernelInput damKernelInput, string subject, List<LogMessage> allMessages,
                                   ref IKernelDataInput kernelDataInput, ref IKernelDataOutput kernelDataOutput, out string resultMessage, out int iterations)
        {
            var original = damKernelInput.Location.SurfaceLine;
            var crest = original.CharacteristicPoints.GetPoint2D(CharacteristicPointType.DikeTopAtPolder);
            var toe = original.CharacteristicPoints.GetPoint2D(CharacteristicPointType.DikeToeAtPolder);
            var slopeTangent = (toe.X - crest.X) / (crest.Z - toe.Z);
            var originalSlopeTangent = slopeTangent;
            var shoulderHeight = 0.5 * (crest.Z - toe.Z);
            var shoulderWidth = 0.0;
            iterations = 0;
            var designIsOk = kernelWrapper.EvaluateDesign(damKernelInput, kernelDataInput, kernelDataOutput, out var designAdvise, out resultMessage);
            while (!designIsOk && designAdvise != DesignAdvise.None && iterations < MaxDesignIterations)
            {
                iterations++;
                if (designAdvise == DesignAdvise.SlopeInwards)
                {
                    slopeTangent += SlopeStep;
                }
                else
                {
                    shoulderWidth += ShoulderStep;
                }
                var surfaceLine = slopeTangent > originalSlopeTangent ? SurfaceLineAdapter.ConstructNewSurfaceLineBySlope(original, slopeTangent) : original;
                if (shoulderWidth > 0)
                {
                    surfaceLine = SurfaceLineAdapter.ConstructNewSurfaceLineByShoulder(surfaceLine, shoulderHeight, shoulderWidth);
                }
                damKernelInput.Location = damKernelInput.Location.Copy(surfaceLine);
                kernelDataOutput = Calculate(kernelWrapper, damKernelInput, subject, allMessages, out kernelDataInput);
                designIsOk = kernelWrapper.EvaluateDesign(damKernelInput, kernelDataInput, kernelDataOutput, out designAdvise, out resultMessage);
            }
            return designIsOk;
        }

        private static IKernelDataOutput Calculate(IKernelWrapper kernelWrapper, DamKernelInput damKernelInput, string subject, List<LogMessage> allMessages,
                                                   out IKernelDataInput kernelDataInput)
        {
            damKernelInput.PlLines = PlLinesCreator.PlLinesCreator.CreatePlLines(damKernelInput.Location, damKernelInput.RiverLevelHigh);
            var prepareResult = kernelWrapper.Prepare(damKernelInput, 0, out kernelDataInput, out var kernelDataOutput);
            if (prepareResult != PrepareResult.Successful)
            {
                throw new InvalidOperationException($"The kernel input could not be prepared ({prepareResult}).");
            }
            List<LogMessage> messages;
            var errorCount = kernelWrapper.Validate(kernelDataInput, kernelDataOutput, out messages);
            AddMessages(allMessages, messages, subject);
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
                message.Subject = message.Subject ?? subject;
                allMessages.Add(message);
            }
        }
    }
}
