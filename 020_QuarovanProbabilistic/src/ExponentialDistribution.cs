namespace Quarovan.Probabilistic
{
    using System;
    using Quarovan.Standard;

    /// <summary>
    /// Shifted exponential distribution: zero density below Shift, decaying at Rate above it.
    /// </summary>
    public class ExponentialDistribution : Distribution
    {
        #region Public Methods

        public override double GetXFromU(double u, IStochastProperties stochast)
        {
            // Using the upper tail q keeps precision for large u, where p is close to 1.
            var q = u.GetPQFromU().q;
            
            // Annex E (paragraaf E.3.3.1/Formule E.8 en de daarboven staande formule) 
            return stochast.Shift - Math.Log(q) / stochast.Rate;
        }

        public override double GetUFromX(double x, IStochastProperties stochast)
        {
            // Annex E (paragraaf E.3.3.1/equations E.6 and E.8) 
            double q = Math.Exp((stochast.Shift - x) * stochast.Rate);

            // q = exp(-Rate * (x - Shift)) is the exceedance probability; for example Rate 2, x -
            // Shift = 0.5 gives q = e^-1, about 0.368.
            return q.GetUFromQ();
        }
        
        /// <summary>
        /// The formula is cut off at Shift, so values of x below Shift get density zero.
        /// </summary>
        public override double GetPDF(double x, IStochastProperties stochast)
        {
            // Annex E (paragraaf E.3.1.1/Formule E.1)
            if (x < stochast.Shift)
            {
                return 0d;
            }

            return stochast.Rate * Math.Exp(-stochast.Rate * (x - stochast.Shift));
        }

        /// <summary>
        /// Only Shift moves; Rate, and therefore the spread, is left unchanged.
        /// </summary>
        public override void SetXAtU(double x, double u, Stochast stochast)
        {
            // 1) determine the value specified by u applied to the old exponential distribution
            var oldx = GetXFromU(u, stochast);

            // 2) determine the delta between the value just calculated and the desired value x
            var delta = x - oldx;

            // 3) apply this delta to all stochast properties
            stochast.Shift += delta;
        }

        public override bool IsValid(IStochastProperties stochast)
        {
            return stochast.Rate > 0d;
        }

        #endregion
        public override StochastValue[] GetSpecialPoints(IStochastProperties stochast)
        {
            return new StochastValue[] 
            { 
                new StochastValue(stochast.Shift, stochast.Rate, 0d)
            };
        }

        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case "Shift":
                case "Rate":
                    return true;
                default:
                    return false;
            }
        }
    }
}
