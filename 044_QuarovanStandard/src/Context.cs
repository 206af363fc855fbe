using System;
using System.Collections;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard
{
	/// <summary>
	/// Static facade over a pluggable IContext. The backing field is ThreadStatic, so each thread
	/// has its own context, and a new thread starts with null until it assigns one. Every query
	/// falls back to null or to a caller-supplied default when no context is set.
	/// </summary>
	public static class Context
	{
		/// <summary>
		/// Gets or sets the context.
		/// </summary>
		/// <value>
		/// The context.
		/// </value>
		[field: ThreadStatic]
		public static IContext CurrentContext { get; set; }

		/// <summary>
		/// Determines whether the specified source is visible.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="member">The member.</param>
		/// <returns>
		/// <c>true</c> if the specified source is visible; otherwise, <c>false</c>.
		/// </returns>
		public static bool? IsVisible(object source, string member)
		{
			// A null result means "no opinion", and the caller chooses the default behaviour.
			bool? visible = null;
			if (CurrentContext != null)
				visible = CurrentContext.IsVisible(source, member);
			return visible;
		}

		/// <summary>
		/// Determines whether [is enabled property] [the specified source].
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="member">The member.</param>
		/// <returns></returns>
        public static bool? IsEnabled(object source, string member)
		{
			bool? enabled = null;
			if (CurrentContext != null)
				enabled = CurrentContext.IsEnabled(source, member);
			return enabled;
		}

		/// <summary>
		/// Determines whether the specified source should be validated.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="member">The member.</param>
		/// <param name="defaultValidate">if set to <c>true</c> [default validate].</param>
		/// <returns>
		/// <c>true</c> if the specified source should validate; otherwise, <c>false</c>.
		/// </returns>
		public static bool ShouldValidate(object source, string member, bool defaultValidate)
		{
			// Both a missing context and a null answer from the context collapse to
			// defaultValidate.
			if (CurrentContext == null)
				return defaultValidate;
			bool? shouldValidate = CurrentContext.ShouldValidate(source, member);
			if (!shouldValidate.HasValue)
				return defaultValidate;
			return shouldValidate.Value;
		}

		/// <summary>
		/// Gets the domain.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="member">The member.</param>
		/// <param name="defaultDomain">The default domain.</param>
		/// <returns></returns>
		public static ICollection GetDomain(object source, string member, ICollection defaultDomain)
		{
			if (CurrentContext == null)
				return defaultDomain;
			// Only a null domain falls back to the default. An empty collection from the context
			// is returned as is.
			ICollection domain = CurrentContext.GetDomain(source, member);
			return domain ?? defaultDomain;
		}

		/// <summary>
		/// Gets the format.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="source">The source.</param>
		/// <param name="property">The property.</param>
		/// <returns></returns>
		public static object GetFormat(Type type, object source, string property)
		{
			// This query and the ones below have no default parameter, so callers must handle null
			// whenever no context is set.
			if (CurrentContext == null)
				return null;
			return CurrentContext.GetFormat(type, source, property);
		}

		/// <summary>
		/// Gets the property order.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="property">The property.</param>
		/// <returns></returns>
		public static int[] GetPropertyOrder(Type type, string property)
		{
			if (CurrentContext == null)
				return null;
			return CurrentContext.GetPropertyOrder(type, property);
		}

		/// <summary>
		/// Gets the minimum.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="property">The property.</param>
		/// <returns></returns>
		public static double? GetMinimum(object source, string property)
		{
			if (CurrentContext == null)
				return null;
			return CurrentContext.GetMinimum(source, property);
		}

		/// <summary>
		/// Gets the maximum.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="property">The property.</param>
		/// <returns></returns>
		public static double? GetMaximum(object source, string property)
		{
			if (CurrentContext == null)
				return null;
			return CurrentContext.GetMaximum(source, property);
		}

        /// <summary>
        /// Gets the default.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="property">The property.</param>
        /// <returns></returns>
	    public static object GetDefault(Type type, string property)
		{
			if (CurrentContext == null)
				return null;
			return CurrentContext.GetDefault(type, property);
		}
	}
}
