/*
 * Converts between an angle in degrees and its cotangent, capping the infinite ends. Within
 * Epsilon of any multiple of 180 degrees the result is MaxValue. Going back, a value at or beyond
 * the cap gives 0 degrees and a value near zero gives 90.
 */
using System;

namespace Quarovan.Standard.Units
{
    internal abstract class AngleConverter : IUnitConverter
    {
        protected const double Epsilon = 0.001;
        protected const double MaxValue = 9999;

        #region IUnitConverter Members

        public abstract double GetUserValue(double value);

        public abstract double GetBaseValue(double value);

        #endregion
    }

    internal class CotangensConverter : AngleConverter
    {
        #region IUnitConverter Members

        public override double GetUserValue(double value)
        {
            // return max value if 0 or 180 deg
            bool isMaxValue = Math.Abs(value/180.0 - Math.Round(value/180.0)) < Epsilon;
            if (isMaxValue)
            {
                return MaxValue;
            }

            // For 45 degrees: 45·π/180 ≈ 0.785 rad, whose tangent is 1, so the result is 1.
            double radValue = value*(Math.PI/180.0);
            return 1.0/Math.Tan(radValue);
        }

        public override double GetBaseValue(double value)
        {
            if (Math.Abs(value) >= MaxValue)
            {
                return 0.0;
            }
            if (Math.Abs(value) < Epsilon)
            {
                return 90.0;
            }
            // Atan yields -90 to 90 degrees, so 135 degrees (cot -1) comes back as -45.
            double radValue = Math.Atan(1.0/value);
            return radValue/(Math.PI/180.0);
        }

        #endregion
    }
}
