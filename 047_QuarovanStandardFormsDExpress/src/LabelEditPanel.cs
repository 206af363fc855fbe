using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// A label on the left and an editor on the right, as in <see cref="PanelTextStringValue"/>; the
    /// child controls are named after the panel so several panels on one form get distinct names.
    /// </summary>
    public abstract class LabelEditPanel : UserControl, ILabelEditControl
    {
        private readonly LabelControl labelControl = new LabelControl { Location = new Point(3, 6), Size = new Size(25, 13), Text = "Label" };

        protected LabelEditPanel(Control editControl, string name)
        {
            EditControl = editControl;
            editControl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            editControl.Location = new Point(145, 3);
            editControl.Size = new Size(75, 20);
            Controls.Add(editControl);
            Controls.Add(labelControl);
            Size = new Size(220, 26);
            if (!string.IsNullOrEmpty(name))
            {
                Name = name;
                labelControl.Name = "labelControl" + name;
                editControl.Name = "editControl" + name;
            }
        }

        public Control LabelControl => labelControl;
        public Control EditControl { get; }
    }
}
