using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Labelled numeric input (a spin editor).
    /// </summary>
    public class PanelTextNumericValue : LabelEditPanel
    {
        public PanelTextNumericValue() : this(null)
        {
        }

        public PanelTextNumericValue(string name) : base(new SpinEdit(), name)
        {
        }
    }
}
