/*
 * Limit direction, or none, passed to the shear strength calculations.
 */
namespace Quarovan.SoilStress.Calculation
{
    public enum LimitType
    {
        Above,
        Below,
        None
    }
}
