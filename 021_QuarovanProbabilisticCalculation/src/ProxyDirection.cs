/*
 * Lists the two proxy directions, P10 and P90, with no behavior.
 */
namespace Quarovan.Probabilistic.Calculation
{
    public enum ProxyDirection
    {
        P10,
        P90
    }
}
