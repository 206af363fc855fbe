/*
 * Fills its whole area with a single GridViewControl, which the designer code sets up to allow
 * inserts, sorting and filtering, a toolbar and selection-change notifications. Through
 * IHasBindableChildren it passes on the grid's child components, so code that walks bindable
 * children reaches the grid's parts through this control.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Quarovan.Standard.Forms.DExpress.Interfaces;

namespace Quarovan.Standard.Forms.DExpress.Main
{
    public class ValidationForm : UserControl, IHasBindableChildren
    {
        private GridViewControl GridControl;
        private System.ComponentModel.IContainer components = null;

        #region Create

        public ValidationForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Implementation of IHasBindableChildren

        public IEnumerable<Component> GetChildComponents()
        {
            // Returns whatever the grid reports; this control adds no components of its own to the
            // sequence.
            return GridControl.GetChildComponents();
        }

        #endregion

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            GridControl = new GridViewControl();
            SuspendLayout();
            // 
            // GridControl
            // 
            GridControl.AdjustHeightToFit = false;
            GridControl.AllowAddDeleteOnly = false;
            GridControl.AllowInserts = true;
            GridControl.AllowMoveUpDown = false;
            GridControl.AllowSortAndFilter = true;
            GridControl.AllowUserColumnFilterEdit = true;
            GridControl.Dock = DockStyle.Fill;
            GridControl.HideUnusedColumns = false;
            GridControl.Location = new System.Drawing.Point(0, 0);
            GridControl.Name = "GridControl";
            GridControl.SendSelectionChanged = true;
            GridControl.ShowCounter = false;
            GridControl.ShowToolbar = true;
            GridControl.Size = new System.Drawing.Size(600, 309);
            GridControl.TabIndex = 0;
            // 
            // ValidationForm
            // 
            Controls.Add(GridControl);
            Name = "ValidationForm";
            Size = new System.Drawing.Size(600, 309);
            ResumeLayout(false);
        }

        #endregion
    }
}
