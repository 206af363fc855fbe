using Quarovan.Standard.Reflection;

namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of an object with an associated property.
    /// </summary>
    public interface IAssociatedProperty
    {
        /// <summary>
        /// Returns the property this object is associated with.
        /// </summary>
        BindPropertyInfo GetAssociatedPropertyInfo();
    }
}
