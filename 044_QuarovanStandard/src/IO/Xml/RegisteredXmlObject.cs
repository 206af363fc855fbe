/*
 * Internal struct that groups a deserialized object, a property name and a target.
 */
namespace Quarovan.Standard.IO.Xml;

internal struct RegisteredXmlObject
{
    public object DeserializedObject;
    public string PropertyName;
    public object Target;
}
