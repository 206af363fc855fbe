/*
 * Replaces the DevExpress dock manager strings with translations from TranslateHelper, looked up
 * by the name of each DockManagerStringId.
 */
namespace Quarovan.Standard.Forms.DExpress;

using DevExpress.XtraBars.Docking;
using Quarovan.Standard.Language;

public class CustomDockManagerResXLocalizer : DockManagerResXLocalizer
{
    public override string GetLocalizedString(DockManagerStringId id)
    {
        return TranslateHelper.Translate(this, id.ToString());
    }
}
