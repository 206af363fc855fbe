/*
 * Supplies fixed variation coefficients for stochastic inputs by overriding the
 * StochastTransformer hook, which is asked for one owner object and property name at a time. On a
 * Soil, the AbovePhreaticLevel and BelowPhreaticLevel properties get 0.5, while Cohesion,
 * FrictionAngle, StrengthIncreaseExponent and RatioCuPc get 0.05. On a PreConsolidationStress,
 * StressValue gets 0.05.
 */
using Quarovan.Geotechnics.Soils;
using Quarovan.Probabilistic;
using Quarovan.Standard.Reflection;

namespace Quarovan.Stability
{
    public class WtiStabilityTransformer : StochastTransformer
    {
        protected override double GetVariationCoefficient(object owner, string property)
        {
            // NaN is returned for any owner type or property that is not matched below.
            var variationCoefficient = double.NaN;
            var soil = owner as Soil;
            if (soil != null)
            {
                // Names come from member lambdas, so the match is on the property's string name
                // and follows a rename of the Soil member.
                if (StaticReflection.GetMemberName<Soil>(soil, s => s.AbovePhreaticLevel) == property
                    || StaticReflection.GetMemberName<Soil>(soil, s => s.BelowPhreaticLevel) == property)
                {
                    variationCoefficient = 0.5;
                }
                else if (StaticReflection.GetMemberName<Soil>(soil, s => s.Cohesion) == property
                         || StaticReflection.GetMemberName<Soil>(soil, s => s.FrictionAngle) == property
                         || StaticReflection.GetMemberName<Soil>(soil, s => s.StrengthIncreaseExponent) == property
                         || StaticReflection.GetMemberName<Soil>(soil, s => s.RatioCuPc) == property)
                {
                    variationCoefficient = 0.05;
                }
            }

            // Checked separately from Soil; a match here would overwrite any value set above.
            var pcs = owner as PreConsolidationStress;
            if (pcs != null)
            {
                if (StaticReflection.GetMemberName<PreConsolidationStress>(pcs, pcs2 => pcs2.StressValue) == property)
                {
                    variationCoefficient = 0.05;
                }
            }
            return variationCoefficient;
        }
    }
}
