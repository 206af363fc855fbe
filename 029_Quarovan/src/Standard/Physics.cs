/*
 * Holds shared physical constants and the two micrometre–metre conversion factors as const
 * doubles, which the compiler inlines into every caller.
 */
namespace Quarovan.Standard
{
    internal class Physics
    {
        public const double FactorMicroMeterToMeter = 0.000001;
        public const double FactorMeterToMicroMeter = 1000000;
        public const double GravityConstant = 9.81;
        public const double WaterDensity = 1000;
        public const double WaterViscosity = 0.00000133;
        public const double UnitWeightOfwater = 9.81;
    }
}
