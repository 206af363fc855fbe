namespace Quarovan.Standard.Series
{
	/// <summary>
	/// Series priority
	/// </summary>
	enum SeriesPriority
	{
		/// <summary>
		/// Low priority
		/// </summary>
		Background,

		/// <summary>
		/// Normal priority
		/// </summary>
		Normal,

		/// <summary>
		/// Higher priority than Normal.
		/// </summary>
		Emphasized
	}
}
