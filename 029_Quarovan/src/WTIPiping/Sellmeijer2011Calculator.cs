/*
 * Computes the critical head Hc with the Sellmeijer rules for 2011, as SeepageLength times the
 * product of three factors: FRes from grain weight, drag coefficient and bedding angle; FScale
 * from grain sizes and permeability; and FGeom from the ratio of aquifer depth to seepage length.
 * Each factor checks its own inputs and throws PipingException at the first bad value or NaN
 * result, while PerformValidate adds to the base list of errors without throwing. GetHc also
 * stores the reciprocal of the factor product, which CCreep then reports.
 */
using System;
using System.Collections.Generic;
using Quarovan.Mathematics;
using Quarovan.Standard.Language;

namespace Quarovan.WTIPiping
{
    public class Sellmeijer2011Calculator : SellmeijerBaseCalculator
    {
        /// <summary>
        /// D70m (m).
        /// </summary>
        private double d70Mean = 0.000208;
        /// <summary>
        /// Reference grain size used in FScale, both as the numerator and as the base of the (D70 /
        /// D70Mean)^0.4 correction.
        /// </summary>
        public double D70Mean
        {
            get { return d70Mean; }
            set { d70Mean = value; }
        }

        /// <summary>
        /// Bedding angle (degrees).<br/>
        /// Uses in calculation FRes
        /// </summary>
        private double beddingAngle = 37.0;
        public double BeddingAngle
        {
            get { return beddingAngle; }
            set { beddingAngle = value; }
        }
        
        /// <summary>
        /// Written only by GetHc; it stays 0 until GetHc has run.
        /// </summary>
        private double cCreep;

        public double CCreep
        {
            get { return cCreep; }
            // The setter drops the value, so CCreep can only change through GetHc.
            set { }
        }

        /// <summary>
        /// Calculate the FRes value.<br/>
        /// <code>(cc * fs * tan(bedding_angle)) / gamma_water</code>
        /// </summary>
        /// <returns></returns>
        public double FRes()
        {
            if (beddingAngle < 0.0)
            {
                throw new PipingException<Sellmeijer2011Calculator>(BeddingAngleError);
            }
            
            // A near-zero divisor is refused here instead of letting the division blow up.
            if (Math.Abs(VolumetricWeightOfWater) < 1e-8)
            {
                throw new PipingException<Sellmeijer2011Calculator>(GammaWaterError);
            }

            double radians = GeneralMathRoutines.DegreeToRadian(beddingAngle);
            // With the defaults (0.25, 16.5, 37 degrees, 9.81): 0.25 * 16.5 * tan(37°) / 9.81 ≈
            // 4.125 * 0.7536 / 9.81 ≈ 0.317.
            double result = whitesDragCoefficient
                          * gammaSubParticles
                          * Math.Tan(radians)
                          / VolumetricWeightOfWater;

            if (double.IsNaN(result))
            {
                throw new PipingException<Sellmeijer2011Calculator>(TranslateHelper.Translate(this, "NaNResultError"));
            }

            return result;
        }

        /// <summary>
        /// Calculate the FScale value.<br/>
        /// <code>d70m / ((kd * seepage_length)^(1/3)) * (d70/d70m)^0.4</code>
        /// </summary>
        /// <returns></returns>
        public double FScale()
        {
            // IntrinsicPermeability throws when k * nu / g is not positive, and it runs before the
            // seepage length check, so its error comes first.
            double intrinsicPermeability = IntrinsicPermeability();

            if (SeepageLength <= 0.0)
            {
                throw new PipingException<Sellmeijer2011Calculator>(SeepageLengthError);
            }

            // A negative D70 makes the 0.4 power NaN, which the check below turns into an
            // exception; a D70 of 0 gives 0.
            double result = d70Mean
                          / Math.Pow(intrinsicPermeability * SeepageLength, 1.0 / 3.0)
                          * Math.Pow(D70 / d70Mean, 0.4);

            if (double.IsNaN(result))
            {
                throw new PipingException<Sellmeijer2011Calculator>(TranslateHelper.Translate(this, "NaNResultError"));
            }

            return result;
        }

        /// <summary>
        /// Calculate the FGeom value.<br/>
        /// <code>0.91 * (d_aquifer / seepage_length)^(0.28 / ((d_aquifer / seepage_length)^2.8 - 1) + 0.04)</code>
        /// </summary>
        /// <returns></returns>
        public double FGeom()
        {
            if (SeepageLength <= 0.0)
            {
                throw new PipingException<Sellmeijer2011Calculator>(SeepageLengthError);
            }

            if (DAquifer <= 0.0)
            {
                throw new PipingException<Sellmeijer2011Calculator>(DAquiferError);
            }

            double dAquiferDivLs = DAquifer / SeepageLength;
            // For DAquifer 20 and SeepageLength 40, r = 0.5, r^2.8 ≈ 0.144, and the exponent is
            // 0.28 / (0.144 - 1) + 0.04 ≈ -0.287, so the result is 0.91 * 0.5^-0.287 ≈ 0.91 *
            // 1.220 ≈ 1.110.
            double result = 0.91 * Math.Pow(dAquiferDivLs, 0.28 / (Math.Pow(dAquiferDivLs, 2.8) - 1.0) + 0.04);

            if (double.IsNaN(result))
            {
                throw new PipingException<Sellmeijer2011Calculator>(TranslateHelper.Translate(this, "NaNResultError"));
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

            // The NaN check goes first because NaN < 0 is false and would slip past the range
            // check.
            if (double.IsNaN(BeddingAngle))
            {
                LogParameterIsNaN(errors, "BeddingAngle");
            }
            else if (beddingAngle < 0.0)
            {
                errors.Add(BeddingAngleError);
            }
            
            // D70Mean is only checked for NaN; a zero or negative value passes here and shows up
            // only as NaN or an exception in FScale.
            if (double.IsNaN(D70Mean))
            {
                LogParameterIsNaN(errors, "D70Mean");
            }

            return errors;
        }

        protected override double GetHc()
        {
            double result = CCreepInverse();

            // A product of exactly 0 makes CCreep positive infinity in double arithmetic, not an
            // exception.
            cCreep = 1.0/result;

            return result * SeepageLength;
        }

        /// <summary>
        /// Calculate the value needed to calculate Hc.<br/>
        /// <code>FRes * FScale * FGeom</code>
        /// </summary>
        /// <returns></returns>
        private double CCreepInverse()
        {
            // The factors are computed in this order, so the first one with bad input decides
            // which exception is thrown.
            double fRes = FRes();
            double fScale = FScale();
            double fGeom = FGeom();

            return fRes * fScale * fGeom;
        }
    }
}
