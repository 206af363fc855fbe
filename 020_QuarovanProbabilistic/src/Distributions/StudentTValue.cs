/*
 * Holds one row of the Student-t table: a degrees-of-freedom count N and coefficients for the tail
 * probabilities 0.1, 0.05, 0.025, 0.01 and 0.005.
 */
using Quarovan.Mathematics;
using System;

namespace Quarovan.Probabilistic.Distributions
{
    internal class StudentTValue
    {
        private const double tolerance = 0.0001;

        public int N { get; set; }

        public double P0_100 { get; set; }

        public double P0_050 { get; set; }

        public double P0_025 { get; set; }

        public double P0_010 { get; set; }

        public double P0_005 { get; set; }

        /// <summary>
        /// Matches p against the tabulated levels using Routines2D.AreEqual with tolerance 0.0001.
        /// A p near 0.5 gives 0, and a p above 0.5 is mirrored with the sign flipped, so p = 0.975
        /// returns -P0_025. Any other p throws NotSupportedException.
        /// </summary>
        public double GetCoefficient(double p)
        {
            if (Routines2D.AreEqual(p, 0.5, tolerance))
            {
                return 0;
            }

            if (p > 0.5)
            {
                return -1.0 * GetCoefficient(1 - p);
            }

            if (Routines2D.AreEqual(p, 0.1, tolerance))
            {
                return P0_100;
            }

            if (Routines2D.AreEqual(p, 0.05, tolerance))
            {
                return P0_050;
            }

            if (Routines2D.AreEqual(p, 0.025, tolerance))
            {
                return P0_025;
            }

            if (Routines2D.AreEqual(p, 0.01, tolerance))
            {
                return P0_010;
            }

            if (Routines2D.AreEqual(p, 0.005, tolerance))
            {
                return P0_005;
            }

            // should not occur
            throw new NotSupportedException($"Probability {p} is not supported by student-T distribution");
        }
    }
}
