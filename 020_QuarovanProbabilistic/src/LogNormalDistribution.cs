/*
 * Implements a shifted lognormal distribution that stores Mean, Deviation and Shift and derives
 * the log-space Location and Scale from them on demand. GetScale and GetLocation feed GetXFromU
 * and GetUFromX. SetDerivedValue goes the other way through UpdateMeanAndDeviation, turning an
 * edited Location or Scale back into Mean and Deviation. When IsVarying is false, the transforms
 * return Mean and u = 0 instead.
 */
namespace Quarovan.Probabilistic
{
    using System;

    public class LogNormalDistribution : Distribution
    {
        #region Public Methods

        public override bool IsDerivedProperty(string property)
        {
            switch (property)
            {
                case "Location":
                case "Scale":
                    return true;
                default:
                    return base.IsDerivedProperty(property);
            }
        }

        public override double GetDerivedValue(IStochastProperties stochast, string property)
        {
            switch (property)
            {
                case "Location":
                    return GetLocation(stochast);
                case "Scale":
                    return GetScale(stochast);
                default:
                    return base.GetDerivedValue(stochast, property);
            }
        }

        public override void SetDerivedValue(IStochastProperties stochast, string property, double value)
        {
            switch (property)
            {
                case "Location":
                    // Editing one log-space parameter holds the other at its current derived
                    // value, then rewrites Mean and Deviation to match.
                    UpdateMeanAndDeviation(stochast, value, GetScale(stochast));
                    break;
                case "Scale":
                    UpdateMeanAndDeviation(stochast, GetLocation(stochast), value);
                    break;
                default:
                    base.SetDerivedValue(stochast, property, value);
                    break;
            }
        }

        /// <summary>
        /// Worked example: Mean − Shift = 1 and Deviation = 1 give beta = 1 and scale = sqrt(ln 2)
        /// ≈ 0.833.
        /// </summary>
        private double GetScale(IStochastProperties stochast)
        {
            // Beta-formule voor LogNormaal verdeling op basis van gemiddeldel en standaardafwijking
            double beta = stochast.Deviation / (stochast.Mean - stochast.Shift);
            
            // Annex E (paragraaf E-3.5.3.2))
            return Math.Sqrt(Math.Log(1 + Math.Pow(beta, 2)));    
        }

        private double GetLocation(IStochastProperties stochast)
        {
            // With the example above, location = ln 1 − 0.5·ln 2 ≈ −0.347, so u = 0 maps to Shift
            // + exp(−0.347), about 0.707 above Shift.
            var scale = GetScale(stochast);

            // Annex E (paragraaf E-3.5.3.2))
            return Math.Log(stochast.Mean - stochast.Shift) - 0.5 * Math.Pow(scale, 2);
        }

        /// <summary>
        /// Inverts GetScale and GetLocation: location −0.347 with scale 0.833 gives Mean − Shift =
        /// exp(0) = 1 and Deviation = sqrt(2 − 1)·1 = 1, the example values again.
        /// </summary>
        private void UpdateMeanAndDeviation(IStochastProperties stochast, double location, double scale)
        {
            var sigma = Math.Pow(scale, 2);
            var temp = Math.Exp(sigma);
           
            // Annex E (paragraaf E-3.5.3.2))
            var temp2 = Math.Sqrt(temp - 1);

            // Annex E (paragraaf E-3.5.3.2))
            stochast.Mean = Math.Exp(location + 0.5 * scale * scale) + stochast.Shift;
            // Must run after Mean is assigned, since Deviation is scaled by the new Mean − Shift.
            stochast.Deviation = temp2 * (stochast.Mean - stochast.Shift);
        }

        public override double GetXFromU(double u, IStochastProperties stochast)
        {
            if (!IsVarying(stochast))
            {
                // When not varying, Mean − Shift may be zero and its logarithm undefined, so Mean
                // is returned directly.
                return stochast.Mean;
            }

            var scale = GetScale(stochast);
            var location = GetLocation(stochast);

            // Annex E (paragraaf E-3.5.3.2))
            return Math.Exp(location + u * scale) + stochast.Shift;
        }

        public override double GetUFromX(double x, IStochastProperties stochast)
        {
            if (!IsVarying(stochast))
            {
                // A zero scale would be the divisor below, so non-varying stochasts map every x to
                // u = 0.
                return 0.0;
            }

            var sigma = GetScale(stochast);
            var mu = GetLocation(stochast);

            // Annex E (paragraaf E-3.5.3.2))
            return (Math.Log(x - stochast.Shift) - mu) / sigma;
        }

        public override void SetXAtU(double x, double u, Stochast stochast)
        {
            // first case is if the random variable is deterministic with varying mean.
            if (!stochast.IsVarying())
            {
                // Without spread only Mean matters, so setting it to x makes every u map to x.
                stochast.Mean = x;
            }
            else
            {
                // general way of determining new value... in case we have more than one discrete value mainly
                base.SetXAtU(x, u, stochast);
            }
        }

        public override double GetPDF(double x, IStochastProperties stochast)
        {
            if (x <= stochast.Shift)
            {
                // At or below Shift the logarithm of x − Shift is undefined, so the density is
                // zero there.
                return 0.0;
            }

            // Recomputes the same scale and location as GetScale and GetLocation, named sigma and
            // frac here.
            double beta = stochast.Deviation / (stochast.Mean - stochast.Shift);
            double sigma = Math.Sqrt(Math.Log(1 + Math.Pow(beta, 2)));

            double frac = Math.Log(stochast.Mean - stochast.Shift) - 0.5 * Math.Pow(sigma, 2);

            double temp1 = 1.0 / ((x - stochast.Shift) * sigma * Math.Sqrt(2 * Math.PI));
            
            // Waarde van epsilon is o.b.v. richtlijnen Annex E (bijv. formule E.21)
            double epsilon = Math.Log(x - stochast.Shift) - frac;
            double temp2 = - Math.Pow(epsilon, 2) / (2 * Math.Pow(sigma, 2));

            return temp1 * Math.Exp(temp2);
        }

        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            // A single point at Shift with zero in the second and third arguments, the positions
            // where the triangular points pass density and cumulative probability.
            return new StochastValue[] 
            { 
                new StochastValue(stochast.Shift, 0d, 0d)
            };
        }

        public override bool IsValid(IStochastProperties stochast)
        {
            // Mean equal to Shift is accepted; IsVarying then reports false, which routes the
            // transforms to their non-varying branches.
            return stochast.Deviation >= 0 && stochast.Mean >= stochast.Shift;
        }

        public override bool IsVarying(IStochastProperties stochast)
        {
            return stochast.Deviation != 0 && stochast.Mean > stochast.Shift;
        }

        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case "Mean":
                case "Deviation":
                case "Shift":
                    return true;
                default:
                    return false;
            }
        }
    }
    #endregion
}
