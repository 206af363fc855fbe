/*
 * Looks up translated text by the object's runtime type and an id.
 */
namespace Quarovan.Standard.Language
{
    internal static class TranslateHelper
    {
        public static string Translate(this object anObject, string id)
        {
            return LocalizationManager.GetTranslatedText(anObject.GetType(), id);
        }
    }
}
