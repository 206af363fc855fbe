/*
 * Lists temperature units; each Label gives the symbol shown, with degC as zero.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Units
{
    public enum TemperatureUnit
    {
        [Label("°C")]degC=0,
        [Label("K")]degK=1,
        [Label("°F")]degF=2,
    }
}
