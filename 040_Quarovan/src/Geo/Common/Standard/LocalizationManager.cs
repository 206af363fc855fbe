using System;

namespace Quarovan.Geo.Common.Standard
{
    /// <summary>
    /// Gives the text of a message key for a type. No translation tables are shipped with this library,
    /// so the text is the key itself, with a "Group::" prefix left out.
    /// </summary>
    public static class LocalizationManager
    {
        /// <summary>
        /// The language texts are asked in.
        /// </summary>
        public static LanguageType CurrentLanguage { get; set; } = LanguageType.English;

        public static string GetTranslatedText(object source, string key)
        {
            return GetTranslatedText(source?.GetType(), key);
        }

        public static string GetTranslatedText(Type type, string key)
        {
            if (key == null)
            {
                return null;
            }
            int separator = key.LastIndexOf("::", StringComparison.Ordinal);
            return separator >= 0 ? key.Substring(separator + 2) : key;
        }
    }

    public enum LanguageType
    {
        English,
        Dutch
    }
}
