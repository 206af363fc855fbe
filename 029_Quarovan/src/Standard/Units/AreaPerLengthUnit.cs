namespace Quarovan.Standard.Units
{
	/// <summary>
	/// AreaPerLengthUnit
	/// </summary>
	enum AreaPerLengthUnit
	{
		/// <summary>
		/// AreaPerLength m2 per m
		/// </summary>
		[Attributes.Label("m²/m")]
        [Attributes.XmlOldName("m2")]
		m2_per_m
	}
}
