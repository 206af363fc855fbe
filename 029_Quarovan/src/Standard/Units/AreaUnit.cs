namespace Quarovan.Standard.Units
{
	/// <summary>
	/// AreaUnit
	/// </summary>
	enum AreaUnit
	{
		/// <summary>
		/// Surface Area m2
		/// </summary>
		[Attributes.Label("m²")]
		m2,

		/// <summary>
		/// Surface Area cm2
		/// </summary>
		[Attributes.Label("cm²")]
		cm2,

		/// <summary>
		/// Surface Area mm2
		/// </summary>
		[Attributes.Label("mm²")]
		mm2,
        
	    /// <summary>
		/// Surface Area km2
		/// </summary>
		[Attributes.Label("km²")]
		km2,
	}
}
