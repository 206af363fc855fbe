namespace Quarovan.Standard.Reflection.Enumerator
{
	/// <summary>
	/// Cause for a property to be visible or hidden.
	/// </summary>
	enum PropertyVisibleCause
	{
		#region from annotations
        /// <summary>
        /// Default value if nothing was specified.
        /// </summary>
		Default,

        /// <summary>
        /// The decorator is used caused the property to be visible or not.
        /// </summary>
        VisibleInContext, 

        /// <summary>
        /// The application rights disallowed access to this property.
        /// </summary>
        PermissionNotGranted,
		#endregion

		#region Interface
		/// <summary>
		/// The object implements <see cref="IVisibleEnabled"/>, data from <see cref="IVisibleEnabled.IsVisible"/>.
		/// </summary>
		VisibleEnabledInterface,
		#endregion
        
		#region Other
        /// <summary>
        /// The object is regarded as null (no visibility information available).
        /// </summary>
		NoSource,
        
		/// <summary>
		/// The object its owning container doesn't actually own the property.
		/// </summary>
		SourceIsNotContainerOfProperty
		#endregion
	}
}
