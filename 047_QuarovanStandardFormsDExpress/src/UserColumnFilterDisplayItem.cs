/*
 * Subclasses ComboBoxDisplayItem with no state of its own; the constructor passes text and
 * translatedText unchanged to the base.
 */
using DevExpress.XtraEditors.Repository;

namespace Quarovan.Standard.Forms.DExpress
{
    public class UserColumnFilterDisplayItem : ComboBoxDisplayItem
    {
        public UserColumnFilterDisplayItem(string text, string translatedText) : base(text, translatedText) { }
    }
}
