/*
 * Declares a factory contract that returns a new object for a requested Type.
 */
using System;

namespace Quarovan.Standard
{
    public interface IClassFactory
    {
        object Create(Type type);
    }
}
