/*
 * Two lateral stress options for nails, each tied to a translation key.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Stability
{
    public enum NailLateralStress
    {
        [Translation("NailLateralStressUltimate")] Ultimate,

        [Translation("NailLateralStressSoil")] Soil
    }
}
