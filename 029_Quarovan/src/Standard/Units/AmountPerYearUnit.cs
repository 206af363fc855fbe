namespace Quarovan.Standard.Units
{
	/// <summary>
	/// AmountPerYearUnit
	/// </summary>
	enum AmountPerYearUnit
	{
		/// <summary>
		/// Amount Euro per YearUnitID
		/// </summary>
		[Attributes.Label("€/YearUnitID")]
		Euro,

		/// <summary>
		/// Amount Thousand Euro per YearUnitID
		/// </summary>
		[Attributes.Label("k€/YearUnitID")]
		kEuro,

		/// <summary>
		/// Amount Million Euro per YearUnitID
		/// </summary>
		[Attributes.Label("M€/YearUnitID")]
		MEuro
	}
}
