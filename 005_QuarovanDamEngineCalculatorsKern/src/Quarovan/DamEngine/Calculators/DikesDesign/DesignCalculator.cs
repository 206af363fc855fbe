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
using Quarovan.DamEngine.Data.Standard.Calculation;
using Quarovan.DamEngine.Data.Standard.Logging;

namespace Quarovan.DamEngine.Calculators.DikesDesign
{
    /// <summary>
    /// Runs the design calculations of a project: for each location, each of its design scenarios
    /// and each soil profile of its segment, the PL lines are made and the kernel of the current
    /// specification is run through its wrapper; the design results and messages go into the
    /// project.
    /// </summary>
    public class DesignCalculator
    {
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
                    RiverLevelLow = job.scenario.RiverLevelLow,
                    DamFailureMechanismeCalculationSpecification = specification,
                    ProjectDir = damProjectData.ProjectPath,
                    CalculationDir = Path.Combine(damProjectData.ProjectPath ?? "", damProjectData.CalculationMap ?? ""),
                    FilenamePrefix = $"Loc({job.location.Name})_Sce({job.scenario.LocationScenarioID})"
                };
                var subject = $"{job.location.Name}, {job.scenario.LocationScenarioID}, {job.subSoilScenario}";
                try
                {
                    results.AddRange(CalculateOne(damKernelInput, subject, messages));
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

        private static List<DesignResult> CalculateOne(DamKernelInput damKernelInput, string subject, List<LogMessage> allMessages)
        {
            var kernelWrapper = CreateKernelWrapper(damKernelInput.DamFailureMechanismeCalculationSpecification);
            if (kernelWrapper == null)
            {
                throw new NotSupportedException("This failure mechanism and model can not be calculated.");
            }
            damKernelInput.PlLines = PlLinesCreator.PlLinesCreator.CreatePlLines(damKernelInput.Location, damKernelInput.RiverLevelHigh);

            var prepareResult = kernelWrapper.Prepare(damKernelInput, 0, out var kernelDataInput, out var kernelDataOutput);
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
            kernelWrapper.PostProcess(damKernelInput, kernelDataOutput, damKernelInput.DesignScenario, "", out var designResults);
            foreach (var designResult in designResults)
            {
                designResult.LocationName = damKernelInput.Location.Name;
                designResult.ScenarioName = damKernelInput.DesignScenario.LocationScenarioID;
            }
            return designResults;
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
