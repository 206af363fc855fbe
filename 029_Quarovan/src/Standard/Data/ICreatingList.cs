using System.Collections;

namespace Quarovan.Standard.Data
{
    /// <summary>
    /// Definition of a list which can create its items.
    /// </summary>
    internal interface ICreatingList : IList
    {
        /// <summary>
        /// Creates a new item for this list.
        /// </summary>
        object Create();
    }
}
