/*
 * Wraps an IName so that it displays as its Name. GetNamedObjects wraps each element of a sequence
 * in order, and two wrappers are equal when the wrapped values' Equals says so.
 */
using System.Collections.Generic;
using System;

namespace Quarovan.Standard
{
	public class NamedObject : IEquatable<NamedObject>
	{
		public NamedObject(IName name)
		{
			Value = name;
		}

		public IName Value { get; }

		/// <summary>
		/// Gets the named objects.
		/// </summary>
		/// <param name="names">The names.</param>
		/// <returns></returns>
		public static List<NamedObject> GetNamedObjects(IEnumerable<IName> names)
		{
			List<NamedObject> namedObjects = new List<NamedObject>();
			foreach(IName name in names)
			{
				namedObjects.Add(new NamedObject(name));
			}
			return namedObjects;
		}

		public override string ToString()
		{
			return Value.Name;
		}

		public bool Equals(NamedObject other)
		{
			return Value.Equals(other.Value);
		}
	}
}
