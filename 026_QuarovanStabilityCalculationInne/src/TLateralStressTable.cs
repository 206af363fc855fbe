/*
 * Behaves exactly as TShearStressTable; TNail reads lateral resistance from it by distance.
 */
namespace Quarovan.Stability.Calculation.Inner
{
    public class TLateralStressTable : TShearStressTable
    { }
}
