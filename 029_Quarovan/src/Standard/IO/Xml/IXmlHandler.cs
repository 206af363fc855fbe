using System;

namespace Quarovan.Standard.IO.Xml
{
	/// <summary>
    /// Definition of a file version handler.
	/// </summary>
	interface IXmlHandler
	{
		#region version checking

		/// <summary>
        /// Set the file version of the current Xml file to be processed (only to be invoked by the Xml reader!).
		/// </summary>
        /// <param name="version">The version is a string of the format <see cref="SerializationUtils.FormatVersionNumber"/></param>
		void SetVersion (string version);

		#endregion

		#region type handling

		/// <summary>
        /// Indicates whether the supported object type is supported by this Xml handler.
		/// </summary>
		/// <param name="type">Inspected type</param>
        /// <returns><c>True</c> if the object type is supported</returns>
		bool CanHandle (Type type);

		/// <summary>
        /// Check whether a type and property can be handled by this file version handler.
		/// </summary>
		/// <param name="type">Inspected type</param>
		/// <param name="property">Property name</param>
        /// <returns><c>True</c> if the object type is supported handled according to the property name</returns>
		bool CanHandle (Type type, string property);

        /// <summary>
        /// Retrieve a different type used in the old file versions
        /// </summary>
        /// <param name="type">Current object type</param>
        /// <param name="property">Current member name</param>
        /// <returns>Corresponding old, but equal type</returns>
        Type GetFormerPropertyType(Type type, string property);

		#endregion

		#region Deserialize handling

        /// <summary>
        /// Method for object property handling is triggered by the Xml reader after object creation.
        /// </summary>
        /// <param name="target">Object which has to handle its property <paramref name="property"/></param>
        /// <param name="property">Property to be handle by the <paramref name="target"/></param>
        /// <param name="value">Property value to set for <paramref name="property"/></param>
        /// <param name="objects">All external delay-objects (for lazy-loading)</param>
		void Handle (object target, string property, object value, object[] objects);

		/// <summary>
        /// Method for object handling triggered by the Xml reader after object creation.
        /// </summary>
        /// <param name="target">Subject for the object <paramref name="value"/></param>
        /// <param name="value">Object which has to be handled by the <paramref name="target"/></param>
		void HandleObject (object target, object value);

		#endregion

		#region Upgrade handling

        /// <summary>
        /// Upgrade file handling
        /// </summary>
        /// <param name="target">Object which has to be upgraded</param>
        void Upgrade (object[] target);

		#endregion
	}
}
