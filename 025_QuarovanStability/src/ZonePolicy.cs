/*
 * Standard or DikesOnPeat zoning; ZoneAreas forces DikesOnPeat under DegreeOfConsolidation.
 */
namespace Quarovan.Stability
{
    public enum ZonePolicy
    {
        Standard,
        DikesOnPeat
    }
}
