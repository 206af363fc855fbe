using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Labelled choice from a list (enumerations, domain values).
    /// </summary>
    public class PanelTextComboBoxValue : LabelEditPanel
    {
        public PanelTextComboBoxValue() : this(null)
        {
        }

        public PanelTextComboBoxValue(string name) : base(new ComboBoxEdit(), name)
        {
        }
    }
}
