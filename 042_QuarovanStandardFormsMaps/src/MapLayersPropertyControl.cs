/*
 * Hosts a DotSpatial ToolManager that fills the whole control and exposes it as an
 * IPropertyControl whose selected object is a MapEditor. The editor is only stored here and not
 * handed to the tool manager.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Quarovan.Standard.Language;

namespace Quarovan.Standard.Forms.Maps
{
    public class MapLayersPropertyControl : UserControl, IPropertyControl
    {
        #region Private fields

        private MapEditor mapEditor;
        private IContainer components;

        #endregion

        #region Controls

        private DotSpatial.Controls.ToolManager ToolManagerControl;

        #endregion

        public MapLayersPropertyControl()
        {
            InitializeComponent();
        }

        public object SelectedObject
        {
            get { return mapEditor; }
            set
            {
                // The direct cast throws InvalidCastException for any non-null value that is not a
                // MapEditor, while null is stored as is.
                mapEditor = (MapEditor)value;
            }
        }

        public bool IsVisible
        {
            // Reported visible regardless of the selected object.
            get { return true; }
        }

        #region  Dispose method

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapLayersPropertyControl));
            this.ToolManagerControl = new global::DotSpatial.Controls.ToolManager();
            this.SuspendLayout();
            // 
            // ToolManagerControl
            // 
            this.ToolManagerControl.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.ToolManagerControl.ImageIndex = 0;
            this.ToolManagerControl.Legend = null;
            this.ToolManagerControl.Location = new global::System.Drawing.Point(0, 0);
            this.ToolManagerControl.Name = "ToolManagerControl";
            this.ToolManagerControl.SelectedImageIndex = 0;
            this.ToolManagerControl.Size = new global::System.Drawing.Size(150, 150);
            this.ToolManagerControl.TabIndex = 0;
            // 
            // MapLayersPropertyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ToolManagerControl);
            this.Name = "MapLayersPropertyControl";
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Explicit interface implementation that forwards to the control's own Name, so the
        /// interface and Control.Name always agree.
        /// </summary>
        string IPropertyControl.Name { get => Name; set => Name = value; }
    }
}
