/*
 * Compares by object identity and hashes with the runtime identity hash, ignoring any Equals or
 * GetHashCode override.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Quarovan.Standard
{
	public class ReferenceEqualityComparer<T> : IEqualityComparer<T>
	{
		public bool Equals(T x, T y)
		{
			return ReferenceEquals(x, y);
		}

		public int GetHashCode(T obj)
		{
			return RuntimeHelpers.GetHashCode(obj);
		}
	}
}
