namespace Quarovan.Standard
{
	/// <summary>
	/// Here all the data systems are listed from which data can be retrieved
	/// </summary>
	public enum DataSourceSystemType
	{
		/// <summary>
		/// No system
		/// </summary>
		None,

		/// <summary>
		/// Gis systems
		/// </summary>
		Gis,

		/// <summary>
		/// Comma Separated Files
		/// </summary>
		Csv,

		/// <summary>
        /// Access database SVEN
		/// </summary>
		MSoilBase,

		/// <summary>
        /// Access database for drilled horizontals
		/// </summary>
		MGeobase,

		/// <summary>
		/// IRIS system
		/// </summary>
		Iris,

		/// <summary>
		/// User Interface
		/// </summary>
		User,

		/// <summary>
		/// Read from a project or data set file
		/// </summary>
		FromFile
	}
}
