using System.Collections.Generic;

namespace Quarovan.WTIPiping
{
    /// <summary>
    /// Implementation of the Bligh calculation to determine the seepage length
    /// </summary>
    public class BlighCalculator : PipingBaseCalculator
    {
        /// <summary>
        /// Gets or sets the D50.
        /// </summary>
        public double D50 { get; set; }

        /// <summary>
        /// Gets the Hc based on the parameters which have been set.
        /// </summary>
        /// <returns></returns>
        protected override double GetHc()
        {
            // Example: a seepage length of 60 with a creep factor of 15 gives hc = 4.0. A seepage
            // length of NaN gives NaN.
            return SeepageLength / CCreep();
        }

        private double CCreep()
        {
            // This scales D50 by 1e6 before comparing it with the thresholds, so 0.0002 becomes
            // 200 and falls in the 15.0 band. The variable is named d70 but holds the scaled D50.
            double d70=D50*1000000.0;

            // The bounds are exclusive upper limits, so a value exactly on a threshold falls into
            // the next, smaller factor. A NaN value fails every comparison and gets 4.0.
            if (d70 < 150)
            {
                return 18.0;
            }

            if (d70 <  300)
            {
                return 15.0;
            }

            if (d70 < 2000)
            {
                return 12.0;
            }

            if (d70 < 16000)
            {
                return 9.0;
            }

            return 4.0;
        }

        /// <summary>
        /// Performs the validate.
        /// </summary>
        /// <returns>List of string with error messages, Empty if no error is found</returns>
        protected override List<string> PerformValidate()
        {
            // The base list is extended in place, so base errors always come before the D50 error.
            var list = base.PerformValidate();

            if (double.IsNaN(D50))
            {
                LogParameterIsNaN(list, "D50");
            }

            return list;
        }
    }
}
