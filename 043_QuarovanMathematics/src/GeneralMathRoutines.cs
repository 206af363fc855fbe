using System;

namespace Quarovan.Mathematics
{
    /// <summary>
    /// General mathematical helpers.
    /// </summary>
    public static partial class GeneralMathRoutines
    {
        /// <summary>
        /// Degrees to radians: 180° is π.
        /// </summary>
        public static double DegreeToRadian(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }

        /// <summary>
        /// The value at fraction between start (0) and end (1); fractions outside 0..1 extrapolate.
        /// </summary>
        public static double LinearInterpolate(double start, double end, double fraction)
        {
            return start + fraction * (end - start);
        }
    }
}
