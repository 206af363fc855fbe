/*
 * Implements a triangular distribution from Minimum to Maximum whose peak sits at Mean, so Mean
 * acts as the mode rather than the average. GetCDF and GetInverseCDF are piecewise inverses split
 * at the apex, and GetPDF gives the matching two linear slopes. SetXAtU slides all three points
 * together to pin a chosen u at x.
 */
namespace Quarovan.Probabilistic
{
    using System;

    public class TriangularDistribution : Distribution
    {
        #region Public Methods

        /// <summary>
        /// Values at or below Minimum return 0, and values at or above Maximum return 1.
        /// </summary>
        public override double GetCDF(double x, IStochastProperties stochast)
        {   
            // Annex E (paragraaf E.3.4.1/Table E1)
            if (x <= stochast.Minimum)
            {
                return 0d;
            }

            if (x >= stochast.Maximum)
            {
                return 1d;
            }

            // Below the apex the CDF rises quadratically: Minimum 0, Mean 1, Maximum 4 and x = 0.5
            // give 0.25/(1·4) = 0.0625.
            if (x < stochast.Mean)
            {
                return (x - stochast.Minimum) * (x - stochast.Minimum) / ((stochast.Mean - stochast.Minimum) * (stochast.Maximum - stochast.Minimum));
            } 

            // Above the apex it works from the remaining upper area; at x = Mean both branches
            // agree, e.g. 1 − 9/(3·4) = 0.25 in the example.
            var tempCdf = (stochast.Maximum - x) * (stochast.Maximum - x) /
                          ((stochast.Maximum - stochast.Mean) * (stochast.Maximum - stochast.Minimum));

            return 1d - tempCdf;
        }

        public override double GetInverseCDF(double p, IStochastProperties stochast)
        {
            var q = 1d - p;
            
            // Annex E (paragraaf E.3.4.1/Formule E.12 en E.13)
            if (p < (stochast.Mean - stochast.Minimum) / (stochast.Maximum - stochast.Minimum))
            {
                // The branch applies while p is below the CDF at the apex, 0.25 in the example; p
                // = 0.0625 returns 0 + sqrt(0.0625·1·4) = 0.5, the x GetCDF started from.
                return stochast.Minimum + Math.Sqrt(p * (stochast.Mean - stochast.Minimum) * (stochast.Maximum - stochast.Minimum));
            }

            return stochast.Maximum - Math.Sqrt(q * (stochast.Maximum - stochast.Mean) * (stochast.Maximum - stochast.Minimum));
        }

        public override double GetPDF(double x, IStochastProperties stochast)
        {
            // Annex E (paragraaf E.3.4.1/Formule E.9 en E.10)
            var m = 2 / (stochast.Maximum - stochast.Minimum);

            // m = 2/(Maximum − Minimum) is the peak height that makes the area one; the example
            // gives m = 0.5 and density 0.5·0.5/1 = 0.25 at x = 0.5.
            if (x <= stochast.Minimum || x >= stochast.Maximum)
            {
                return 0d;
            }

            if(x < stochast.Mean)
            {
                return m * (x - stochast.Minimum) / (stochast.Mean - stochast.Minimum);
            }

            return m  * (1 - (x - stochast.Mean) / (stochast.Maximum - stochast.Mean)); 
        }

        public override void SetXAtU(double x, double u, Stochast stochast)
        {
            // 1) determine the value specified by u applied to the old triangular distribution
            var oldx = GetXFromU(u, stochast);

            // 2) determine the delta between the value just calculated and the desired value x
            var delta = x - oldx;

            // 3) apply this delta to all stochast properties
            stochast.Maximum += delta;
            // Shifting Maximum, Mean and Minimum by the same delta keeps width and apex position,
            // so the distribution is moved rather than reshaped.
            stochast.Mean += delta;
            stochast.Minimum += delta;
        }

        public override bool IsValid(IStochastProperties stochast)
        {
            // Minimum may equal Mean, giving a right-angled triangle, but Maximum must exceed
            // Mean.
            return stochast.Minimum <= stochast.Mean && stochast.Maximum > stochast.Mean;
        }

        public override bool IsVarying(IStochastProperties stochast)
        {
            return stochast.Minimum != stochast.Maximum;
        }

        #endregion

        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            return new StochastValue[] 
            { 
                new StochastValue(stochast.Minimum, 0d, 0d),
                new StochastValue(stochast.Mean, GetPDF(stochast.Mean, stochast), GetCDF(stochast.Mean, stochast)),
                new StochastValue(stochast.Maximum, 0d, 1d)
            };
        }

        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case "Mean":
                case "Minimum":
                case "Maximum":
                    return true;
                default:
                    return false;
            }
        }
    }
}
