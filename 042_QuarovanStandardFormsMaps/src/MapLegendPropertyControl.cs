/*
 * Hosts a DotSpatial Legend and, when given a MapEditor, attaches it to the editor's map control
 * so the map layers are listed in it. Attaching and the change notification happen only when the
 * map control does not already use this legend. Every selection of a MapEditor still sets the
 * translated legend title and clears the map frame's context menu items.
 */
using System.Windows.Forms;
using Quarovan.Standard.Language;
using System.ComponentModel;
using DotSpatial.Symbology;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard.Forms.Maps
{
    public class MapLegendPropertyControl : UserControl, IPropertyControl
    {
        #region Controls

        private DotSpatial.Controls.Legend LegendControl;

        #endregion

        #region Private fields

        private MapEditor mapEditor;
        private IContainer components;

        #endregion

        public MapLegendPropertyControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Don't localize this. The name of this control is generically used as key.
            // Display is handled later in this control using LocalizationManager.GetTranslatedText
            Name = "Legend";
        }

        public object SelectedObject
        {
            get { return mapEditor; }
            set
            {
                // Any value that is not a MapEditor, including null, is ignored, and the
                // previously stored editor is kept.
                if (value is MapEditor)
                {
                    mapEditor = (MapEditor)value;
                    // The reference comparison stops repeated selections of the same editor from
                    // reassigning the legend and raising the notification again.
                    if (mapEditor.MapControl.Legend != LegendControl)
                    {
                        mapEditor.MapControl.Legend = LegendControl;

                        mapEditor.LegendPropertyControlHasBeenSet = true;
                        // Published after the flag is set, so subscribers reading
                        // LegendPropertyControlHasBeenSet see true.
                        DataEventPublisher.AfterChange(mapEditor, new[] { nameof(MapEditor.LegendPropertyControlHasBeenSet) });
                    }

                    //build the legend
                    mapEditor.MapControl.MapFrame.MapFrame.LegendText = LocalizationManager.GetTranslatedText(this, "LegendMapLayers");
                    // Runs on every MapEditor selection, not only the first, so items added to the
                    // map frame's context menu in between are removed again.
                    mapEditor.MapControl.MapFrame.ContextMenuItems.Clear();
                }
            }
        }

        public bool IsVisible
        {
            get { return true; }
        }

        #region Dispose method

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
            this.LegendControl = new global::DotSpatial.Controls.Legend();
            this.SuspendLayout();
            // 
            // LegendControl
            // 
            this.LegendControl.BackColor = global::System.Drawing.Color.White;
            this.LegendControl.ControlRectangle = new global::System.Drawing.Rectangle(0, 0, 150, 150);
            this.LegendControl.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.LegendControl.DocumentRectangle = new global::System.Drawing.Rectangle(0, 0, 187, 428);
            this.LegendControl.HorizontalScrollEnabled = true;
            this.LegendControl.Indentation = 30;
            this.LegendControl.IsInitialized = false;
            this.LegendControl.Location = new global::System.Drawing.Point(0, 0);
            this.LegendControl.MinimumSize = new global::System.Drawing.Size(5, 5);
            this.LegendControl.Name = "LegendControl";
            this.LegendControl.ProgressHandler = null;
            this.LegendControl.ResetOnResize = false;
            this.LegendControl.SelectionFontColor = global::System.Drawing.Color.Black;
            this.LegendControl.SelectionHighlight = global::System.Drawing.Color.FromArgb(((global::System.Int32)(((global::System.Byte)(215)))), ((global::System.Int32)(((global::System.Byte)(238)))), ((global::System.Int32)(((global::System.Byte)(252)))));
            this.LegendControl.Size = new global::System.Drawing.Size(150, 150);
            this.LegendControl.TabIndex = 0;
            this.LegendControl.Text = "Legend";
            this.LegendControl.VerticalScrollEnabled = true;
            // 
            // MapLegendPropertyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.LegendControl);
            this.Name = "MapLegendPropertyControl";
            this.ResumeLayout(false);

        }
        #endregion

        string IPropertyControl.Name { get => Name; set => Name = value; }
    }
}
