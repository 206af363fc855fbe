using System;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Raised for an uplift factor that has no reliability index (a negative factor).
    /// </summary>
    public class UpliftFactorToBetaCalculatorException : Exception
    {
        public UpliftFactorToBetaCalculatorException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Turns an uplift factor into a reliability index (beta), linear and unbounded:
    /// beta = 18 * (factor - 1), so a factor of 1 (balance) gives 0, 2 gives 18 and 0.4 gives -10.8.
    /// </summary>
    public static class UpliftFactorToBetaCalculator
    {
        private const double BetaPerUpliftFactor = 18.0;

        public static double ComputeBetaFromUpliftFactor(double upliftFactor)
        {
            if (upliftFactor < 0)
            {
                throw new UpliftFactorToBetaCalculatorException(string.Format("Uplift factor {0} is negative", upliftFactor));
            }
            return BetaPerUpliftFactor * (upliftFactor - 1.0);
        }
    }
}
