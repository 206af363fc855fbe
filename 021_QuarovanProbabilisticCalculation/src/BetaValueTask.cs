/*
 * Groups a beta value with its index, u-values, settings, z0 and zr as plain public fields.
 */
namespace Quarovan.Probabilistic.Calculation
{
    internal class BetaValueTask
    {
        public double BetaValue;
        public int Index;
        public double[] UValues;
        public ProbabilisticSettings probdb;
        public double z0;
        public double zr;
    }
}
