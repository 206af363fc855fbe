/*
 * Combines several property controls into one panel for objects of type T. Each child is docked at
 * the top and receives its own object, computed from the current T by the selector function stored
 * with it. Assigning SelectedObject passes the object out to every child, and IsVisible reports
 * true only while a T is held and at least one child wants to show.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    public class DynamicPropertyTabControl<T> : UserControl, IPropertyControl where T : class
    {
        public DynamicPropertyTabControl(string name, Dictionary<IPropertyControl, Func<T, object>> controlDictionary)
        {
            InitializeComponent();

            Name = name;

            this.controlDictionary = controlDictionary;

            // Inserting in reverse order, together with DockStyle.Top, sets the vertical order in
            // which the children stack.
            foreach (var control in controlDictionary.Keys.Reverse())
            {
                ((Control)control).Dock = DockStyle.Top;
                ((Control)control).Parent = this;
                Controls.Add((Control)control);
            }

            // The labels of all stacked children are registered for localization against T.
            LocalizationSupport.RegisterAndTranslate(typeof(T), Controls);
        }

        public object SelectedObject
        {
            get => selectedObject;
            set
            {
                // Any value that is not a T, null included, clears the selection and leaves the
                // children on their previous objects.
                selectedObject = null;
                var soilCalculatorModel = value as T;
                if (soilCalculatorModel != null)
                {
                    try
                    {
                        selectedObject = soilCalculatorModel;

                        BindSupport.Assign(this, selectedObject);

                        foreach (var control in controlDictionary.Keys)
                        {
                            control.SelectedObject = controlDictionary[control].Invoke(soilCalculatorModel);
                        }
                    }
                    catch (Exception)
                    {
                        // If binding or a selector throws, the selection is cleared, but children
                        // assigned before the failure keep their new objects.
                        selectedObject = null;
                    }
                }
            }
        }

        public bool IsVisible
        {
            get
            {
                // Reading the property also syncs each child's WinForms Visible flag with its own
                // IsVisible.
                foreach (var control in controlDictionary.Keys)
                {
                    ((Control)control).Visible = control.IsVisible;
                }

                return SelectedObject is T && controlDictionary.Keys.Any(c => c.IsVisible);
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
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            AutoSize = true;
            Name = "DynamicPropertyControl";
            Size = new System.Drawing.Size(746, 512);
            ResumeLayout(false);
        }

        string IPropertyControl.Name
        {
            get => Name;
            set => Name = value;
        }

        private readonly Dictionary<IPropertyControl, Func<T, object>> controlDictionary;
        private object selectedObject;
        private IContainer components;
    }
}
