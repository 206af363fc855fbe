namespace Quarovan.Standard.Units
{
	/// <summary>
	/// DensityUnit
	/// </summary>
	enum DensityUnit
	{
		/// <summary>
		/// density kg per m3
		/// </summary>
		[Attributes.Label("kg/m³")]
		[Attributes.XmlOldName("kgperm3")]
		kg_per_m3
	}
}
