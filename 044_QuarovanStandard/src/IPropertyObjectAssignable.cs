/*
 * Declares a contract for assigning a named property taken from an IPropertyObject.
 */
namespace Quarovan.Standard
{
    public interface IPropertyObjectAssignable
    {
        void Assign(IPropertyObject propertyObject, string property);
    }
}
