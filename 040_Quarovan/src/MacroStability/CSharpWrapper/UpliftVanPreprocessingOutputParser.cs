/*
 * Implements IPreprocessingOutputParser for the Uplift-Van model. The XML preprocessing output
 * becomes an UpliftVanPreprocessingOutput holding its calculation grid, forbidden zone and
 * waternet, each converted by its own creator. It follows the same pattern as the Spencer parser,
 * with the calculation grid in place of the slip planes.
 */
using Quarovan.MacroStability.CSharpWrapper.Output;
using Quarovan.MacroStability.CSharpWrapper.Water;
using Quarovan.MacroStability.Io.XmlOutput;
using ForbiddenLineCreator = Quarovan.MacroStability.CSharpWrapper.ForbiddenZonesCreator;
using UpliftVanCalculationGridCreator = Quarovan.MacroStability.CSharpWrapper.UpliftVanCalculationGridCreator;
using WaternetCreator = Quarovan.MacroStability.CSharpWrapper.WaternetCreator;
using PreprocessingOutputType = Quarovan.MacroStability.Io.XmlOutput.PreprocessingOutputType;
using WaternetType = Quarovan.MacroStability.Io.XmlOutput.WaternetType;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal class UpliftVanPreprocessingOutputParser:IPreprocessingOutputParser
    {
        /// <summary>
        /// Null XML output gives null rather than an empty result object.
        /// </summary>
        public PreprocessingOutputBase Parse(PreprocessingOutputType output)
        {
            if(output==null)
            {
                return null;
            }

            // The grid and waternet creators return null for a null part, so a missing piece
            // leaves only the matching property null.
            return new UpliftVanPreprocessingOutput
            {
                UpliftVanCalculationGrid = UpliftVanCalculationGridCreator.Create(output.UpliftVanCalculationGrid),
                ForbiddenZone = ForbiddenZonesCreator.Create(output.ForbiddenZone),
                Waternet = WaternetCreator.Create(output.Waternet)
            };
        }
    }
}
