/*
 * Lets the user pick one unit in a combo box, with a label beside it, through a private
 * PropertyParent that holds the KnownUnits object. SetUnit must run first to bind both controls
 * and assign the units. Showing the form copies the source into the combo. OK closes the form and
 * then writes the combo's value back, while Cancel only closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quarovan.Standard.Units;

namespace Quarovan.Standard.Forms.DExpress
{
    public class SingleUnitDialog : Form
    {
        private readonly PropertyParent unitParent;
        private IContainer components;
        private LabelControl UnitTypeLabel;
        private ComboBoxEdit UnitTypeEdit;
        private SimpleButton OkButton;
        private SimpleButton CancelDialogButton;
        private Panel actionPanel;
        private Panel unitPanel;

        public SingleUnitDialog()
        {
            InitializeComponent();
            Name = "Edit Unit";
            unitParent = new PropertyParent();
        }

        public void SetUnit(string unit)
        {
            // The unit string names the KnownUnits property that both controls bind to; the combo
            // carries its value and the label its caption.
            BindSupport.Bind(unitParent, UnitTypeEdit, typeof(KnownUnits), unit, BindingType.Value);
            BindSupport.Bind(unitParent, UnitTypeLabel, typeof(KnownUnits), unit, BindingType.Label);
            BindSupport.Assign(unitParent, KnownUnits.Units);
            BindSupportLateBinding.SetLateBinding(unitParent);
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            Close();
            // Runs after Close; Cancel skips this step, so only OK writes the chosen unit back to
            // the source.
            BindSupportLateBinding.UpdateSourceFromControl(unitParent);
        }

        private void SingleUnitDialog_VisibleChanged(object sender, EventArgs e)
        {
            // VisibleChanged fires both when the form is shown and when it is hidden, so the combo
            // is refreshed from the source each time.
            BindSupportLateBinding.UpdateControlFromSource(unitParent);
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(SingleUnitDialog));
            UnitTypeLabel = new LabelControl();
            UnitTypeEdit = new ComboBoxEdit();
            OkButton = new SimpleButton();
            CancelDialogButton = new SimpleButton();
            actionPanel = new Panel();
            unitPanel = new Panel();
            ((ISupportInitialize)UnitTypeEdit.Properties).BeginInit();
            actionPanel.SuspendLayout();
            unitPanel.SuspendLayout();
            SuspendLayout();
            // 
            // UnitTypeLabel
            // 
            UnitTypeLabel.Location = new Point(12, 15);
            UnitTypeLabel.Name = "UnitTypeLabel";
            UnitTypeLabel.Size = new Size(22, 16);
            UnitTypeLabel.TabIndex = 1;
            UnitTypeLabel.Text = "Unit";
            // 
            // UnitTypeEdit
            // 
            UnitTypeEdit.Location = new Point(161, 12);
            UnitTypeEdit.Name = "UnitTypeEdit";
            UnitTypeEdit.Properties.Buttons.AddRange(new EditorButton[]
            {
                new EditorButton(ButtonPredefines.Combo)
            });
            UnitTypeEdit.Size = new Size(181, 22);
            UnitTypeEdit.TabIndex = 2;
            // 
            // OkButton
            // 
            OkButton.Location = new Point(190, 3);
            OkButton.Name = "OkButton";
            OkButton.Size = new Size(75, 23);
            OkButton.TabIndex = 3;
            OkButton.Text = "OK";
            OkButton.Click += OkButton_Click;
            // 
            // CancelDialogButton
            // 
            CancelDialogButton.Location = new Point(271, 3);
            CancelDialogButton.Name = "CancelDialogButton";
            CancelDialogButton.Size = new Size(75, 23);
            CancelDialogButton.TabIndex = 4;
            CancelDialogButton.Text = "Cancel";
            CancelDialogButton.Click += CancelButton_Click;
            // 
            // actionPanel
            // 
            actionPanel.Controls.Add(OkButton);
            actionPanel.Controls.Add(CancelDialogButton);
            actionPanel.Dock = DockStyle.Bottom;
            actionPanel.Location = new Point(0, 42);
            actionPanel.Name = "actionPanel";
            actionPanel.Size = new Size(354, 33);
            actionPanel.TabIndex = 5;
            // 
            // unitPanel
            // 
            unitPanel.Controls.Add(UnitTypeLabel);
            unitPanel.Controls.Add(UnitTypeEdit);
            unitPanel.Dock = DockStyle.Fill;
            unitPanel.Location = new Point(0, 0);
            unitPanel.Name = "unitPanel";
            unitPanel.Size = new Size(354, 42);
            unitPanel.TabIndex = 6;
            // 
            // SingleUnitDialog
            // 
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(354, 75);
            Controls.Add(unitPanel);
            Controls.Add(actionPanel);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "SingleUnitDialog";
            Text = "Unit Type";
            VisibleChanged += SingleUnitDialog_VisibleChanged;
            ((ISupportInitialize)UnitTypeEdit.Properties).EndInit();
            actionPanel.ResumeLayout(false);
            unitPanel.ResumeLayout(false);
            unitPanel.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Minimal IPropertyControl holder whose SelectedObject is the KnownUnits object the
        /// bindings read and write; setting a value of another type throws InvalidCastException.
        /// </summary>
        private class PropertyParent : Control, IPropertyControl
        {
            private KnownUnits knownUnits;

            public object SelectedObject
            {
                get
                {
                    return knownUnits;
                }
                set
                {
                    knownUnits = (KnownUnits)value;
                }
            }

            public bool IsVisible => true;

            public PropertyParent()
            {
            }

            string IPropertyControl.Name { get => Name; set => Name = value; }
        }
    }
}
