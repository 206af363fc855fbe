/*
 * Keeps one static table of translation entries by ID, filled from XML by a file name, a stream or
 * an embedded resource through TranslateInfoCollection. A later load replaces earlier entries that
 * have the same ID. GetText looks up an ID, dropping trailing hyphen segments until an entry
 * matches, then returns that entry's text for the culture's language, or its English text when the
 * culture maps to no known language. Libraries must be loaded before lookups find anything.
 */
namespace Quarovan.Standard.Language
{
    using System.Collections;
    using System.Globalization;
    using System;
    using System.IO;
    using System.Xml.Serialization;

    public class LanguageSupport
    {
        /// <summary>
        /// Non-generic table from ID to TranslateInfo, so every read needs a cast.
        /// </summary>
        private static readonly Hashtable fTable = new Hashtable();

        /// <summary>
        /// Set once when the type loads, from the culture of the thread that loads it. The
        /// one-argument GetText uses it.
        /// </summary>
        public static CultureInfo CurrentCulture { get; set; } = CultureInfo.CurrentCulture;

        public static void LoadLibrary(System.Reflection.Assembly assembly, string target)
        {
            // GetManifestResourceStream gives null for an unknown resource name, and the stream
            // overload then returns without loading.
            LoadLibrary(assembly.GetManifestResourceStream(target));
        }

        public static void LoadLibrary(string fileName)
        {
            fTable["iets"] = "iets";
            // The file stream is disposed here; the stream overload itself leaves the stream it
            // gets open.
            using (var stream = File.OpenRead(fileName))
            {
                LoadLibrary(stream);
            }
        }

        public static void LoadLibrary(Stream stream)
        {
            if (stream == null)
            {
                return;
            }

            // Because TranslateInfoCollection implements IXmlSerializable, Deserialize hands the
            // reading to its ReadXml.
            var xmlSerializer = new XmlSerializer(typeof(TranslateInfoCollection));
            foreach (var translateInfo in ((TranslateInfoCollection) xmlSerializer.Deserialize(stream)).Strings)
            {
                fTable[translateInfo.ID] = translateInfo;
            }
        }

        public static string GetText(string id)
        {
            return GetText(id, CurrentCulture);
        }

        /// <summary>
        /// Get the text for the given identifier corresponding to the given culture
        /// </summary>
        /// <param name="id">the identifier</param>
        /// <param name="culture">the culture</param>
        /// <returns></returns>
        public static string GetText(string id, CultureInfo culture)
        {
            var translateInfo = (TranslateInfo)fTable[id];
            // Example: a missing "menu-file-open" tries "menu-file" and then "menu". The loop
            // stops once no hyphen remains after the first character.
            while (translateInfo == null && id.IndexOf('-') > 0)
            {
                id = id.Substring(0, id.LastIndexOf('-'));
                translateInfo = (TranslateInfo)fTable[id];
            }
            if (translateInfo != null)
            {
                LanguageType languageType;
                if (!TryGetLanguageType(culture, out languageType))
                {
                    languageType = LanguageType.English;
                }
                // The TranslateInfo indexer throws KeyNotFoundException if the entry holds no text
                // for that language.
                return translateInfo[languageType];
            }
            // The id returned here is the trimmed one: "a-b" with no entries returns "a".
            return id;
        }

        /// <summary>
        /// Tries the full culture name, such as "nl-NL", and then the specific culture of the
        /// two-letter name. The helper only knows full names, so "nl" is tried as "nl-NL".
        /// </summary>
        private static bool TryGetLanguageType(CultureInfo culture, out LanguageType languageType)
        {
            // The culture name, for example "nl-NL", which is what GetLanguageType matches.
            var cultureAsString = culture.ToString();
            languageType = LanguageType.English;
            bool foundLanguage;
            try
            {
                languageType = LanguageTypeHelper.GetLanguageType(cultureAsString);
                foundLanguage = true;
            }
            catch (Exception)
            {
                foundLanguage = false;
            }

            if (!foundLanguage)
            {
                try
                {
                    cultureAsString = CultureInfo.CreateSpecificCulture(culture.TwoLetterISOLanguageName).ToString();
                }
                catch (Exception)
                {
                    // The bare two-letter name tried next is never a full name, so GetLanguageType
                    // throws on it and the result is false.
                    cultureAsString = culture.TwoLetterISOLanguageName;
                }
                try
                {
                    languageType = LanguageTypeHelper.GetLanguageType(cultureAsString);
                    foundLanguage = true;
                }
                catch (Exception)
                {
                    foundLanguage = false;
                }
            }

            // On false, languageType still holds English from the start.
            return foundLanguage;
        }
    }
}
