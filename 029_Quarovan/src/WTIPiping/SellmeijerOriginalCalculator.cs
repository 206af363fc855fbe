/*
 * Computes the critical head Hc with the original Sellmeijer rules, as SeepageLength times FRes *
 * FScale * FGeom multiplied by the term 0.68 - 0.1 * ln(WhitesDragCoefficient * FScale). Compared
 * with the 2011 calculator, FScale uses D70 alone, FGeom drops the 0.91 multiplier and the 0.04
 * offset, and the default bedding angle is 41 degrees. Each factor throws PipingException on bad
 * input or a NaN result; PerformValidate only adds messages to the base list. No creep value is
 * stored.
 */
using System;
using System.Collections.Generic;
using Quarovan.Mathematics;
using Quarovan.Standard.Language;

namespace Quarovan.WTIPiping
{
    public class SellmeijerOriginalCalculator : SellmeijerBaseCalculator
    {
        /// <summary>
        /// Translated on each read, so the text follows the current language.
        /// </summary>
        private string WhitesDragCoefficientError
        {
            get { return TranslateHelper.Translate(this, "WhitesDragCoeffIncorrectValue"); }
        }
        
        /// <summary>
        /// Bedding angle (degrees).<br/>
        /// Uses in calculation FRes
        /// </summary>
        private double beddingAngle = 41.0;
        public double BeddingAngle
        {
            get { return beddingAngle; }
            set { beddingAngle = value; }
        }

        /// <summary>
        /// Calculate the FRes value.<br/>
        /// <code>(cc * fs * tan(bedding_angle)) / gamma_water</code>
        /// </summary>
        /// <returns></returns>
        public double FRes()
        {
            // Only a negative angle is refused; NaN passes here but makes the result NaN, which
            // the check below catches.
            if (beddingAngle < 0.0)
            {
                throw new PipingException<SellmeijerOriginalCalculator>(BeddingAngleError);
            }

            if (Math.Abs(VolumetricWeightOfWater) < 1e-8)
            {
                throw new PipingException<SellmeijerOriginalCalculator>(GammaWaterError);
            }

            double radians = GeneralMathRoutines.DegreeToRadian(beddingAngle);
            // With the defaults (0.25, 16.5, 41 degrees, 9.81): 4.125 * tan(41°) / 9.81 ≈ 4.125 *
            // 0.869 / 9.81 ≈ 0.366.
            double result = whitesDragCoefficient
                          * gammaSubParticles
                          * Math.Tan(radians)
                          / VolumetricWeightOfWater;

            if (double.IsNaN(result))
            {
                throw new PipingException<SellmeijerOriginalCalculator>(TranslateHelper.Translate(this, "NaNResultError"));
            }

            return result;
        }

        /// <summary>
        /// Calculate the FScale value.<br/>
        /// <code>d70 / ((kd * seepage_length)^(1/3)</code>
        /// </summary>
        /// <returns></returns>
        public double FScale()
        {
            // Computed before the seepage length check, so a permeability of zero or less is
            // reported before a bad seepage length.
            double intrinsicPermeability = IntrinsicPermeability();

            if (SeepageLength <= 0.0)
            {
                throw new PipingException<SellmeijerOriginalCalculator>(SeepageLengthError);
            }

            // Unlike the 2011 version, there is no reference grain size or 0.4 power correction
            // here.
            double result = D70
                          / Math.Pow(intrinsicPermeability * SeepageLength, 1.0 / 3.0);

            if (double.IsNaN(result))
            {
                throw new PipingException<SellmeijerOriginalCalculator>(TranslateHelper.Translate(this, "NaNResultError"));
            }

            return result;
        }

        /// <summary>
        /// Calculate the FGeom value.<br/>
        /// <code>[(d_aquifer / seepage_length)^(0.28/(D_aquifer / seepage_length)^2.8 - 1)</code>
        /// </summary>
        /// <returns></returns>
        public double FGeom()
        {
            if (SeepageLength <= 0.0)
            {
                throw new PipingException<SellmeijerOriginalCalculator>(SeepageLengthError);
            }

            if (DAquifer <= 0.0)
            {
                throw new PipingException<SellmeijerOriginalCalculator>(DAquiferError);
            }

            double dAquiferDivLs = DAquifer / SeepageLength;
            // For r = 0.5 the exponent is 0.28 / (0.144 - 1) ≈ -0.327, giving 0.5^-0.327 ≈ 1.254,
            // with no 0.91 multiplier or 0.04 offset.
            double result = Math.Pow(dAquiferDivLs, 0.28 / (Math.Pow(dAquiferDivLs, 2.8) - 1.0));

            if (double.IsNaN(result))
            {
                throw new PipingException<SellmeijerOriginalCalculator>(TranslateHelper.Translate(this, "NaNResultError"));
            }

            return result;
        }
        
        /// <summary>
        /// Validates the calculator before actually performing a calculation.
        /// </summary>
        /// <returns></returns>
        protected override List<string> PerformValidate()
        {
            List<string> errors = base.PerformValidate();

            // Cc
            if (whitesDragCoefficient <= 0.0)
            {
                errors.Add(WhitesDragCoefficientError);
            }

            // NaN is tested first because it would fail neither comparison with 0.
            if (double.IsNaN(BeddingAngle))
            {
                LogParameterIsNaN(errors, "BeddingAngle");
            }
            else if (beddingAngle < 0.0)
            {
                errors.Add(BeddingAngleError);
            }

            return errors;
        }

        protected override double GetHc()
        {
            double result = CCreepInverse();

            // Unlike the 2011 calculator, nothing is stored for a creep value here.
            return result * SeepageLength;
        }

        /// <summary>
        /// Calculate the value needed to calculate Hc.<br/>
        /// <code>FRes * FScale * FGeom * (0.68 - 0.1 * log(cc* FScale)</code>
        /// </summary>
        /// <returns></returns>
        private double CCreepInverse()
        {
            // FScale is taken first because it is needed twice, in the product and inside the log.
            double fScale = FScale();
            double fRes = FRes();
            double fGeom = FGeom();

            // The coefficient is checked only after the three factors, so their exceptions take
            // priority over this one.
            if (whitesDragCoefficient <= 0.0)
            {
                throw new PipingException<SellmeijerOriginalCalculator>(WhitesDragCoefficientError);
            }

            // Math.Log is the natural log; for cc * FScale = 0.00025, ln ≈ -8.29 and the term is
            // 0.68 + 0.829 ≈ 1.51. If FScale is 0, the log is -infinity and 0 times infinity is
            // NaN, which the check below rejects.
            double result = fRes * fScale * fGeom * (0.68 - 0.1 * Math.Log(whitesDragCoefficient * fScale));
            if (double.IsNaN(result))
            {
                throw new PipingException<SellmeijerOriginalCalculator>(TranslateHelper.Translate(this, "NaNResultError"));
            }

            return result;
        }
    }
}
