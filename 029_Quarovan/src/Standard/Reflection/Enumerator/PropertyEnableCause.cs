namespace Quarovan.Standard.Reflection.Enumerator
{
	/// <summary>
	/// Cause for a property to be enabled or disabled.
	/// </summary>
	enum PropertyEnableCause
	{
		#region in terms of reflection

		/// <summary>
		/// Property belongs to a read-only list, and thus is disabled (and read-only).
		/// </summary>
		IsNotReadOnlyList,

		/// <summary>
		/// Property is set to read-only or is read-only by design.
		/// </summary>
		IsNotWritableOrReadOnly,

		#endregion

        #region Validation attributes
        /// <summary>
        /// Property does not have the <see cref="ReadOnlyAttribute"/> attribute.
        /// </summary>
        HasNoReadOnlyAttribute,
        #endregion

		#region Context
        /// <summary>
        /// The decoration of the <see cref="Property"/> to determine whether it can be enabled or disabled.
        /// </summary>
        EnabledInContext,
		#endregion
		
		#region Interface
        /// <summary>
        /// The object implements <see cref="IVisibleEnabled"/>, data from <see cref="IVisibleEnabled.IsEnabled"/>.
        /// </summary>
        VisibleEnabledInterface,
		#endregion

		#region Default

	    /// <summary>
        /// Default value if nothing was specified.
	    /// </summary>
	    Default
	    #endregion
	}
}
