/*
 * Breakwater kinds: rubble mound, caisson or wall; RubbleMound is zero, the default.
 */
namespace Quarovan.Geotechnics
{
    public enum BreakWaterType
    {
        RubbleMound,
        Caisson,
        Wall
    }
}
