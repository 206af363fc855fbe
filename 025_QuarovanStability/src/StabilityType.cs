/*
 * Stability type values, Unknown 0 through Nail 14, numbered implicitly by declaration order.
 */
namespace Quarovan.Stability
{
    public enum StabilityType
    {
        Unknown,
        SlipPlane,
        HorizontalBalance,
        SlipCircle,
        ForbiddenLine,
        SlipCircleFixedPoint,
        StressesInGeometry,
        UpliftVanSlipPlane,
        LineLoad,
        TreeOnSlope,
        UniformLoad,
        Earthquake,
        Geotextiles,
        ReferenceLevel,
        Nail
    }
}
