using System;

namespace Quarovan.Mathematics
{
    public static partial class Routines2D
    {
        /// <summary>
        /// Whether the value lies between the two bounds (given in either order), bounds included.
        /// </summary>
        public static bool IsBetween(double value, double bound1, double bound2)
        {
            return value >= Math.Min(bound1, bound2) && value <= Math.Max(bound1, bound2);
        }
    }
}
