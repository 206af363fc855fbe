namespace Quarovan.Standard.IO.Xml
{
	/// <summary>
    /// Structure indicating an import object (<see cref="DeserializedObject"/>).
	/// </summary>
	struct RegisteredXmlObject
	{
	    #region static
		/*
		 * 'Target' is assignable, because the import order in the Xml files is not preserved sequentially by nature, but is represented by the Xml handlers.
		 * First the input and result data is processed, then the foundation and the profile is processed, which gets all these input objects.
		 * At the end of the ProcessImportedItems, the Xml handlers connects the remaining 'Targets'.
		 */
 
	    #endregion

		#region variables

		/// <summary>
		/// Is to be registered
		/// </summary>
		public object DeserializedObject;

		/// <summary>
		/// Is to be filled with what object its reference to <see cref="DeserializedObject"/> is retrieved from. 
        /// Is assignable after objects have been filled (e.g. use top-down approach in Xml handlers).
		/// </summary>
		public object Target;

		/// <summary>
        /// Get/Set the property name for the <see cref="Target"/> for which the <see cref="DeserializedObject"/> should be set.
		/// </summary>
		public string PropertyName;

        #endregion
	}
}
