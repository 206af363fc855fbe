namespace Quarovan.Standard.IO
{
	/// <summary>
    /// Definition of a <see cref="IProject"/> creator definition.
	/// </summary>
	interface IProjectCreator
	{
		/// <summary>
        /// If the <see cref="IProject"/> doesn't exist, this method is invoked whenever a new project is needed.
		/// All lists should not contain <c>null</c>, so don't forget to initialize them properly.
		/// </summary>
		/// <returns>
        /// Should return an implementation of a <see cref="IProject"/>, otherwise a <see cref="System.Runtime.Serialization.SerializationException"/> is thrown
		/// </returns>
		IProject Create();
	}
}
