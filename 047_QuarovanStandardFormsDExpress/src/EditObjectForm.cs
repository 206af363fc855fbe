using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// The panel of the "edit values" dialog of a grid: one labelled editor per value kind of
    /// <see cref="EditObject"/>; the binding shows only the editors its edit type uses.
    /// </summary>
    public class EditObjectForm : UserControl
    {
        private readonly TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };

        public EditObjectForm()
        {
            Name = "EditObjectForm";
            Size = new System.Drawing.Size(300, 120);
            Controls.Add(table);
            AddRow("Operation", new ComboBoxEdit());
            AddRow("NumericValue", new SpinEdit());
            AddRow("TextValue", new TextEdit());
            AddRow("ColorValue", new ColorEdit());
            AddRow("EnumeratedValue", new ComboBoxEdit());
            AddRow("BooleanValue", new CheckEdit());
        }

        private void AddRow(string property, Control editor)
        {
            var label = new LabelControl { Name = property + "Label", Text = property };
            editor.Name = property + "Edit";
            editor.Dock = DockStyle.Fill;
            table.Controls.Add(label);
            table.Controls.Add(editor);
            BindSupport.BindTextAndValue(this, label, editor, typeof(EditObject), property);
        }
    }
}
