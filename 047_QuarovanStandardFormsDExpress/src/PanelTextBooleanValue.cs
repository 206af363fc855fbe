using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Labelled check box for a yes/no value.
    /// </summary>
    public class PanelTextBooleanValue : LabelEditPanel
    {
        public PanelTextBooleanValue() : this(null)
        {
        }

        public PanelTextBooleanValue(string name) : base(new CheckEdit(), name)
        {
        }
    }
}
