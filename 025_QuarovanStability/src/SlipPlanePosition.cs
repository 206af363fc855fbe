/*
 * Low or high slip plane position, numbered 0 and 1 implicitly.
 */
namespace Quarovan.Stability
{
    public enum SlipPlanePosition
    {
        Low,
        High
    }
}
