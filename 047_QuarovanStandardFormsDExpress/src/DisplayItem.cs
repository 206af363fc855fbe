/*
 * Wraps an enum value for display lists. ToString gives its translated label, equality and the
 * hash follow the wrapped value, and IsLicensed asks LicenseManager whether the value's required
 * licence is allowed. The label is looked up by the field's TranslationAttribute ID, or by the
 * value's name when the field has none.
 */
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;

namespace Quarovan.Standard.Forms.DExpress;

public class DisplayItem(System.Enum value) : System.IComparable
{
    private readonly System.Enum value = value;

    public object Value
    {
        get { return value; }
    }

    /// <summary>
    /// Whether the granted licence allows the wrapped enum value (a null value is always allowed).
    /// </summary>
    public bool IsLicensed()
    {
        return value == null || LicenseManager.IsAllowed(LicenseManager.GetRequiredLicense(value));
    }

    #region Overrides

    /// <summary>
    /// Two DisplayItems are equal when their values are equal or both are null. A bare enum equal
    /// to the wrapped value also counts as equal, so items can be matched against enums. Any other
    /// object gives false.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj is DisplayItem)
        {
            var type = obj as DisplayItem;
            if (value == null && type.value == null)
            {
                return true;
            }

            if (value == null || type.value == null)
            {
                return false;
            }

            return value.Equals(type.value);
        }
        if (obj is System.Enum)
        {
            return value != null && value.Equals(obj);
        }
        return false;
    }

    public override int GetHashCode()
    {
        if (value != null)
        {
            return value.GetHashCode();
        }
        return 0;
    }

    public override string ToString()
    {
        return GetLabel(value);
    }

    #endregion

    /// <summary>
    /// Orders items by the wrapped enums through Enum.CompareTo. obj must be a DisplayItem, and
    /// both items must wrap the same enum type.
    /// </summary>
    public int CompareTo(object obj)
    {
        return value.CompareTo(((DisplayItem) obj).value);
    }

    private static string GetLabel(System.Enum value)
    {
        if (value == null)
            return "";
        var type = value.GetType();
        // A value with no named field, such as combined flags or an undefined number, gets an
        // empty label.
        var fi = type.GetField(value.ToString());
        if (fi == null)
            return "";

        var translationID = value.ToString();

        if (fi.IsDefined(typeof(TranslationAttribute), true))
        {
            var translation = (TranslationAttribute)fi.GetCustomAttributes(typeof(TranslationAttribute), true)[0];
            translationID = translation.ID;
        }

        var translatedLabel = LocalizationManager.GetTranslatedText(value, translationID);

        // When the current language is English and the LabelAttribute name differs from the
        // translated text, the translation store is updated with the attribute name. The label
        // returned is still the one read before that update.
        if (fi.IsDefined(typeof(LabelAttribute), true))
        {
            var staticLabel = (LabelAttribute)fi.GetCustomAttributes(typeof(LabelAttribute), true)[0];
            if (LocalizationManager.CurrentLanguage == LanguageType.English)
            {
                var englishLabel = staticLabel.Name;
                if (!staticLabel.Name.Equals(translatedLabel))
                {
                    LocalizationManager.UpdateTranslation(value.GetType(), value.ToString(), englishLabel);
                }
            }
        }
        return translatedLabel;
    }
}
