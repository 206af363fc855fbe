/*
 * Selectable stress and pore pressure quantities, most tied to a translation key.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Stability
{
    public enum StressMode
    {
        /// <summary>
        /// CriticalCircle is the only member without a Translation attribute.
        /// </summary>
        CriticalCircle,

        [Translation("TotalStress")]
        TotalStress,

        [Translation("EffectiveStress")]
        EffectiveStress,

        [Translation("ShearStress")]
        ShearStress,

        [Translation("HydrostaticPorePressure")]
        HydrostaticPorePressure,

        [Translation("PiezometricPorePressure")]
        PiezometricPorePressure,

        [Translation("TotalPorePressure")]
        TotalPorePressure,

        [Translation("DegreeOfConsolidationPorePressure")]
        DegreeOfConsolidationPorePressure
    }
}
