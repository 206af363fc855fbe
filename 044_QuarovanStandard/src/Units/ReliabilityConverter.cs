/*
 * Converts between a base q value and a user u value through the Reliability helpers, keeping only
 * the q part when converting back.
 */
namespace Quarovan.Standard.Units
{
    public class ReliabilityConverter: IUnitConverter
    {
        public double GetUserValue(double value)
        {
            return Reliability.GetUFromQ(value);
        }

        public double GetBaseValue(double value)
        {
            return Reliability.GetPQFromU(value).q;
        }
    }
}
