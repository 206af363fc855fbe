/*
 * Kinds of consolidator: surface, load or earthquake; Surface is value 0 and the default.
 */
namespace Quarovan.Geotechnics
{
    public enum ConsolidatorType
    {
        Surface,
        Load,
        Earthquake
    }
}
