using System.Collections;

namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of an object which provides the domain of its properties.
    /// </summary>
    public interface IDomain
    {
        /// <summary>
        /// Returns the allowed values of the named property.
        /// </summary>
        ICollection GetDomain(string property);
    }
}
