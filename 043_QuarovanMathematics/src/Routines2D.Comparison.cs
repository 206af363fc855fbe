using System;

namespace Quarovan.Mathematics
{
    public static partial class Routines2D
    {
        /// <summary>
        /// Whether two values differ by no more than the tolerance.
        /// </summary>
        public static bool AreEqual(double x1, double x2, double tolerance)
        {
            return Math.Abs(x1 - x2) <= tolerance;
        }
    }
}
