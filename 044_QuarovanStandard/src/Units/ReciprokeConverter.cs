/*
 * Converts both ways with the reciprocal, which is its own inverse, so 4 becomes 0.25 and 0.25
 * becomes 4 again.
 */
namespace Quarovan.Standard.Units
{
    public class ReciprokeConverter: IUnitConverter
    {
        public double GetUserValue(double value)
        {
            return GetValue(value);
        }

        public double GetBaseValue(double value)
        {
            return GetValue(value);
        }

        private static double GetValue(double value)
        {
            // Zero of either sign maps to positive infinity, either infinity maps to 0, and NaN
            // stays NaN.
            if (value == 0)
            {
                return double.PositiveInfinity;
            }
            if (double.IsNaN(value))
            {
                return double.NaN;
            }
            if (double.IsPositiveInfinity(value) || double.IsNegativeInfinity(value) || double.IsInfinity(value))
            {
                return 0;
            }
            return 1 / value;
        }
    }
}
