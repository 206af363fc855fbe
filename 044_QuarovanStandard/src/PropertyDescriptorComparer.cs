using System;
using System.Collections;

namespace Quarovan.Standard
{
	/// <summary>
	/// Comparer for PropertyDescriptor's. Implements order and category.
	/// </summary>
	public class PropertyDescriptorComparer : IComparer
	{
		/// <summary>
		/// Compare
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public int Compare(Object x, Object y)
		{
			// Both arguments must be SubPropertyDescriptor; any other type gives null and throws
			// here.
			SubPropertyDescriptor p = x as SubPropertyDescriptor;
			SubPropertyDescriptor q = y as SubPropertyDescriptor;

			// Sorts by category, then Order, then display name, so names only break ties.
			if (p.Category.CompareTo(q.Category) != 0)
			{
				return p.Category.CompareTo(q.Category);
			}
			int i = p.Order;
			if (i.CompareTo(q.Order) != 0)
			{
				return p.Order.CompareTo(q.Order);
			}
            return p.DisplayName.CompareTo(q.DisplayName);
		}
	}
}
