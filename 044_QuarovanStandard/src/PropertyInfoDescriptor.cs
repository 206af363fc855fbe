using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;

namespace Quarovan.Standard
{
	/// <summary>
	/// This is the class that the propertygrid uses
	/// </summary> 
	public class PropertyInfoDescriptor : PropertyDescriptor
	{
		/// Holds PropertyInfo (from reflection)
		private PropertyInfo property;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="property"></param>
		public PropertyInfoDescriptor(PropertyInfo property)
			: base(property.Name, null)
		{
			// The descriptor name is the reflected property name, and no attributes are passed to
			// the base, so attribute-based metadata is not carried over.
			this.property = property;
		}

		/// <summary>
		/// Read only
		/// </summary>
		/// <returns></returns>
		public override bool IsReadOnly
		{
			// A property without a setter shows as read-only in the grid.
			get { return !property.CanWrite; }
		}

		/// <summary>
		/// Visible
		/// </summary>
		/// <returns></returns>
		public override bool IsBrowsable
		{
			get { return true; }
		}

		/// <summary>
		/// Name
		/// </summary>
		/// <returns>string</returns>
		public override string DisplayName
		{
			get
			{
				// The raw property name is shown untranslated.
				return property.Name;
			}
		}

		/// <summary>
		/// Category
		/// </summary>
		/// <returns>string</returns>
		public override string Category
		{
			// An empty category puts every property in one group.
			get { return ""; }
		}

		/// <summary>
		/// Description
		/// </summary>
		/// <returns>string</returns>
		public override string Description
		{
			get { return ""; }
		}

		/// <summary>
		/// Component type is the reflected class of the property
		/// </summary>
		/// <returns>Type</returns>
		public override Type ComponentType
		{
			// ReflectedType is the type the PropertyInfo was obtained from, which can be a
			// subclass of the declaring type.
			get { return property.ReflectedType; }
		}

		/// <summary>
		/// Type of the property
		/// </summary>
		/// <returns>Type</returns>
		public override Type PropertyType
		{
			get { return property.PropertyType; }
		}

		/// <summary>
		/// Reset
		/// </summary>
		/// <param name="component"></param> 
		public override void  ResetValue(object component)
		{
			// Reset does nothing, which matches CanResetValue returning false.
			return;
		}

		/// <summary>
		/// CanResetValue
		/// </summary>
		/// <param name="component"></param>
		/// <returns>bool</returns> 
		public override bool CanResetValue(object component)
		{
			return false;
		}

		/// <summary>
		/// ShouldSerializeValue
		/// </summary>
		/// <param name="component"></param>
		/// <returns></returns>
		public override bool ShouldSerializeValue(object component)
		{
			// Always true, so the grid treats every value as changed from its default.
			return true;
		}

		/// <summary>
		/// GetValue
		/// </summary>
		/// <param name="component"></param>
		/// <returns>object</returns>
		public override object GetValue(object component)
		{
			// Only non-indexed properties are read; the index argument is null.
			return property.GetValue(component, null);
		}

		/// <summary>
		/// SetValue
		/// </summary>
		/// <param name="component"></param>
		/// <param name="value"></param>
		public override void SetValue(object component, object value)
		{
			// The value must already be of the property type; no conversion is done here.
			property.SetValue(component, value, null);
		}
	}//end class
}//end namespace
