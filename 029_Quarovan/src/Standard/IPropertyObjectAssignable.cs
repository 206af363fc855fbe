namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of an object to which a property object can be assigned.
    /// </summary>
    internal interface IPropertyObjectAssignable
    {
        /// <summary>
        /// Assigns the named property of the given property object to this object.
        /// </summary>
        void Assign(IPropertyObject propertyObject, string property);
    }
}
