namespace Quarovan.Standard.IO
{
	/// <summary>
    /// Definition of a project object definition
	/// </summary>
	interface IProject
	{
		/// <summary>
		/// Version
		/// </summary>
		string Version { get; }
	}
}
