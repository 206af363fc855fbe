/*
 * Struct that pairs a source object with a property name string.
 */
namespace Quarovan.Standard;

public struct SourceProperty
{
    public object Source;
    public string Property;
}
