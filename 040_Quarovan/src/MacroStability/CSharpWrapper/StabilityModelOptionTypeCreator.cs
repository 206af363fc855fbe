/*
 * Translates the XML output's model option enum into the wrapper's StabilityModelOptionType, with
 * one case for each of Bishop, Spencer and UpliftVan.
 */
using System.ComponentModel;
using Quarovan.MacroStability.CSharpWrapper.Output;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class StabilityModelOptionTypeCreator
    {
        public static StabilityModelOptionType Create(Io.XmlOutput.StabilityModelOption modelOption)
        {
            switch (modelOption)
            {
                case Io.XmlOutput.StabilityModelOption.Bishop:
                    return StabilityModelOptionType.Bishop;
                case Io.XmlOutput.StabilityModelOption.Spencer:
                    return StabilityModelOptionType.Spencer;
                case Io.XmlOutput.StabilityModelOption.UpliftVan:
                    return StabilityModelOptionType.UpliftVan;
                // Any other value, including an undefined integer cast to the enum, throws
                // InvalidEnumArgumentException carrying the parameter name, the raw integer and
                // the enum type. An unsupported option therefore stops the conversion here instead
                // of passing through.
                default:
                    throw new InvalidEnumArgumentException(
                        nameof(modelOption), (int)modelOption, typeof(Io.XmlOutput.StabilityModelOption));

            }
        }
    }
}
