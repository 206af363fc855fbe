using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Quarovan.Standard;


namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Definition for a IPropertySubControlFactory. Should return components that are able to handle
    /// a property of the specified type.
    /// </summary>
    /// <typeparam name="ControlType">The type of control to be created.</typeparam>
    public interface IPropertySubControlFactory<out ControlType> where ControlType:Control
    {
        /// <summary>
        /// The type to be handled by this factory.
        /// </summary>
        Type ValueType
        {
            // The property type this factory handles, probably used to choose the factory for a
            // property.
            get;
        }
        /// <summary>
        /// Create a control bound to a particular data property of a particular type and
        /// with a property info for this type.
        /// </summary>
        /// <param name="propertyInfo">The propertyinfo associated with the data type to be bound.</param>
        /// <param name="dataType">The type of the property info that this factory
        /// must be able to create a binding for.</param>
        /// <param name="parentComponent">The parent component from which to obtain
        /// associated labels and values if available.</param>
        /// <returns>A bound control</returns>
        ControlType CreateBoundControl(PropertyInfo propertyInfo, Type dataType, Component parentComponent);

    }
}
