/*
 * A combo box entry that keeps the untranslated Text as its key, while ToString returns the
 * translated text shown to the user.
 */
namespace Quarovan.Standard.Forms.DExpress;

public class ComboBoxDisplayItem(string text, string translatedText)
{
    protected string TranslatedText = translatedText;

    public string Text { get; } = text;

    public override string ToString()
    {
        return TranslatedText;
    }
}
