/*
 * Pairs a label with a popup-container editor that has a combo drop-down button and takes numeric
 * input. The named constructor puts the panel name into both child names, and ILabelEditControl
 * exposes the two children.
 */
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace Quarovan.Standard.Forms.DExpress
{
    using System.Windows.Forms;

    public class PanelTextPopupContainerEdit : UserControl, ILabelEditControl
    {
        private IContainer components;
        private DevExpress.XtraEditors.LabelControl labelControl;
	    private DevExpress.XtraEditors.PopupContainerEdit editControl;

        public PanelTextPopupContainerEdit(string name)
        {
            InitializeComponent();
            Name = name;
            LabelControl.Name = "labelControl" + Name;
            EditControl.Name = "editControl" + Name;
        }

        public PanelTextPopupContainerEdit()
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

        /// <summary>
        /// The editor starts at decimal 0, its mask accepts only numbers, and its edit format F3
        /// shows three decimals, so 2.5 edits as "2.500"; value changes fire in buffered mode.
        /// </summary>
        private void InitializeComponent()
        {
            labelControl = new DevExpress.XtraEditors.LabelControl();
            editControl = new DevExpress.XtraEditors.PopupContainerEdit();
            ((ISupportInitialize)(editControl.Properties)).BeginInit();
            SuspendLayout();
            // 
            // labelControl
            // 
            labelControl.Location = new System.Drawing.Point(3, 6);
            labelControl.Name = "labelControl";
            labelControl.Size = new System.Drawing.Size(25, 13);
            labelControl.TabIndex = 10;
            labelControl.Text = "Label";
            // 
            // editControl
            // 
            editControl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            editControl.EditValue = 0m;
            editControl.Location = new System.Drawing.Point(144, 3);
            editControl.Name = "editControl";
            editControl.Properties.Buttons.AddRange(new[]{new EditorButton(ButtonPredefines.Combo)});
            editControl.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            editControl.Properties.EditFormat.FormatString = "F3";
            editControl.Properties.EditFormat.FormatType = FormatType.Numeric;
            editControl.Properties.EditValueChangedFiringMode = EditValueChangedFiringMode.Buffered;
            editControl.Properties.HideSelection = false;
            editControl.Properties.Mask.MaskType = MaskType.Numeric;
            editControl.Properties.TextEditStyle = TextEditStyles.Standard;
            editControl.Size = new System.Drawing.Size(76, 20);
            editControl.TabIndex = 11;
            // 
            // PanelTextPopupContainerEdit
            // 
            Controls.Add(editControl);
            Controls.Add(labelControl);
            Name = "PanelTextPopupContainerEdit";
            Size = new System.Drawing.Size(220, 26);
            ((ISupportInitialize)(editControl.Properties)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
