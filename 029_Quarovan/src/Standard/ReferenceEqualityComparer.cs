/*
 * Compares by object identity, ignoring any Equals override. Hash codes come from
 * RuntimeHelpers.GetHashCode, so they agree with that identity test.
 */
#region Using

using System.Collections.Generic;
using System.Runtime.CompilerServices;

#endregion

namespace Quarovan.Standard
{
    internal class ReferenceEqualityComparer<T> : IEqualityComparer<T>
    {
        public bool Equals(T x, T y)
        {
            return object.ReferenceEquals(x, y);
        }

        public int GetHashCode(T obj)
        {
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
