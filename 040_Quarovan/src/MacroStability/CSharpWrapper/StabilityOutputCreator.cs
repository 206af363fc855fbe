/*
 * Builds the wrapper's StabilityOutput from the XML stability output. The common results are
 * copied or converted first, and then the calculated slip planes are taken from the list that
 * matches the model option. The model option must be converted before the switch, because the
 * switch reads the converted value.
 */
using System.Linq;
using Quarovan.MacroStability.Io.XmlOutput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class StabilityOutputCreator
    {
        public static Output.StabilityOutput Create(StabilityOutputType output)
        {
            if(output == null)
            {
                return null;
            }
            
            // Converting ModelOption throws for an option other than the three known ones, so such
            // an output never reaches the switch below.
            var stabilityOutput = new Output.StabilityOutput
            {
                ModelOptionType = StabilityModelOptionTypeCreator.Create(output.ModelOption),
                SafetyFactor = output.SafetyFactor,
                Succeeded = output.Succeeded,
                ZValue = output.ZValue,
                MinimumSafetyCurve = MinimumSafetyCurveCreator.Create(output.MinimumSafetyCurve),
                Messages = output.Messages?.Select(MessageCreator.Create).ToArray()
            };
            
            // Only the slip plane list for the chosen model is read, and the other two XML lists
            // are ignored even when filled. For example, a Spencer result maps
            // SpencerCalculatedSlipPlanes and leaves the Bishop and UpliftVan lists untouched. A
            // null list leaves CalculatedSlipPlanes null.
            switch (stabilityOutput.ModelOptionType)
            {
                case Output.StabilityModelOptionType.Bishop:
                    stabilityOutput.CalculatedSlipPlanes = output.BishopCalculatedSlipPlanes?
                        .Select(BishopCalculatedSlipPlaneCreator.Create).ToArray();
                    break;
                case Output.StabilityModelOptionType.UpliftVan:
                    stabilityOutput.CalculatedSlipPlanes = output.UpliftVanCalculatedSlipPlanes?
                        .Select(UpliftVanCalculatedSlipPlaneCreator.Create).ToArray();
                    break;
                case Output.StabilityModelOptionType.Spencer:
                    stabilityOutput.CalculatedSlipPlanes = output.SpencerCalculatedSlipPlanes?
                        .Select(SpencerCalculatedSlipPlaneCreator.Create).ToArray();
                    break;
            }

            return stabilityOutput;
        }
    }
}
