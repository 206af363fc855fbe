/*
 * Converts kernel output in the other direction, copying the forbidden zone entry bounds XEntryMin
 * and XEntryMax from the XML output type into the wrapper output type.
 */
using CSharpWrapperOutput = Quarovan.MacroStability.CSharpWrapper.Output;
using IoOutput = Quarovan.MacroStability.Io.XmlOutput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class ForbiddenZonesCreator
    {
        public static CSharpWrapperOutput.ForbiddenZones Create(IoOutput.ForbiddenZonesType forbiddenZonesType)
        {
            if (forbiddenZonesType == null)
            {
                // Missing forbidden zones in the output give null.
                return null;
            }

            return new CSharpWrapperOutput.ForbiddenZones
            {
                XEntryMax = forbiddenZonesType.XEntryMax, 
                XEntryMin = forbiddenZonesType.XEntryMin
            };
        }
    }
}
