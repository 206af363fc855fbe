/*
 * Builds the Bishop variant of the preprocessing output. PreprocessingOutputParser picks this
 * parser through IPreprocessingOutputParser, and Parse fills the calculation circle, forbidden
 * zone and waternet through their own creators.
 */
using Quarovan.MacroStability.CSharpWrapper.Output;
using Quarovan.MacroStability.Io.XmlOutput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal class BishopPreprocessingOutputParser : IPreprocessingOutputParser
    {
        public PreprocessingOutputBase Parse(PreprocessingOutputType output)
        {
            // A null output gives null rather than an empty Bishop output.
            if (output == null)
            {
                return null;
            }

            return new BishopPreprocessingOutput
            {
                BishopCalculationCircle = BishopCalculationCircleCreator.Create(output.BishopCalculationCircle),
                ForbiddenZone = ForbiddenZonesCreator.Create(output.ForbiddenZone),
                Waternet = WaternetCreator.Create(output.Waternet)
            };
        }
    }
}
