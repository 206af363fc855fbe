/*
 * Converts linearly between base and user values, with user = factor × base + offset. With factor
 * 2 and offset 3, base 5 gives 13, and (13 − 3) / 2 returns 5.
 */
namespace Quarovan.Standard.Units
{
    public class LinearConverter: IUnitConverter
    {
        private readonly double factor;
        private readonly double offset;

        /// <summary>
        /// The offset stays 0 with this constructor.
        /// </summary>
        public LinearConverter(double factor)
        {
            this.factor = factor;
        }

        public LinearConverter(double factor, double offset): this (factor)
        {
            this.offset = offset;
        }

        public double GetUserValue(double value)
        {
            return factor * value + offset;
        }

        public double GetBaseValue(double value)
        {
            return (value - offset) / factor;
        }
    }
}
