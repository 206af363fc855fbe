/*
 * Left or right side for a calculation; ZoneAreas defaults to RightSide.
 */
namespace Quarovan.Stability
{
    public enum StabilityCalculationSide
    {
        LeftSide,
        RightSide
    }
}
