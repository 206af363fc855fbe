/*
 * Holds the distribution type and deviation that the Sellmeijer calculator applies to both aquifer
 * layer thicknesses in probabilistic calculations.
 */
using Quarovan.Probabilistic;

namespace Quarovan.Dam.Data
{
    public struct PipingProbabilisticParameters
    {
        public DistributionType LayerHeightDistribution;
        public double LayerHeightDeviation;

        public PipingProbabilisticParameters(DistributionType layerHeightDistribution, double layerHeightDeviation)
        {
            LayerHeightDistribution = layerHeightDistribution;
            LayerHeightDeviation = layerHeightDeviation;
        }
    }
}
