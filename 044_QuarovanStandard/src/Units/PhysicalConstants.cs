/*
 * Compile-time constants for gravity and for conversions between metric, imperial, angle, time and
 * temperature units. Because they are const, each value is inlined into any assembly that uses it,
 * so changing one requires rebuilding those callers.
 */
using System;
namespace Quarovan.Standard.Units;

public static class PhysicalConstants
{
    public const double GravitationalConstant = 9.80665; // m/sec^2

    // units
    public const double PoundPerKilogram = 2.204622622;

    // all international definitions
    public const double MeterPerInch = 0.0254; // *exact*
    /// <summary>
    /// Derived from MeterPerInch: 1 / 0.0254 gives about 39.37 inches per metre.
    /// </summary>
    public const double InchPerMeter = 1.0 / MeterPerInch; // *exact* implicit
    public const int InchPerFeet = 12; // *exact* implicit
    /// <summary>
    /// 39.37 / 12 gives about 3.2808 feet per metre, the inverse of the MeterPerFeet value 0.3048
    /// below.
    /// </summary>
    public const double FeetPerMeter = InchPerMeter / InchPerFeet; // *exact* implicit
    public const double MeterPerFeet = 0.3048; // *exact*

    public const double RadiansPerDegree = Math.PI / 180.0;
    /// <summary>
    /// A full turn is 400 grad or 360 degrees, so one degree is about 1.111 grad.
    /// </summary>
    public const double GradPerDegree = 400.0 / 360.0;
    public const double NewtonPerPound = 4.4482216149553775;
    public const double LitersPerImperialGallon = 4.54609; // exact
    public const double ImperialGallonsPerLiter = 1.0 / LitersPerImperialGallon; // exact
    /// <summary>
    /// One psi is about 6894.76 N/m², which is the inverse of this factor.
    /// </summary>
    public const double PoundPerSquareInch_Per_NewtonPerSquareMeter = 0.00014503773774015796;
    public const double PoundInchCubed_Per_NewtonMeterCubed = 0.000003683958538600012;

    public const double PoundFeetCubed_Per_NewtonMeterCubed = 0.006365880354700821;

    public const double DaysPerYear = 365.25;
    public const int SecondsPerMinute = 60;
    public const int SecondsPerHour = 3600;
    public const int SecondsPerDay = 86400;
    /// <summary>
    /// 365.25 * 86400 = 31557600, which is consistent with DaysPerYear.
    /// </summary>
    public const int SecondsPerYear = 31557600; // 365.25 * 86400;

    public const double MinutesPerSecond = 1.0 / 60.0;
    public const double HoursPerSecond = 1.0 / 3600.0;
    public const double DaysPerSecond = 1.0 / 86400.0;
    public const double YearsPerSecond = 1.0 / 31557600.0;
    public const double DaysPerMinute = 1.0 / 1440.0;
    public const double DaysPerHour = 1.0 / 24.0;
    /// <summary>
    /// 8766 is 365.25 days times 24 hours.
    /// </summary>
    public const double YearsPerHour = 1.0 / 8766.0;

    public const double KelvinOffsetToCelcius = -273.15;
    public const double FahrenheitOffsetToCelcius = -32.0;
    /// <summary>
    /// 9 / 5 = 1.8 Fahrenheit degrees per Celsius degree.
    /// </summary>
    public const double DegreeFahrenheitPerDegreeCelcius = 9.0 / 5.0;

    /// <summary>
    /// This is the same value as PoundInchCubed_Per_NewtonMeterCubed, since the factors of 1000 in
    /// kip and kilonewton cancel.
    /// </summary>
    public const double KiloPoundsCubicInchPerKiloNewtonCubicMeter = 0.00000368395853860001230;
    /// <summary>
    /// 1 / 9.80665 is about 0.10197.
    /// </summary>
    public const double InvGravitationalConstant = 1.0 / GravitationalConstant;
    public const double PoundsCubicFootPerKiloNewtonCubicMeter = 6.365880354700822;
    /// <summary>
    /// This equals PoundInchCubed_Per_NewtonMeterCubed times 1000, since a kilonewton is 1000
    /// newtons, and PoundsCubicFootPerKiloNewtonCubicMeter above relates to its per-newton form the
    /// same way.
    /// </summary>
    public const double PoundsCubicInchPerKiloNewtonCubicMeter = 0.00368395853860001230;
}
