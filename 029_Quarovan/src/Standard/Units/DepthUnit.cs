namespace Quarovan.Standard.Units
{
	/// <summary>
	/// DepthUnit
	/// </summary>
	enum DepthUnit
	{
		/// <summary>
		/// DepthUnit meter
		/// </summary>
		[Attributes.Label("HeightWithRespectToReferenceID")]
		[Attributes.Translation("HeightWithRespectToReferenceID")]
		mNAP
	}
}
