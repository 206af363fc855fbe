namespace Quarovan.Mathematics
{
    public static partial class GeneralMathRoutines
    {
        /// <summary>
        /// The value at fraction between start (0) and end (1); fractions outside 0..1 extrapolate.
        /// </summary>
        public static double LinearInterpolate(double start, double end, double fraction)
        {
            return start + fraction * (end - start);
        }
    }
}
