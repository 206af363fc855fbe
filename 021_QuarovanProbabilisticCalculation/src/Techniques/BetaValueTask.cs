/*
 * Plain data holder with public fields for a beta value, an index, a vector of u-values, settings,
 * z0 and zr; it has no behaviour.
 */
using Quarovan.Standard;
using Quarovan.Standard.Logging;

namespace Quarovan.Probabilistic.Calculation.Techniques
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
