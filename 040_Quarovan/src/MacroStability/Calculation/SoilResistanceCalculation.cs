using System;
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.Calculation
{
    /// <summary>
    /// Shear resistance of the soil along the bottoms of slices.
    /// With iteration (Bishop) the shear stress of a slice follows from vertical equilibrium with the
    /// mobilised shear: tau = c + sigma'n tan(phi), sigma'n = sigma'v - (tau / F) tan(alpha), so
    /// tau = (c + sigma'v tan(phi)) / (1 + tan(alpha) tan(phi) / F), where alpha is the bottom angle counted
    /// positive where the bottom rises against the sliding direction.
    /// Without iteration (Fellenius) the normal stress is sigma'v cos²(alpha).
    /// The resistance of a slice is tau times its bottom length.
    /// </summary>
    public class SoilResistanceCalculation
    {
        private const int MaximumSigmaTauIterations = 5;

        private readonly bool isIterationUsed;
        private readonly double safetyFactor;
        private readonly double directionSign;

        /// <param name="isIterationUsed">True for Bishop, false for Fellenius.</param>
        /// <param name="safetyFactor">The assumed safety factor F.</param>
        /// <param name="drivingMoment">The driving moment; its sign gives the direction of sliding (negative: the
        /// soil right of the centre drives, so it slides towards smaller x).</param>
        public SoilResistanceCalculation(bool isIterationUsed, double safetyFactor, double drivingMoment)
        {
            this.isIterationUsed = isIterationUsed;
            this.safetyFactor = safetyFactor;
            directionSign = drivingMoment > 0 ? -1.0 : 1.0;
        }

        /// <summary>
        /// The resisting moment of slices <paramref name="first"/> to <paramref name="last"/> (inclusive) on a circle
        /// with the given radius.
        /// </summary>
        public double CalculateResistingMoment(IList<Slice> slices, double radius, int first, int last, ref bool isSigmaTauAccurate)
        {
            return radius * CalculateResistingForce(slices, first, last, ref isSigmaTauAccurate);
        }

        /// <summary>
        /// The sum of the shear resistances along the bottoms of slices <paramref name="first"/> to
        /// <paramref name="last"/> (inclusive).
        /// </summary>
        public double CalculateResistingForce(IList<Slice> slices, int first, int last, ref bool isSigmaTauAccurate)
        {
            double force = 0;
            for (int i = Math.Max(first, 0); i <= last && i < slices.Count; i++)
            {
                force += GetShearStress(slices[i], ref isSigmaTauAccurate) * slices[i].ArcLength;
            }
            return force;
        }

        private double GetShearStress(Slice slice, ref bool isSigmaTauAccurate)
        {
            double alpha = directionSign * slice.BottomAngle;
            double effectiveStress = slice.EffectiveStress;

            if (slice.ShearStrengthModel == ShearStrengthModel.SigmaTauTable && slice.SigmaTauTable != null)
            {
                double normalStress = isIterationUsed ? effectiveStress : effectiveStress * Math.Cos(alpha) * Math.Cos(alpha);
                double tau = 0;
                bool converged = !isIterationUsed;
                for (int iteration = 0; iteration < MaximumSigmaTauIterations; iteration++)
                {
                    slice.SigmaTauTable.DetermineStrengthParametersForGivenSigmaValue(Math.Max(normalStress, 0), slice.TauMultiplier, out double newTau, out _, out _);
                    newTau *= slice.UpliftReductionFactor;
                    if (!isIterationUsed)
                    {
                        tau = newTau;
                        break;
                    }
                    converged = Math.Abs(newTau - tau) < 0.001;
                    tau = newTau;
                    if (converged)
                    {
                        break;
                    }
                    normalStress = effectiveStress - tau / safetyFactor * Math.Tan(alpha);
                }
                isSigmaTauAccurate &= converged;
                return tau;
            }

            double cohesion = double.IsNaN(slice.CohesionCalculated) ? 0 : slice.CohesionCalculated;
            double tanPhi = double.IsNaN(slice.PhiCalculated) ? 0 : Math.Tan(slice.PhiCalculated * Math.PI / 180.0);
            if (isIterationUsed)
            {
                return (cohesion + Math.Max(effectiveStress, 0) * tanPhi) / (1 + Math.Tan(alpha) * tanPhi / safetyFactor);
            }
            return cohesion + Math.Max(effectiveStress * Math.Cos(alpha) * Math.Cos(alpha), 0) * tanPhi;
        }
    }
}
