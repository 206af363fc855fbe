/*
 * Holds a consolidated object and the object consolidating it; the struct's default equality
 * compares both fields.
 */
namespace Quarovan.Geotechnics
{
    internal struct ConsolidationKey
    {
        public object Consolidated;
        public object Consolidator;
    }
}
