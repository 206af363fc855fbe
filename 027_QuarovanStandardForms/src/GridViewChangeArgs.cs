/*
 * Event data carrying an object and an optional index, which is -1 when the one-argument
 * constructor is used.
 */
using System;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard.Forms
{
	public class GridViewChangeArgs : DataEventArgs<object>
	{
		public GridViewChangeArgs(object data) : base(data)
		{
			Index = -1;
		}

		public GridViewChangeArgs(int index, object data) : base(data)
		{
			Index = index;
		}

		public int Index { get; private set; }

	}
}
