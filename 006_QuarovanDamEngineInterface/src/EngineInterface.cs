/*
 * Wraps a single Input. The constructor converts the Input once into DamProjectData. Validate
 * turns the error list from ValidateInput into a serialized Output. Run clears the project's
 * messages and results, brackets DesignCalculator.Execute with start and end information messages,
 * and serializes the project back to output XML. Run does not call Validate, so a caller who wants
 * checks must call Validate first. ProgressDelegate has to be set before Run to reach the
 * calculator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.DamEngine.Calculators.DikesDesign;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.Geotechnics;
using Quarovan.DamEngine.Data.Standard.Calculation;
using Quarovan.DamEngine.Data.Standard.Logging;
using Quarovan.DamEngine.Interface.Properties;
using Quarovan.DamEngine.Io;
using Quarovan.DamEngine.Io.XmlInput;
using Quarovan.DamEngine.Io.XmlOutput;

namespace Quarovan.DamEngine.Interface
{
    /// <summary>
    /// The engine's entry: takes the XML input, validates it and runs the calculations; validation
    /// and results come back as XML output strings (DamXmlSerialization).
    /// </summary>
    public class EngineInterface
    {
        /// <summary>
        /// The raw input is kept beside the converted project because ValidateInput checks layer
        /// soil names in the XML. The converted layers hold only a Soil reference, which is null
        /// for an unknown name.
        /// </summary>
        private readonly Input input;

        public EngineInterface(Input input)
        {
            this.input = input;
            // With null input, DamProjectData stays null. Validate then reports NoInputDefined,
            // and Run throws.
            if (input != null)
            {
                DamProjectData = FillDamFromXmlInput.CreateDamProjectData(input);
            }
        }

        public DamProjectData DamProjectData { get; }

        /// <summary>
        /// Copied into a new DesignCalculator at the start of each Run. Setting it during a run
        /// does not reach that run's calculator.
        /// </summary>
        public ProgressDelegate ProgressDelegate { get; set; }

        /// <summary>
        /// Checks that the input can be calculated. Returns an empty string when there is nothing
        /// to report, otherwise an output XML whose ValidationResults hold the messages.
        /// </summary>
        public string Validate()
        {
            var messages = ValidateInput();
            // An empty string, not an Output with no messages, signals that there is nothing to
            // report.
            if (messages.Count == 0)
            {
                return "";
            }
            // A message's subject is the Location object or null, so a non-null subject is turned
            // into text by string concatenation and prefixed as "subject: message".
            // CalculationMessages gets an empty array so Results is present in the output.
            var output = new Output
            {
                ValidationResults = messages.Select(m => new Message
                {
                    MessageType = ConversionHelper.ConvertToInputMessageType(m.MessageType),
                    Message1 = m.Subject != null ? m.Subject + ": " + m.Message : m.Message
                }).ToArray(),
                Results = new OutputResults { CalculationMessages = new Message[0] }
            };
            return DamXmlSerialization.SaveOutputAsXmlString(output);
        }

        /// <summary>
        /// Runs the calculations and returns the output XML with the design results and the
        /// calculation messages.
        /// </summary>
        public string Run()
        {
            // Nothing is validated here, so input with reported errors still goes to the
            // calculator.
            if (DamProjectData == null)
            {
                throw new ArgumentException(Resources.NoInputDefined);
            }
            // Fresh lists on every call mean that a second Run on the same instance starts without
            // the first run's messages and results.
            DamProjectData.CalculationMessages = new List<LogMessage>();
            DamProjectData.DesignCalculations = new List<Data.General.Results.DesignResult>();
            DamProjectData.CalculationMessages.Add(new LogMessage(LogMessageType.InformationMessage, null, string.Format(Resources.StartCalculation, DateTime.Now)));
            // The calculator works on the same DamProjectData, and FillXmlOutputFromDam reads it
            // after Execute returns. Whatever Execute leaves in the lists is what gets written
            // out.
            new DesignCalculator { ProgressDelegate = ProgressDelegate }.Execute(DamProjectData);
            DamProjectData.CalculationMessages.Add(new LogMessage(LogMessageType.InformationMessage, null, string.Format(Resources.EndCalculation, DateTime.Now)));
            return DamXmlSerialization.SaveOutputAsXmlString(FillXmlOutputFromDam.CreateOutput(DamProjectData));
        }

        private List<LogMessage> ValidateInput()
        {
            var messages = new List<LogMessage>();
            // Returns at once with a single error, because every later check dereferences
            // DamProjectData.
            if (DamProjectData == null)
            {
                Error(messages, null, Resources.NoInputDefined);
                return messages;
            }
            // Checks do not stop at the first failure; all the errors found are collected.
            if (DamProjectData.DamProjectType == DamProjectType.Operational)
            {
                Error(messages, null, "Operational calculations are not supported by this engine.");
            }
            var specification = DamProjectData.DamProjectCalculationSpecification.CurrentSpecification;
            // A null kernel wrapper means there is no kernel for this mechanism and model. The
            // model name is added only for piping, giving for example "The engine can not
            // calculate Piping Bligh."
            if (DesignCalculator.CreateKernelWrapper(specification) == null)
            {
                var model = specification.FailureMechanismSystemType == FailureMechanismSystemType.Piping ? " " + specification.PipingModelType : "";
                Error(messages, null, $"The engine can not calculate {specification.FailureMechanismSystemType}{model}.");
            }
            if (DamProjectData.Locations.Count == 0)
            {
                Error(messages, null, Resources.NoLocationsDefined);
            }
            if (DamProjectData.Soils.Count == 0)
            {
                Error(messages, null, Resources.NoSoilsDefined);
            }
            // The comparison is an exact, case-sensitive string comparison. One error is added for
            // each layer, so a missing soil used in two layers gives two messages.
            foreach (var layer in (input.SoilProfiles1D ?? new Io.XmlInput.SoilProfile1D[0]).SelectMany(p => p.Layers1D ?? new SoilProfile1DLayer1D[0]))
            {
                if (DamProjectData.Soils.All(s => s.Name != layer.SoilName))
                {
                    Error(messages, null, string.Format(Resources.NoValidId, "soil", layer.SoilName));
                }
            }
            foreach (var location in DamProjectData.Locations)
            {
                var surfaceLine = location.SurfaceLine;
                // The else-if chain reports only the first surface-line problem per location. The
                // characteristic-point test runs only when there are at least two points.
                if (surfaceLine == null)
                {
                    Error(messages, location, Resources.NoSurfaceLinesDefined);
                }
                else if (surfaceLine.Points.Count < 2)
                {
                    Error(messages, location, Resources.NoPointsInSurfaceLine);
                }
                else if (surfaceLine.CharacteristicPoints.All(p => p.CharacteristicPointType == CharacteristicPointType.None))
                {
                    Error(messages, location, Resources.NoCharacteristicPointsInSurfaceLineProject);
                }
                if (location.DesignScenarios.Count == 0)
                {
                    Error(messages, location, string.Format(Resources.NoDesignScenariosInLocation, location.Name));
                }
                // This also catches profile names that were not found, which FillDamFromXmlInput
                // leaves as a null SoilProfile1D.
                if (location.Segment == null || location.Segment.SoilProfileProbabilities.Count == 0 ||
                    location.Segment.SoilProfileProbabilities.Any(p => p.SoilProfile1D == null))
                {
                    // The location goes along as the subject. TrimStart removes any leading colons
                    // and spaces from the formatted text, so it reads cleanly after Validate's
                    // "subject: " prefix.
                    Error(messages, location, string.Format(Resources.NoSoilProfiles1DInProject, location.Name).TrimStart(':', ' '));
                }
            }
            return messages;
        }

        private static void Error(List<LogMessage> messages, object subject, string message)
        {
            messages.Add(new LogMessage(LogMessageType.ErrorMessage, subject, message));
        }
    }
}
