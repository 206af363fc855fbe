using System;

namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of a factory creating instances of a type.
    /// </summary>
    internal interface IClassFactory
    {
        /// <summary>
        /// Creates an instance of the given type.
        /// </summary>
        object Create(Type type);
    }
}
