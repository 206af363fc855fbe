/*
 * Pairs a label with a single-line text editor, sized to fit a 220-pixel-wide row. The named
 * constructor puts the panel name into both child names, and ILabelEditControl exposes the two
 * children.
 */
using System.ComponentModel;

namespace Quarovan.Standard.Forms.DExpress
{
    using System.Windows.Forms;

    public class PanelTextStringValue : UserControl, ILabelEditControl
    {
        private IContainer components;
        private DevExpress.XtraEditors.TextEdit editControl;
        private DevExpress.XtraEditors.LabelControl labelControl;

        /// <summary>
        /// InitializeComponent must run before the renaming, since it creates both children and
        /// gives them their default names.
        /// </summary>
        public PanelTextStringValue(string name)
        {
            InitializeComponent();
            Name = name;
            LabelControl.Name = "labelControl" + Name;
            EditControl.Name = "editControl" + Name;
        }

        public PanelTextStringValue()
        {
            InitializeComponent();
        }

        public Control LabelControl => labelControl;
        public Control EditControl => editControl;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary>
        /// The editor is anchored top-right, so it keeps its place at the right edge when the panel
        /// is resized, while the label stays on the left.
        /// </summary>
        private void InitializeComponent()
        {
            editControl = new DevExpress.XtraEditors.TextEdit();
            labelControl = new DevExpress.XtraEditors.LabelControl();
            ((ISupportInitialize)(editControl.Properties)).BeginInit();
            SuspendLayout();
            // 
            // editControl
            // 
            editControl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            editControl.EditValue = 0m;
            editControl.EnterMoveNextControl = true;
            editControl.Location = new System.Drawing.Point(145, 3);
            editControl.Name = "editControl";
            editControl.Properties.HideSelection = false;
            editControl.Properties.ValidateOnEnterKey = true;
            editControl.Size = new System.Drawing.Size(75, 20);
            editControl.TabIndex = 11;
            // 
            // labelControl
            // 
            labelControl.Location = new System.Drawing.Point(3, 6);
            labelControl.Name = "labelControl";
            labelControl.Size = new System.Drawing.Size(25, 13);
            labelControl.TabIndex = 10;
            labelControl.Text = "Label";
            // 
            // PanelTextStringValue
            // 
            Controls.Add(editControl);
            Controls.Add(labelControl);
            Name = "PanelTextStringValue";
            Size = new System.Drawing.Size(220, 26);
            ((ISupportInitialize)(editControl.Properties)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
