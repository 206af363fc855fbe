/*
 * Settings bundle applied through LevenbergMarquardt.Options. The defaults match the solver's own
 * field defaults, and both counts default to zero.
 */
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SearchAlgorithms
{
    public class LevenbergMarquardtOptions
    {
        public int ParameterCount { get; set; }

        public int VariableCount { get; set; }

        public int IterationCount { get; set; } = 100;

        public double Shift { get; set; } = 0.0001;

        public double DriftGrant { get; set; } = 0.0001;

        public double LambdaLower { get; set; } = 1.5625E-3;

        public double LambdaUpper { get; set; } = 1024;

        public double LambdaBoost { get; set; } = 4.0;
    }
}
