/*
 * Models a quantity with no spread: every u maps to Mean, every x maps back to u = 0, and Fit sets
 * Mean to the sample average.
 */
namespace Quarovan.Probabilistic
{
    public class DeterministicDistribution : Distribution
    {
        #region Public Methods

        public override double GetXFromU(double u, IStochastProperties stochast)
        {
            return stochast.Mean;
        }

        public override double GetUFromX(double x, IStochastProperties stochast)
        {
            return 0.0;
        }

        public override void SetXAtU(double x, double u, Stochast stochast)
        {
            stochast.Mean = x;
        }

        public override double GetPDF(double x, IStochastProperties stochast)
        {
            // Returns 1 only when x equals Mean exactly and 0 for any other x, marking the single
            // point rather than giving a normalized density.
            return (x == stochast.Mean ? 1 : 0);
        }

        public override bool IsVarying(IStochastProperties stochast)
        {
            return false;
        }

        public override void Fit(Stochast stochast, double[] x)
        {
            double v = 0;
            for (int i = 0; i < x.Length; i++)
            {
                v += x[i];
            }

            // An empty sample makes this 0 divided by 0, which sets Mean to NaN.
            stochast.Mean = v / x.Length;
        }

        #endregion

        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case "Mean":
                    return true;
                default:
                    return false;
            }
        }
    }
}
