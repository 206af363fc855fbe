using System;
using System.Xml;

namespace Quarovan.Standard.IO
{
	/// <summary>
    /// Definition of a data factory definition that supports a registration factory, which handles reading and writing of (build-in) structured Xml files.
	/// </summary>
	interface IDataFactory
	{
		#region new Xml functions (assuming only items)

	    /// <summary>
	    /// Retrieve an (previously imported) object of a given key (<see cref="RegisteredItem.Key"/>) and a given type.
	    /// </summary>
	    /// <param name="key">Key to search for</param>
	    /// <param name="type">Which type to search for</param>
	    /// <param name="subType">To be used in a future extension of subject scale</param>
	    /// <returns>Existing item or a new, possible quick initialized item</returns>
	    object GetObject(string key, Type type, Enum subType);

	    /// <summary>
	    /// Retrieve an (previously imported) object of a given key (<see cref="RegisteredItem.Key"/>) and a given type.
	    /// </summary>
	    /// <typeparam name="T">Type of the generic item, may not be assignable from the object because of an extra internal layer (default implementation)</typeparam>
	    /// <param name="key">Key to search for</param>
	    /// <param name="subType">For future, each <see cref="Type"/> can only have one unique sub type</param>
	    /// <returns>Existing item or a new, possible quick initialized item</returns>
	    T GetObject<T>(string key, Enum subType);

	    /// <summary>
	    /// Retrieve an (previously imported) object of a given key (<see cref="RegisteredItem.Key"/>) and a given type.
	    /// </summary>
	    /// <param name="key">Key to search for</param>
	    /// <param name="type">Which type to search for</param>
	    /// <param name="subType">To be used in a future extension of subject scale</param>
		/// <returns>Existing object or null</returns>
        object GetExistingObject(string key, Type type, Enum subType);

        /// <summary>
        /// Retrieve an (previously imported) object of a given key (<see cref="RegisteredItem.Key"/>) and a given type.
        /// </summary>
        /// <typeparam name="T">Type of the generic item, may not be assignable from the object because of a extra internal layer</typeparam>
        /// <param name="key">Key to search for</param>
        /// <param name="subType">For future, each <see cref="Type"/> can only have one unique sub type</param>
        /// <returns>Existing object or null</returns>
        T GetExistingObject<T>(string key, Enum subType);

		/// <summary>
		/// Decide whether he provided <see cref="RegisteredItem"/> is desired
		/// </summary>
		/// <param name="registeredItem"><see cref="RegisteredItem"/> definition of an object which is available in the import, which hasn't been loaded yet.</param>
		/// <returns>True if the item should be imported</returns>
		bool ShouldRegister(RegisteredItem registeredItem);

		/// <summary>
		/// Indicates all import action have been completed and import action should be taken as soon the attached <see cref="RegisteredXmlObject"/>
		/// have been loaded completely.
		/// </summary>
		/// <param name="progress">
		/// Notifying the progress of the processing.
		/// </param>
		void ProcessImportedItems(ImporterProgressDelegate progress);

		#endregion
	}
}
