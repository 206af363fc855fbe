/*
 * Waternet creator input with one added flag, CreateWaternet.
 */
using Quarovan.WaternetCreator.Creator;

namespace Quarovan.MacroStability.Data
{
    public class MacroStabilityWaternetModelInput : WaternetModelInput
    {
        public bool CreateWaternet { get; set; }
    }
}
