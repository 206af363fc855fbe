/*
 * Seven force units with no attributes, with kN first at value zero.
 */
namespace Quarovan.Standard.Units;

public enum ForceUnit
{
    kN,
    kgf,
    tonf,
    N,
    MN,
    lbf,
    kip
}
