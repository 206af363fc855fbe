/*
 * Lets the user pick the project's stability kernel type from a combo box in a property panel. The
 * constructor binds the label and combo box to SelectedStabilityKernelType of
 * DamProjectCalculationSpecification. Setting SelectedObject to a DamProjectData then makes that
 * project's calculation specification the binding source. Until that happens, IsVisible reports
 * false.
 */
using Quarovan.Dam.Data;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Quarovan.Dam.Forms
{
   public class StabilityKernelTypeSpecificationsControl : UserControl, IPropertyControl
   {
      private DamProjectData damProjectData;
      private DamProjectCalculationSpecification damProjectCalculationSpecification;
      private IContainer components;
      private LabelControl StabilityKernelLabel;
      private GroupControl StabilityKernelGroupControl;
      private ComboBoxEdit StabilityKernelTypeComboBox;

      public StabilityKernelTypeSpecificationsControl()
      {
         InitializeComponent();

         BindSupport.BindTextAndValue<DamProjectCalculationSpecification>(this, StabilityKernelLabel, StabilityKernelTypeComboBox, p => p.SelectedStabilityKernelType);

         // Called after InitializeComponent, once the right-anchored combo box has been added to
         // the control tree.
         FormsSupport.RepairRightAnchoredControls(this);
      }

      public object SelectedObject
      {
         get
         {
            return damProjectData;
         }
         set
         {
            // Values of any other type, including null, are ignored, so the previous project and
            // binding stay in place.
            if (value is DamProjectData)
            {
               damProjectData = (DamProjectData) value;
               damProjectCalculationSpecification = damProjectData.DamProjectCalculationSpecification;
               BindSupport.Assign(this, damProjectCalculationSpecification);
            }
         }
      }

      string IPropertyControl.Name
      {
         get
         {
            return Name;
         }
         set
         {
            Name = value;
         }
      }

      public bool IsVisible
      {
         get
         {
            // Becomes true only after a DamProjectData has been set.
            return damProjectData != null;
         }
      }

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
         StabilityKernelLabel = new LabelControl();
         StabilityKernelGroupControl = new GroupControl();
         StabilityKernelTypeComboBox = new ComboBoxEdit();
         ((ISupportInitialize) StabilityKernelGroupControl).BeginInit();
         StabilityKernelGroupControl.SuspendLayout();
         ((ISupportInitialize) StabilityKernelTypeComboBox.Properties).BeginInit();
         SuspendLayout();
         // 
         // StabilityKernelLabel
         // 
         StabilityKernelLabel.Location = new Point(9, 10);
         StabilityKernelLabel.Margin = new Padding(4);
         StabilityKernelLabel.Name = "StabilityKernelLabel";
         StabilityKernelLabel.Size = new Size(112, 16);
         StabilityKernelLabel.TabIndex = 8;
         StabilityKernelLabel.Text = "Stability kernel type";
         // 
         // StabilityKernelGroupControl
         // 
         StabilityKernelGroupControl.Controls.Add(StabilityKernelTypeComboBox);
         StabilityKernelGroupControl.Controls.Add(StabilityKernelLabel);
         StabilityKernelGroupControl.Dock = DockStyle.Fill;
         StabilityKernelGroupControl.Location = new Point(0, 0);
         StabilityKernelGroupControl.Margin = new Padding(4);
         StabilityKernelGroupControl.Name = "StabilityKernelGroupControl";
         StabilityKernelGroupControl.ShowCaption = false;
         StabilityKernelGroupControl.Size = new Size(290, 38);
         StabilityKernelGroupControl.TabIndex = 11;
         StabilityKernelGroupControl.Text = "groupControl1";
         // 
         // StabilityKernelTypeComboBox
         // 
         StabilityKernelTypeComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
         StabilityKernelTypeComboBox.Location = new Point(151, 6);
         StabilityKernelTypeComboBox.Margin = new Padding(4);
         StabilityKernelTypeComboBox.Name = "StabilityKernelTypeComboBox";
         StabilityKernelTypeComboBox.Properties.Buttons.AddRange(new EditorButton[]
         {
            new EditorButton(ButtonPredefines.Combo)
         });
         StabilityKernelTypeComboBox.Size = new Size(133, 22);
         StabilityKernelTypeComboBox.TabIndex = 9;
         // 
         // StabilityKernelTypeSpecificationsControl
         // 
         AutoScaleDimensions = new SizeF(8f, 16f);
         AutoScaleMode = AutoScaleMode.Font;
         Controls.Add(StabilityKernelGroupControl);
         Name = "StabilityKernelTypeSpecificationsControl";
         Size = new Size(290, 38);
         ((ISupportInitialize) StabilityKernelGroupControl).EndInit();
         StabilityKernelGroupControl.ResumeLayout(false);
         StabilityKernelGroupControl.PerformLayout();
         ((ISupportInitialize) StabilityKernelTypeComboBox.Properties).EndInit();
         ResumeLayout(false);
      }
   }
}
