using System;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// This class is the common data between the three stress types. This class caclulates the conversion between
    /// OCR, POP, Yield and Undrained shear value. The combination of OCR and POP uniquely determines the Yield.
    /// Additionally, given the effective vertical stress, s'v, the undrained shear strength, su, can be calculated, 
    /// using the parameters C' and m, which define the overconsolidation resistance: 
    /// su=s'v*(su/s'v)_OC=s'v*(su/s'p)_OC*OCR^m
    /// </summary>
    public class StressValue
    {
        /// <summary>
        /// Gets or sets yield stress.
        /// </summary>
        public double YieldStress { get; set; }

        /// <summary>
        /// Gets or sets measured Su directly with Su result unit, for the shear stress model 'OverConsolidationRatio'.
        /// It is assumed that the shear stress model of the soil has the &sigma;&#39;-integrated &tau;-model ('Shansep' option in the strength tab of the soils screen).
        /// This is necessary to remain compatible with Su interpolation and SU Multiplier in the old MSEW code.
        /// </summary>
        public double MeasuredStress { get; set; }

        /// <summary>
        /// Gets or sets yield situ at actual overburden stress.
        /// </summary>
        public double POP { get; set; }

        /// <summary>
        /// The ratio between prestress and effective stress.
        /// </summary>
        public double OCR { get; set; } = 1.0;

        /// <summary>
        /// Gets or sets the Qt parameter.
        /// </summary>
        public double Qt { get; set; } = 1.0;

        /// <summary>
        /// Updates the structured OCR, Yield, MeasuredStress and POP data with the argument value, given the type of the argument value.
        /// </summary>
        /// <param name="soil">The soil containing the strength model for stress conversion.</param>
        /// <param name="effectiveStress">The effective vertical stress.</param>
        /// <param name="stressValueType">Type of the value that is used to update the structured data.</param>
        public void Update(SoilProperties soil, double effectiveStress, StressValueType stressValueType)
        {
            // store yield to valueUpdate
            double valueUpdate = 0.0;
            switch (stressValueType)
            {
                case StressValueType.Yield:
                    valueUpdate = YieldStress;
                    break;
                case StressValueType.POP:
                    // Example: s'v 50 and POP 10 give a yield of 60.
                    valueUpdate = effectiveStress + POP;
                    break;
                case StressValueType.OCR:
                    valueUpdate = effectiveStress * OCR;
                    break;
                case StressValueType.Measured:
                    if (soil != null && soil.ShearStrengthModel == ShearStrengthModel.Shansep)
                    {
                        // Inverts su = s'v * RatioCuPc * OCR^m. Example: su 20, s'v 50, RatioCuPc
                        // 0.25, m 0.8 gives 50 * 1.6^1.25 ≈ 90.0.
                        valueUpdate = effectiveStress > 0 ? effectiveStress * Math.Pow((MeasuredStress / (effectiveStress * soil.RatioCuPc)), (1 / soil.StrengthIncreaseExponent)) : 0;
                    }
                    else
                    {
                        // A measured su can only be converted with the Shansep model; other models
                        // give NaN and so NaN for POP and OCR.
                        valueUpdate = double.NaN;
                    }
                    break;
            }

            // set yield, this shall not be below the effective stress
            YieldStress = Math.Max(valueUpdate, effectiveStress);

            // POP is the input when updating from POP, so it is kept as given; otherwise it is
            // never negative.
            if (stressValueType != StressValueType.POP)
            {
                // set POP
                POP = Math.Max(0, valueUpdate - effectiveStress);
            }

            // With zero or negative stress OCR is undefined and set to NaN.
            if (effectiveStress > 0)
            {
                // set OCR
                OCR = YieldStress / effectiveStress;
            }
            else
            {
                OCR = double.NaN;
            }

            // Su is kept as given when it was the input; otherwise it is recomputed from the new
            // OCR.
            if (stressValueType != StressValueType.Measured)
            {
                if (soil != null && soil.ShearStrengthModel == ShearStrengthModel.Shansep)
                {
                    // set su
                    MeasuredStress = effectiveStress > 0 ?
                        effectiveStress * soil.RatioCuPc * Math.Pow(OCR, soil.StrengthIncreaseExponent) : 0;
                }
                else
                {
                    MeasuredStress = double.NaN;
                }
            }
        }
    }
}
