/*
 * Validates a MacroStabilityInput by converting it to the full XML input model, passing that to
 * MacroStabilityInterface, and turning the interface's boolean result and XML messages into a
 * ValidationOutput. Two checks are offered, one over the whole input and one over the waternet
 * creator input. Each call builds its own ObjectRegistry and interface, so calls share no state
 * beyond the stored input.
 */
using System;
using System.Linq;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.CSharpWrapper.Output;
using Quarovan.MacroStability.Interface;
using Io = Quarovan.MacroStability.Io;
using MacroStabilityInput = Quarovan.MacroStability.CSharpWrapper.Input.MacroStabilityInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    /// <summary>
    /// Provides methods for validation of inputs.
    /// </summary>
    public class Validator:IValidator
    {
        /// <summary>
        /// Kept for the life of the validator and converted again on every call, so changes made to
        /// the input between calls are seen by the next validation.
        /// </summary>
        readonly MacroStabilityInput input;

        #region constructor

        /// <summary>
        /// Creates an instance of <see cref="Validator"/>.
        /// </summary>
        public Validator(MacroStabilityInput input)
        {
            // Rejecting null here means both validation methods can convert the input without
            // checking it again.
            if (input == null) 
            {
                throw new ArgumentNullException(nameof(input));
            }

            this.input = input;
        }

        #endregion

        /// <summary>
        /// Validates the given inputs.
        /// </summary>
        /// <returns> A <see cref="ValidationOutput"/> object.</returns>
        public ValidationOutput Validate()
        {
            var objectRegistry = new ObjectRegistry();
            var macroInterface = new MacroStabilityInterface(FullInputModelTypeCreator.Create(input, objectRegistry));

            Io.XmlValidationOutput.ValidationOutputType validationOutput;
            var result = macroInterface.Validate(out validationOutput);

            return CreateValidationOutput(result, validationOutput);
        }

        /// <summary>
        /// Validates the waternet creator input instead of the whole input, following the same
        /// steps as Validate.
        /// </summary>
        public ValidationOutput ValidateWaternetCreator()
        {
            var objectRegistry = new ObjectRegistry();
            var macroInterface = new MacroStabilityInterface(FullInputModelTypeCreator.Create(input, objectRegistry));

            Io.XmlValidationOutput.ValidationOutputType validationOutput;
            // Passes 0 as the first argument to the interface's waternet creator input check.
            var result = macroInterface.ValidateWaternetCreatorInput(0, out validationOutput);

            return CreateValidationOutput(result, validationOutput);
        }

        /// <summary>
        /// IsValid takes the interface's return value directly. The messages are converted one by
        /// one through MessageCreator, in their XML order.
        /// </summary>
        private static ValidationOutput CreateValidationOutput(
            bool result,
            Io.XmlValidationOutput.ValidationOutputType validationOutput)
        {
            return new ValidationOutput
            {
                IsValid = result,
                Messages = validationOutput.Messages.Select(MessageCreator.Create).ToArray()
            };
        }
    }
}
