using System;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using Quarovan.Standard.Units;
using System.ComponentModel;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Basic implementation of the subcontrol factory for properties. Pulls in the required units, sets all binding 
    /// settings based on the attributes of PropertyInfo etc... In short - it lets you sit back and relax :)!
    /// </summary>
    /// <typeparam name="ShownDataType">Type of data shown</typeparam>
    /// <typeparam name="ControlType">Type of control type</typeparam>
    public abstract class BasicPropertySubControlFactory<ShownDataType, ControlType> : IPropertySubControlFactory<ControlType> where ControlType : Control
    {
        /// <summary>
        /// See description of interface member.
        /// </summary>
        public Type ValueType
        {
            get { return typeof(ShownDataType); }
        }
        
        /// <summary>
        /// See description of interface method. Here is the actual implementation. 
        /// </summary>
        public ControlType CreateBoundControl(PropertyInfo propertyInfo, Type dataType, Component parentComponent)
        {
            // These must be set before CreateControl, because subclasses read PropertyInfo in it
            // (file filter, read-only grid).
            PropertyInfo = propertyInfo;
            DataType = dataType;
            ParentComponent = parentComponent;

            var propertyName = propertyInfo.Name;
            // A UnitAttribute on the property makes the label binding include the unit.
            var hasUnitInfo = propertyInfo.HasAttribute<UnitAttribute>();

            var control = CreateControl(propertyName);
            BindControl(control, hasUnitInfo, propertyName);

            // Visibility is bound on the whole row control, so label and editor hide together.
            parentComponent.Bind(control, dataType, propertyName, BindingType.Visibility);
            return control;
        }

        /// <summary>
        /// Gets the control to be created
        /// </summary>
        /// <param name="name">The name of the control</param>
        /// <returns>The control to be created</returns>
        protected abstract ControlType CreateControl(string name);

        /// <summary>
        /// Binds the control
        /// </summary>
        /// <param name="control">The control to bind</param>
        /// <param name="hasUnitInfo">Flag indicating of the control has unit info</param>
        /// <param name="propertyName">The name of the control</param>
        protected abstract void BindControl(ControlType control, bool hasUnitInfo, string propertyName);

        /// <summary>
        /// The property information
        /// </summary>
        protected PropertyInfo PropertyInfo { get; private set; }

        /// <summary>
        /// The data type
        /// </summary>
        protected Type DataType { get; private set; }

        /// <summary>
        /// The parent component
        /// </summary>
        protected Component ParentComponent { get; private set; }
    }
}
