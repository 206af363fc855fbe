namespace Quarovan.Standard.Forms.DExpress;

using DevExpress.XtraEditors.Controls;
using Quarovan.Standard.Language;

/// <summary>
/// Localizer that can translate Text in the SimpleButtons
/// (Ok-Cancel) so they can handled by the central localization service, too
/// </summary>
internal class CustomLocalizer : Localizer
{
    /// <summary>
    /// The enum name of the string id serves as the translation key, so button captions follow the
    /// central translations.
    /// </summary>
    public override string GetLocalizedString(StringId id)
    {
        return TranslateHelper.Translate(this, id.ToString());
    }
}
