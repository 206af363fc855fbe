namespace Quarovan.Stability.Calculation.Inner
{
    public static class MStabConstants
    {
        /// <summary>
        /// Degrees to radians.
        /// </summary>
        public const double DEG = System.Math.PI / 180.0;
    }
}
