/*
 * Converts angles in degrees to their cotangent and back. Near the poles the cotangent is capped
 * at MaxValue, so both directions stay finite; AngleConverter only holds the shared limits.
 */
using System;

namespace Quarovan.Standard.Units
{
    public abstract class AngleConverter : IUnitConverter
    {
        #region Protected members

        protected const double Epsilon = 0.001;
        protected const double MaxValue = 9999;

        #endregion

        public abstract double GetUserValue(double value);
        public abstract double GetBaseValue(double value);
    }

    public class CotangensConverter : AngleConverter
    {
        public override double GetUserValue(double value)
        {
            // The tolerance is applied to value/180, so any angle within 0.18 degrees of a
            // multiple of 180 gives MaxValue: 180.1 gives 1.000556, which is 0.000556 from 1.
            if (Math.Abs(value/180 - Math.Round(value/180, 0)) < Epsilon)
            {
                return MaxValue;
            }

            double radians = value * (Math.PI / 180);
            return 1 / Math.Tan(radians);
        }

        public override double GetBaseValue(double value)
        {
            if (Math.Abs(value) >= MaxValue)
            {
                return 0;
            }
            if (Math.Abs(value) < Epsilon)
            {
                return 90.0;
            }
            return Math.Atan(1 / value) / (Math.PI / 180);
        }
    }
}
