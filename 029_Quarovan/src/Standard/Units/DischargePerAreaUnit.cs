namespace Quarovan.Standard.Units
{
	/// <summary>
	/// DischargePerAreaUnit
	/// </summary>
	enum DischargePerAreaUnit
	{
		/// <summary>
		/// liter per second per square meter
		/// </summary>
		[Attributes.Label("l/s/m²")]
        [Attributes.XmlOldName("lsm2")]
        liter_per_s_per_m2
	}
}
