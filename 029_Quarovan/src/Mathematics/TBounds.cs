/*
 * Lower bound Min and width Inc; the upper bound is Min + Inc.
 */
namespace Quarovan.Mathematics
{
    internal struct TBounds
    {
        public double Inc;
        public double Min;

        public TBounds(double min, double inc)
        {
            Min = min;
            Inc = inc;
        }
    }
}
