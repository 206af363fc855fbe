namespace Quarovan.Standard
{
    /// <summary>
    /// Name of a property of an <see cref="IPropertyObject"/>, for editors that only know that interface.
    /// </summary>
    public static class PropertyObjectExtensions
    {
        /// <summary>
        /// The descriptive name when the object is <see cref="IDescriptive"/>, otherwise the property name itself.
        /// </summary>
        public static string GetName(this IPropertyObject propertyObject, string property)
        {
            return propertyObject is IDescriptive descriptive ? descriptive.GetName(property) : property;
        }
    }
}
