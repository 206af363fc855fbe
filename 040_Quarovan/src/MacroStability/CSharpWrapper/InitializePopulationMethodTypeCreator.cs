/*
 * Translates the input population-initialization method into the matching serializable enum value,
 * with one case per member.
 */
using System.ComponentModel;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class InitializePopulationMethodTypeCreator
    {
        public static InitializePopulationMethodType Create(
            Input.InitializePopulationMethod method)
        {
            switch (method)
            {
                case Input.InitializePopulationMethod.Parabolic:
                    return InitializePopulationMethodType.Parabolic;
                case Input.InitializePopulationMethod.Uniform:
                    return InitializePopulationMethodType.Uniform;
                // Any value other than Parabolic or Uniform, such as an integer cast to the enum,
                // throws InvalidEnumArgumentException. The exception carries the parameter name,
                // the integer value and the enum type.
                default:
                    throw new InvalidEnumArgumentException(nameof(method), (int) method,
                        typeof(Input.InitializePopulationMethod));
            }
        }
    }
}
