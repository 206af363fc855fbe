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
    }
}
