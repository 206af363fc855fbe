/*
 * Base control that holds a selected object and decides its own visibility from it. When
 * SelectedObject is assigned, the value is first passed through SelectedObjectSelector if one is
 * set, then stored and handed to BindSupport.Assign along with this control. IsVisible asks
 * VisiblityDelegate about the stored object.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    public class PropertyControl: UserControl, IPropertyControl
    {
        public Func<object,object> SelectedObjectSelector;
        public Func<object, bool> VisiblityDelegate;
        private object selectedObject;
        private IContainer components;

        public PropertyControl()
        {
            InitializeComponent();
        }

        public object SelectedObject
        {
            get { return selectedObject; }
            set
            {
                // The getter returns the mapped result, so reading SelectedObject back can differ
                // from the value just assigned.
                selectedObject = SelectedObjectSelector != null
                    ? SelectedObjectSelector(value)
                    : value;
                BindSupport.Assign(this, selectedObject);
            }
        }

        public bool IsVisible
        {
            get
            {
                // With no delegate the control counts as visible; a delegate sees the mapped
                // object, not the one first assigned.
                return VisiblityDelegate == null || VisiblityDelegate(this.SelectedObject);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
        }

        /// <summary>
        /// Explicit implementation forwards to Control.Name, so the interface and the control read
        /// and write one name.
        /// </summary>
        string IPropertyControl.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }
    }
}
