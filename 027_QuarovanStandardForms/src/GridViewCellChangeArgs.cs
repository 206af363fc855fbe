namespace Quarovan.Standard.Forms
{
	/// <summary>
	/// A change of one cell: the row object and index, the property shown in the cell and its new value.
	/// </summary>
	public class GridViewCellChangeArgs : GridViewChangeArgs
	{
		public GridViewCellChangeArgs(object data, int index, string propertyName, object value) : base(index, data)
		{
			PropertyName = propertyName;
			Value = value;
		}

		public string PropertyName { get; private set; }

		public object Value { get; private set; }
	}
}
