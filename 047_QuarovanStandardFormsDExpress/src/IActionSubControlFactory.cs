using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Definition for a IActionSubControlFactory. Should return components that are able to use
    /// methodInfo
    /// </summary>
    /// <typeparam name="ControlType">The type of control to be created.</typeparam>
    public interface IActionSubControlFactory<out ControlType> where ControlType:Control
    {
        /// <summary>
        /// Create a control bound to the specified method in the specified component.
        /// </summary>
        /// <param name="methodInfo">The methodinfo to be bound.</param>
        /// <param name="dataType">The type of the property info that this factory
        /// must be able to create a binding for.</param>
        /// <param name="parentComponent">The parent component from which to obtain
        /// associated labels and values if available.</param>
        /// <returns>A bound control</returns>
        ControlType CreateBoundControl(MethodInfo methodInfo, Type dataType,Component parentComponent);
        
    }
}
