/*
 * Lists three calculation models; values default to 0, 1, 2 in order.
 */
namespace Quarovan.Stability
{
    public enum CalculationModel
    {
        DSerie,
        RTO,
        WBI
    }
}
