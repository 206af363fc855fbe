/*
 * Declares Assign, which takes an IPropertyObject and a property name.
 */
namespace Quarovan.Standard.Reflection;

public interface IPropertyObjectAssignable
{
    void Assign(IPropertyObject propertyObject, string property);
}
