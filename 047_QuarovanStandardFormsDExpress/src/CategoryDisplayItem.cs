/*
 * A combo box item whose translated display text can be replaced after construction through the
 * write-only TranlatedText property.
 */
namespace Quarovan.Standard.Forms.DExpress;

public class CategoryDisplayItem(string text, string translatedText) : ComboBoxDisplayItem(text, translatedText)
{
    public string TranlatedText
    {
        set { TranslatedText = value; }
    }
}
