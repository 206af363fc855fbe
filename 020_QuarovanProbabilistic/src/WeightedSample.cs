/*
 * Holds two doubles, F and W, as public fields copied by value.
 */
namespace Quarovan.Probabilistic
{
    public struct WeightedSample
    {
        public double F;
        public double W;
    }
}
