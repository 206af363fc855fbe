/*
 * These counts match the three-element mask range arrays in GeneticAlgorithm.
 */
namespace Quarovan.SearchAlgorithms
{
    public class GeneticAlgorithmType
    {
        public const int CCrossOverMaskRangeCount = 3;
        public const int CMutationMaskRangeCount = 3;
    }
}
