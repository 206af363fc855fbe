using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Labelled link to another object; the link text names it.
    /// </summary>
    public class PanelTextLinkValue : LabelEditPanel
    {
        public PanelTextLinkValue() : this(null)
        {
        }

        public PanelTextLinkValue(string name) : base(new HyperLinkEdit(), name)
        {
        }
    }
}
