/*
 * Waternet model input with a flag telling whether to create a waternet.
 */
using Quarovan.WaternetCreator.Creator;

namespace Quarovan.MacroStability.Data
{
    public class MacroStabilityWaternetModelInput : WaternetModelInput
    {
        public bool CreateWaternet { get; set; }
    }
}
