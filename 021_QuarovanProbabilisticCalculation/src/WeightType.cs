/*
 * Lists four weight types, Equal, Log, Linear and Quadratic, without behavior.
 */
namespace Quarovan.Probabilistic.Calculation
{
    public enum WeightType
    {
        Equal,
        Log,
        Linear,
        Quadratic
    }
}
