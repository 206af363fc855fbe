/*
 * Maps the four dike soil scenarios of the wrapper input enum to the kernel XML enum value with
 * the same name, matching them by name.
 */
using System.ComponentModel;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.Io.XmlInput;
using DikeSoilScenarioInput = Quarovan.MacroStability.CSharpWrapper.Input.DikeSoilScenario;
using DikeSoilScenarioStability = Quarovan.MacroStability.Io.XmlInput.DikeSoilScenarioType;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class DikeSoilScenarioTypeCreator
    {
        public static DikeSoilScenarioStability Create(DikeSoilScenarioInput dikeSoilScenario)
        {
            // Every scenario, clay or sand dike on clay or sand subsoil, has its own explicit
            // case.
            switch (dikeSoilScenario)
            {
                case DikeSoilScenarioInput.ClayDikeOnClay:
                    return DikeSoilScenarioStability.ClayDikeOnClay;
                case DikeSoilScenarioInput.ClayDikeOnSand:
                    return DikeSoilScenarioStability.ClayDikeOnSand;
                case DikeSoilScenarioInput.SandDikeOnClay:
                    return DikeSoilScenarioStability.SandDikeOnClay;
                case DikeSoilScenarioInput.SandDikeOnSand:
                    return DikeSoilScenarioStability.SandDikeOnSand;
                // Any other value, such as an integer cast to the enum that has no named member,
                // throws InvalidEnumArgumentException with its numeric value rather than choosing
                // a default scenario.
                default:
                    throw new InvalidEnumArgumentException(nameof(dikeSoilScenario), (int)dikeSoilScenario, typeof(DikeSoilScenarioInput));
            }
        }
    }
}
