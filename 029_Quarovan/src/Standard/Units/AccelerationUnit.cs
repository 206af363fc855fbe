namespace Quarovan.Standard.Units
{
	/// <summary>
	/// Extendable units (   /!\ MAKE SURE THEY SHOULD ALREADY BE PROVIDED BEFORE USE; also if the user has any previous stored files... )
	/// </summary>
	enum AccelerationUnit
	{
		/// <summary>
		/// Acceleration: m/s²
		/// </summary>
		[Attributes.Label("m/s²")]
		[Attributes.XmlOldName("")]
		mpers
	}
}
