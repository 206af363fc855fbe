/*
 * Six length units without attributes, from m at zero to km.
 */
namespace Quarovan.Standard.Units;

public enum GeometryLengthUnit
{
    m,
    mm,
    cm,
    inch,
    ft,
    km
}
