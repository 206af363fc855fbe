/*
 * Converts LanguageType values to and from culture-style strings such as "nl-NL", and extracts the
 * part after the dash.
 */
using System;

namespace Quarovan.Standard.Language
{
    internal static class LanguageTypeHelper
    {
        public const string EnglishString = "en-US";
        public const string DutchString = "nl-NL";

        public static string GetLanguageString(this LanguageType type)
        {
            switch (type)
            {
                case LanguageType.Dutch:
                    return DutchString;
                case LanguageType.English:
                    return EnglishString;
            }

            // Enum values without a case fall through to the empty string.
            return string.Empty;
        }

        public static string GetShortLanguageString(this LanguageType type)
        {
            string aString = type.GetLanguageString();
            // Returns the part after the dash: for "nl-NL" the dash sits at index 2, so
            // Substring(3) gives "NL".
            int index = aString.IndexOf("-", StringComparison.Ordinal);
            return aString.Substring(index + 1);
        }

        public static LanguageType GetLanguageType(string id)
        {
            // Matching is exact and case-sensitive, so "en-us" throws.
            switch (id)
            {
                case EnglishString:
                    return LanguageType.English;
                case DutchString:
                    return LanguageType.Dutch;
                default:
                    throw new ArgumentException("no language type for id \"" + id + "\"");
            }
        }
    }
}
