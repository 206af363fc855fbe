namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// StressTable.
    /// </summary>
    public class StressTable
    {
        /// <summary>
        /// The difference.
        /// </summary>
        public const double CDiff = 0.001;

        /// <summary>
        /// The maximum stress value.
        /// </summary>
        public const double CMaxStressVal = 100000;

        /// <summary>
        /// The minimum span.
        /// </summary>
        public const double CMinSpan = 0.00001;
    }
}
