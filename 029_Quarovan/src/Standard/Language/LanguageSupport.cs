/*
 * Keeps a process-wide table of translated strings loaded from XML and looks texts up by id for a
 * culture. Every LoadLibrary overload ends in the Stream version. It deserializes a
 * TranslateInfoCollection and stores each entry under its ID, and a later load replaces an earlier
 * entry with the same ID. GetText falls back to shorter ids and to English, and returns an id when
 * nothing matches.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;
using System.Xml.Schema;

namespace Quarovan.Standard.Language
{
    internal class LanguageSupport
    {
        /// <summary>
        /// Starts as the thread culture at type initialization and changes only when set here; it
        /// is independent of LocalizationManager's culture.
        /// </summary>
        public static CultureInfo CurrentCulture
        {
            get { return fCurrentCulture; }
            set { fCurrentCulture = value; }
        }

        public static void LoadLibrary(Assembly assembly, string target)
        {
            // A resource name that does not exist gives a null stream, which the Stream overload
            // ignores.
            LoadLibrary(assembly.GetManifestResourceStream(target));
        }
        public static void LoadLibrary(string fileName)
        {
            fTable["iets"] = "iets";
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
            var xmlSerializer = new XmlSerializer(typeof(TranslateInfoCollection));
            var infos = (TranslateInfoCollection)xmlSerializer.Deserialize(stream);

            foreach (TranslateInfo info in infos.Strings)
            {
                fTable[info.ID] = info;
            }
        }

        public static string GetText(string id)
        {
            return GetText(id, CurrentCulture);
        }

        public static string GetText(string id, CultureInfo culture)
        {
            // The Hashtable returns null for an unknown key, and that drives the fallback. Each
            // pass drops the last '-' segment, so 'Save-Button-Tip' tries 'Save-Button' and then
            // 'Save'. A '-' only at position 0 ends the loop.
            var translateInfo = (TranslateInfo)fTable[id];
            while ((translateInfo == null) && (id.IndexOf('-') > 0))
            {
                id = id.Substring(0, id.LastIndexOf('-'));
                translateInfo = (TranslateInfo)fTable[id];
            }
            if (translateInfo != null)
            {
                LanguageType language;
                if (!TryGetLanguageType(culture, out language))
                {
                    language = LanguageType.English;
                }
                // The TranslateInfo indexer reads a Dictionary, so it throws when the chosen
                // language was not among the attributes in the loaded XML.
                return translateInfo[language];
            }

            // When nothing matched, the returned id is the one left after stripping: 'A-B' with
            // neither key loaded returns 'A'.
            return id;
        }

        /// <summary>
        /// Tries the full culture name (for example "nl-NL") first, then the specific culture of the
        /// two-letter name ("nl" as "nl-NL"). English is the result when both fail.
        /// </summary>
        private static bool TryGetLanguageType(CultureInfo culture, out LanguageType languageType)
        {
            string languageString = culture.ToString();
            languageType = LanguageType.English;
            bool succeeded = false;
            try
            {
                languageType = LanguageTypeHelper.GetLanguageType(languageString);
                succeeded = true;
            }
            catch (Exception)
            {
                // Any exception from GetLanguageType counts as the culture not being recognised.
                succeeded = false;
            }

            if (!succeeded)
            {
                try
                {
                    languageString = CultureInfo.CreateSpecificCulture(culture.TwoLetterISOLanguageName).ToString();
                    languageType = LanguageTypeHelper.GetLanguageType(languageString);
                    succeeded = true;
                }
                catch (Exception)
                {
                    succeeded = false;
                }
            }

            return succeeded;
        }

        private static CultureInfo fCurrentCulture = System.Globalization.CultureInfo.CurrentCulture;
        private static readonly Hashtable fTable = new Hashtable();
    }
}
