using System.Collections;

namespace Quarovan.Standard.Data
{
    /// <summary>
    /// Definition of a multi-dimensional cross table.
    /// </summary>
    internal interface ICrossTable
    {
        /// <summary>
        /// Gets or sets a value with one key per dimension.
        /// </summary>
        object this[params object[] keys] { get; set; }

        /// <summary>
        /// Returns the keys of a single dimension.
        /// </summary>
        IList GetKeys(int dimension);

        /// <summary>
        /// Returns all elements of the table.
        /// </summary>
        IList GetElements();
    }
}
