/*
 * Implements IPreprocessingOutputParser for the Spencer model. It turns the XML preprocessing
 * output into a SpencerPreprocessingOutput by passing the slip planes, forbidden zone and waternet
 * each to its own creator.
 */
using Quarovan.MacroStability.CSharpWrapper.Output;
using Quarovan.MacroStability.Io.XmlOutput;
using ForbiddenZonesCreator = Quarovan.MacroStability.CSharpWrapper.ForbiddenZonesCreator;
using WaternetCreator = Quarovan.MacroStability.CSharpWrapper.WaternetCreator;
using PreprocessingOutputType = Quarovan.MacroStability.Io.XmlOutput.PreprocessingOutputType;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal class SpencerPreprocessingOutputParser:IPreprocessingOutputParser
    {
        public PreprocessingOutputBase Parse(PreprocessingOutputType output)
        {
            if(output==null)
            {
                return null;
            }

            // The three parts are converted independently. The slip plane and waternet creators
            // return null for a null part, so a missing part leaves only its own property null.
            return new SpencerPreprocessingOutput
            {
                SpencerSlipPlanes = SpencerSlipPlanesCreator.Create(output.SpencerSlipPlanes),
                    ForbiddenZone = ForbiddenZonesCreator.Create(output.ForbiddenZone),
                    Waternet = WaternetCreator.Create(output.Waternet)
                };
        }
    }
}
