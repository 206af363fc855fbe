namespace Quarovan.Standard.Units
{
	/// <summary>
	/// BendingStiffnessUnit
	/// </summary>
	enum BendingStiffnessUnit
	{
		/// <summary>
		/// density kNm2 per meter
		/// </summary>
		[Attributes.Label("kNm²/m")]
        [Attributes.XmlOldName("kNm2perMeter", "kNm2_per_meter")]
		kNm2_per_m
	}
}
