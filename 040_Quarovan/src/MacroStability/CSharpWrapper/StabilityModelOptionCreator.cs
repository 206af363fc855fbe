/*
 * Maps a StabilityModelOptionType from the XML input types to the StabilityModelOption of the same
 * name in the wrapper's Output namespace, with one case each for Bishop, Spencer and UpliftVan.
 */
namespace Quarovan.MacroStability.CSharpWrapper
{
    using System.ComponentModel;
    using Quarovan.MacroStability.CSharpWrapper.Output;
    using Quarovan.MacroStability.Io.XmlInput;

    internal static class StabilityModelOptionCreator
    {
        public static StabilityModelOption Create(StabilityModelOptionType stabilityModelOption)
        {
            switch (stabilityModelOption)
            {
                case StabilityModelOptionType.Bishop:
                    return StabilityModelOption.Bishop;
                case StabilityModelOptionType.Spencer:
                    return StabilityModelOption.Spencer;
                case StabilityModelOptionType.UpliftVan:
                    return StabilityModelOption.UpliftVan;
            }

            // Any other value, such as an integer cast to the enum that matches none of these
            // three, falls through the switch and raises InvalidEnumArgumentException carrying
            // that number.
            throw new InvalidEnumArgumentException(nameof(stabilityModelOption), (int)stabilityModelOption, typeof(StabilityModelOptionType));
        }
    }
}
