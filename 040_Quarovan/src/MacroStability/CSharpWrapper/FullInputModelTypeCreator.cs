/*
 * Builds the top level of the kernel's XML input model from three parts: preprocessing input, the
 * stability model and version information. Only the stability model receives the object registry,
 * so every id in the model comes from that single registry.
 */
using System;
using Quarovan.MacroStability.Io.XmlInput;
using MacroStabilityInput = Quarovan.MacroStability.CSharpWrapper.Input.MacroStabilityInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class FullInputModelTypeCreator
    {
        public static FullInputModelType Create(MacroStabilityInput input, ObjectRegistry objectRegistry)
        {
            // Both arguments are required, and each one is checked before any conversion starts.
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }

            if (objectRegistry == null)
            {
                throw new ArgumentNullException(nameof(objectRegistry));
            }

            return new FullInputModelType
            {
                PreprocessingInput = PreprocessingInputTypeCreator.Create(input.PreprocessingInput),
                StabilityModel = StabilityInputTypeCreator.Create(input.StabilityModel, objectRegistry),
                VersionInfo = VersionInfoTypeCreator.Create()
            };
        }
    }
}
