/*
 * Lists the kinds of unit that a UnitAttribute can attach to a property or field, so each value
 * carries its unit kind.
 */
namespace Quarovan.Geo.Common.Standard
{
    /// <summary>
    /// Kinds of units of the values of the model.
    /// </summary>
    public enum UnitType
    {
        /// <summary>
        /// None comes first, so it has value 0 and is the default of any UnitType left unset.
        /// </summary>
        None,
        General,
        Dimensionless,
        Angle,
        FrictionAngle,
        Area,
        Depth,
        Distance1D,
        Distance2D,
        Height,
        Length,
        Level,
        Meter,
        MLvMeter,
        Z,
        Force,
        Load,
        Moment,
        Pressure,
        PressurePerLength,
        UnitWeight,
        Weight,
        Fractions,
        Percent,
        Percentage,
        OCR
    }
}
