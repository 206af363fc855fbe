/*
 * Hosts one GridViewControl docked to fill the whole control, with sorting, filtering, toolbar and
 * counter switched on, and forwards requests for bindable components straight to that grid.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Quarovan.Standard.Forms.DExpress.Interfaces;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// User control that hosts a grid view control filling the whole control
    /// </summary>
    public class GridViewForm : UserControl, IHasBindableChildren
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public GridViewForm()
        {
            // Must run first, because it creates the grid that GetChildComponents reads; before it
            // runs that field is null.
            InitializeComponent();
        }

        /// <summary>
        /// Returns the components that can be bound to
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Component> GetChildComponents()
        {
            // Adds no components of its own, so the result is exactly what the hosted grid
            // reports.
            return ValuesGridControl.GetChildComponents();
        }
        
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The shown code never assigns components, so this check keeps disposal from failing
            // on null.
            if (disposing && (components != null))
            {
                this.components.Dispose();
            }

            // Base disposal also disposes child controls, which covers the grid added to Controls.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ValuesGridControl = new GridViewControl();
            this.SuspendLayout();
            // 
            // ValuesGridControl
            // 
            this.ValuesGridControl.AdjustHeightToFit = false;
            this.ValuesGridControl.AllowAddDeleteOnly = false;
            this.ValuesGridControl.AllowInserts = false;
            this.ValuesGridControl.AllowMoveUpDown = false;
            this.ValuesGridControl.AllowSortAndFilter = true;
            this.ValuesGridControl.AllowUserColumnFilterEdit = true;
            this.ValuesGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ValuesGridControl.HideUnusedColumns = true;
            this.ValuesGridControl.Location = new System.Drawing.Point(0, 0);
            this.ValuesGridControl.Name = "ValuesGridControl";
            this.ValuesGridControl.SendSelectionChanged = true;
            this.ValuesGridControl.ShowCounter = true;
            this.ValuesGridControl.ShowToolbar = true;
            this.ValuesGridControl.Size = new System.Drawing.Size(449, 274);
            this.ValuesGridControl.TabIndex = 0;
            // 
            // ChartValuesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ValuesGridControl);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "ChartValuesForm";
            this.Size = new System.Drawing.Size(449, 274);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Created in InitializeComponent and docked to Fill, so it resizes with this control.
        /// </summary>
        private GridViewControl ValuesGridControl;
        private System.ComponentModel.IContainer components = null;
    }
}
