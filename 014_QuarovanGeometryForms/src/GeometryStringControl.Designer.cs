using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quarovan.Standard.Forms.DExpress;

namespace Quarovan.Geometry.Forms
{
    public partial class GeometryStringControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private GroupControl groupControl1;
        private GridViewControl PointsGridControl;

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.PointsGridControl = new Quarovan.Standard.Forms.DExpress.GridViewControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.PointsGridControl);
            this.groupControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl1.Location = new System.Drawing.Point(0, 0);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(254, 375);
            this.groupControl1.TabIndex = 0;
            this.groupControl1.Text = "Points";
            // 
            // PointsGridControl
            // 
            this.PointsGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PointsGridControl.Location = new System.Drawing.Point(2, 20);
            this.PointsGridControl.Name = "PointsGridControl";
            this.PointsGridControl.SendSelectionChanged = false;
            this.PointsGridControl.ShowToolbar = true;
            this.PointsGridControl.Size = new System.Drawing.Size(250, 353);
            this.PointsGridControl.TabIndex = 0;
            // 
            // GeometryStringControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControl1);
            this.Name = "GeometryStringControl";
            this.Size = new System.Drawing.Size(254, 375);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
