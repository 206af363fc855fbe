
/*
 * Which way along the x axis points inland; PositiveX is value 0 and the default.
 */
namespace Quarovan.Geotechnics
{
    public enum LandwardDirection
    {
        PositiveX,
        NegativeX
    }
}
