/*
 * Hosts one grid that fills the control, and after layout hands that grid to BindSupport.Bind for
 * the SeriesValues of a ChartControlSeries with five named columns.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Quarovan.Standard.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
	public class ChartValuesForm : UserControl
    {
		public ChartValuesForm()
		{			
            InitializeComponent();
			
			// Must follow InitializeComponent, since ValuesGridControl is still null until that
			// call creates it.
			BindSupport.Bind<ChartControlSeries>(this, ValuesGridControl, p => p.SeriesValues, new[] { "SeriesName", "XValue", "XDateTime", "XText", "Values" });
		}

		private void InitializeComponent()
		{
			this.ValuesGridControl = new Quarovan.Standard.Forms.DExpress.GridViewControl();
			this.SuspendLayout();
			// ValuesGridControl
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
			// ChartValuesForm
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ValuesGridControl);
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "ChartValuesForm";
			this.Size = new System.Drawing.Size(449, 274);
			this.ResumeLayout(false);

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components = null;
		private GridViewControl ValuesGridControl;
	}
}
