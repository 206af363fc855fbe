using System.Collections;

namespace Quarovan.Standard.Data
{
    /// <summary>
    /// Definition of an object which clones a list.
    /// </summary>
    internal interface IListCloneable
    {
        /// <summary>
        /// Clones the given list.
        /// </summary>
        object Clone(IList list);
    }
}
