/*
 * Lets any object translate an ID against its own type's assembly through LocalizationManager.
 */
namespace Quarovan.Standard.Language
{
    public static class TranslateHelper
    {
        public static string Translate(this object anObject, string id)
        {
            return LocalizationManager.GetTranslatedText(anObject.GetType(), id);
        }
    }
}
