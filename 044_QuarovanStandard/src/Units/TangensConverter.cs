/*
 * Converts an angle in degrees to its tangent and back, using MaxValue in place of the tangent at
 * odd multiples of 90 degrees.
 */
using System;

namespace Quarovan.Standard.Units
{
    public class TangensConverter: AngleConverter
    {
        public override double GetUserValue(double value)
        {
            int nr90 = (int)Math.Round(value / 90, 0);
            // Within Epsilon of 90, 270 or -90 the result is MaxValue whatever the sign. At 180
            // the count is even, so the result is about 0.
            if (Math.Abs((value / 90) - (Math.Round(value / 90, 0))) < Epsilon && IsOdd(nr90))
            {
                return MaxValue;
            }
            return Math.Tan(value * (Math.PI / 180));
        }

        public override double GetBaseValue(double value)
        {
            // Any tangent at or beyond ±MaxValue maps back to 90. Other values give Math.Atan in
            // degrees, so 1 returns 45.
            if (Math.Abs(value) >= MaxValue)
            {
                return 90;
            }
            return Math.Atan(value) / (Math.PI / 180);
        }

        private bool IsOdd(int value)
        {
            return value % 2 != 0;
        }
    }
}
