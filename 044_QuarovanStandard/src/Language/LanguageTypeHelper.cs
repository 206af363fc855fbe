/*
 * Maps LanguageType values to full culture names and back, as extension methods. Only English and
 * Dutch are mapped. Any other value gives an empty string in one direction, and any other name
 * throws in the other.
 */
namespace Quarovan.Standard.Language
{
    using System;

    /// <summary>
    /// Helper class for <see cref="LanguageType"/>
    /// </summary>
    public static class LanguageTypeHelper
    {
        public const string EnglishString = "en-US";
        public const string DutchString = "nl-NL";

        public static string GetLanguageString(this LanguageType type)
        {
            switch (type)
            {
                case LanguageType.English:
                    return EnglishString;
                case LanguageType.Dutch:
                    return DutchString;
            }
            return string.Empty;
        }

        public static string GetShortLanguageString(this LanguageType type)
        {
            var fullString = GetLanguageString(type);
            // "nl-NL" gives "NL". An empty string has no hyphen, so index is -1 and Substring(0)
            // returns the empty string.
            var index = fullString.IndexOf("-", StringComparison.Ordinal);
            return fullString.Substring(index + 1);
        }

        public static LanguageType GetLanguageType(string id)
        {
            switch (id)
            {
                case EnglishString:
                    return LanguageType.English;
                case DutchString:
                    return LanguageType.Dutch;
                default:
                    // The match is exact and case-sensitive. Callers such as
                    // LanguageSupport.TryGetLanguageType catch this exception to detect unknown
                    // names.
                    throw new ArgumentException("no language type for id \"" + id + "\"");
            }
        }
    }
}
