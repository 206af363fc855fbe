/*
 * Implements the normal distribution directly from Mean and Deviation, with x = Mean + u·Deviation
 * and its inverse; SetXAtU solves that line for Mean unless the deviation type is relative.
 */
namespace Quarovan.Probabilistic
{
    using System;

    public class NormalDistribution : Distribution
    {
        #region Public Methods

        public override double GetXFromU(double u, IStochastProperties stochast)
        {
            return stochast.Mean + u*stochast.Deviation;
        }

        public override double GetUFromX(double x, IStochastProperties stochast)
        {
            return (x - stochast.Mean)/stochast.Deviation;
        }

        public override void SetXAtU(double x, double u, Stochast stochast)
        {
            if (stochast.DeviationType == StochastDeviationType.Relative)
            {
                // when relative, we do not know what the new standard deviation will be, therefore 
                // we should do a common slow iteration using the base method....
                base.SetXAtU(x, u, stochast);
            }
            else
            {
                // Moves Mean so GetXFromU(u) lands on x: x = 12, u = 2 and Deviation = 1 give Mean
                // = 10.
                stochast.Mean = x - u*stochast.Deviation;
            }
        }

        public override double GetPDF(double x, IStochastProperties stochast)
        {
            double constantFactor = 1.0 / (stochast.Deviation * Math.Sqrt(2 * Math.PI)); // the term before the exponent
            // Squared distance from Mean over twice the variance; an x one Deviation away gives
            // −0.5.
            double exponentTerm = - ((x - stochast.Mean) * (x - stochast.Mean)) / (2 * stochast.Deviation * stochast.Deviation);

            return constantFactor * Math.Exp(exponentTerm);
        }

        public override bool IsValid(IStochastProperties stochast)
        {
            // A zero Deviation passes this check; IsVarying then reports the stochast as fixed.
            return stochast.Deviation >= 0;
        }

        public override bool IsVarying(IStochastProperties stochast)
        {
            return stochast.Deviation != 0;
        }
        #endregion

        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case "Mean":
                case "Deviation":
                    return true;
                default:
                    return false;
            }
        }
    }
}
