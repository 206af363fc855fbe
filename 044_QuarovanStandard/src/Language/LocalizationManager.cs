/*
 * Keeps translations per assembly. They are loaded lazily from embedded resources ending in
 * "Translations.xml" the first time a type from that assembly is asked about. Each assembly has a
 * lookup dictionary by ID and a list that keeps the order of loading and adding, which is the
 * order used for saving. An unknown ID met during lookup is added with placeholder texts and the
 * assembly is marked dirty, so SaveTranslationFiles can write it to XML and clear the mark.
 * CurrentLanguage chooses which text lookups return.
 */
namespace Quarovan.Standard.Language
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Xml;

    /// <summary>
    /// The LocalizationManager keeps track of the translation dictionaries and
    /// is able to give a translated text.
    /// </summary>
    public class LocalizationManager
    {
        public const LanguageType DefaultLanguage = LanguageType.English;
        /// <summary>
        /// Must agree with currentCultureInfo; the CurrentLanguage setter changes both together.
        /// </summary>
        private static LanguageType currentLanguageType = LanguageType.English;

        private static CultureInfo currentCultureInfo =
            new CultureInfo(LanguageTypeHelper.GetLanguageString(LanguageType.English));

        private static readonly Dictionary<Assembly, Dictionary<string, TranslateInfo>> translations =
            new Dictionary<Assembly, Dictionary<string, TranslateInfo>>();

        private static readonly Dictionary<Assembly, List<TranslateInfo>> translationLists =
            new Dictionary<Assembly, List<TranslateInfo>>();

        public static event EventHandler<EventArgs> CultureChanged;

        private static readonly List<Assembly> dirtyAssemblies = new List<Assembly>();

        public static LanguageType CurrentLanguage
        {
            get => currentLanguageType;
            set
            {
                // CultureChanged is raised only when something actually changes, with a null
                // sender because the event is static.
                if (value != currentLanguageType || currentCultureInfo == null)
                {
                    currentLanguageType = value;
                    currentCultureInfo = new CultureInfo(LanguageTypeHelper.GetLanguageString(value));
                    CultureChanged?.Invoke(null, new EventArgs());
                }
            }
        }

        public static CultureInfo CurrentCultureInfo
        {
            get => currentCultureInfo;
            set
            {
                // value.Name must be exactly "en-US" or "nl-NL". Any other name throws
                // ArgumentException and the current language stays as it was.
                CurrentLanguage = LanguageTypeHelper.GetLanguageType(value.Name);
            }
        }


        /// <summary>
        /// True from the first UpdateTranslation until SaveTranslationFiles runs.
        /// </summary>
        public static bool HasNewTranslations => dirtyAssemblies.Count > 0;


        public static bool HasTranslatedText(Type type, string id)
        {
            if (type == null)
            {
                return false;
            }
            var assembly = type.Assembly;
            // Lazy first use. CreateTables runs first because LoadDictionary adds entries to both
            // tables.
            if (!translations.ContainsKey(assembly))
            {
                CreateTables(assembly);
                LoadLanguage(assembly);
            }
            return translations[assembly].ContainsKey(id);
        }

        public static string GetTranslatedText(Type type, string id)
        {
            if (type == null || string.IsNullOrEmpty(id))
            {
                return id;
            }
            var assembly = type.Assembly;
            if (!translations.ContainsKey(assembly))
            {
                CreateTables(assembly);
                LoadLanguage(assembly);
            }
            if (translations[assembly].ContainsKey(id))
            {
                // Entries from LoadDictionary and UpdateTranslation hold a text for every
                // LanguageType, so this index finds one.
                return translations[assembly][id][currentLanguageType];
            }
            if (!id.Equals(""))
            {
                // Example: an unknown "Save" is stored with English "Save" and Dutch "NL-Save",
                // and the assembly is marked dirty. This call still returns "Save"; later Dutch
                // lookups return "NL-Save".
                UpdateTranslation(type, id, id);
            }
            return id;
        }


        public static string GetTranslatedText(object targetObject, string id)
        {
            if (targetObject != null)
            {
                return GetTranslatedText(targetObject.GetType(), id);
            }
            return id;

        }

        public static void UpdateTranslation(Type type, string identifier, string english)
        {
            if (!translations.ContainsKey(type.Assembly))
            {
                CreateTables(type.Assembly);
                LoadLanguage(type.Assembly);
            }

            // New ID: English gets the given text, and every other language gets short code + "-"
            // + English, such as "NL-Open".
            if (!translations[type.Assembly].ContainsKey(identifier))
            {
                var translateInfo = new TranslateInfo { ID = identifier };

                foreach (LanguageType languageType in Enum.GetValues(typeof(LanguageType)))
                {
                    if (languageType == LanguageType.English)
                    {
                        translateInfo[languageType] = english;
                    }
                    else
                    {
                        translateInfo[languageType] = LanguageTypeHelper.GetShortLanguageString(languageType) + "-" +
                                                     english;
                    }
                }
                translations[type.Assembly][identifier] = translateInfo;
                translationLists[type.Assembly].Add(translateInfo);
            }
            else
            {
                // Existing ID: English is always replaced. Each other language is only rebuilt
                // when its text is missing, empty, or already equals the new placeholder.
                var translateInfo = translations[type.Assembly][identifier];

                foreach (LanguageType languageType in Enum.GetValues(typeof(LanguageType)))
                {
                    if (languageType == LanguageType.English)
                    {
                        translateInfo[languageType] = english;
                    }
                    else
                    {
                        string previousTranslatedText;
                        try
                        {
                            // The indexer throws when no text is stored, and that case is treated
                            // like an empty text.
                            previousTranslatedText = translateInfo[languageType];
                        }
                        catch (KeyNotFoundException)
                        {
                            previousTranslatedText = null;
                        }
                        var shortLanguageString = LanguageTypeHelper.GetShortLanguageString(languageType) + "-";
                        var shortText = shortLanguageString + english;
                        // With English set to "Open": an empty text or "NL-Open" becomes
                        // "NL-Open", "Openen" is kept, and "NL-Opn" is left untouched.
                        if (string.IsNullOrEmpty(previousTranslatedText) || previousTranslatedText == shortText)
                        {
                            translateInfo[languageType] = shortLanguageString + english;
                        }
                        else
                        {
                            if (!previousTranslatedText.StartsWith(shortLanguageString))
                            {
                                translateInfo[languageType] = previousTranslatedText;
                            }
                        }
                    }
                }
            }

            // The assembly is marked dirty in both branches, even when no text changed.
            if (!dirtyAssemblies.Contains(type.Assembly))
            {
                dirtyAssemblies.Add(type.Assembly);
            }
        }

        /// <summary>
        /// Changes only existing entries of assemblies that are already loaded, and does not mark
        /// the assembly dirty. It is therefore saved only after an UpdateTranslation on the same
        /// assembly.
        /// </summary>
        public static void OverrideTranslation(Type type, string identifier, LanguageType languageType, string translation)
        {
            if (translations.ContainsKey(type.Assembly))
            {
                if (translations[type.Assembly].ContainsKey(identifier))
                {
                    translations[type.Assembly][identifier][languageType] = translation;
                }
            }
        }

        public static void SaveTranslationFiles(string directory)
        {
            foreach (var assembly in dirtyAssemblies)
            {
                // Example: ".../Foo.dll" becomes "Foo.Translations.xml" inside directory. Replace
                // acts on every occurrence of ".dll" or ".exe" in the path.
                string translationFileName = assembly.Location
                    .Replace(".dll", ".Translations.xml")
                    .Replace(".exe",".Translations.xml");

                // LastIndexOf gives -1 when there is no separator, and -1 + 1 keeps the whole
                // name.
                translationFileName = translationFileName.Substring(translationFileName.LastIndexOf(Path.DirectorySeparatorChar)+1);

                SaveDictionary(assembly, Path.Combine(directory, translationFileName));
            }

            // Reached only if every save succeeded. An exception leaves all assemblies marked
            // dirty.
            dirtyAssemblies.Clear();
        }

        private static void LoadLanguage(Assembly assembly)
        {
            // A resource counts when its name ends in "Translations.xml". Each match is merged
            // into the same tables.
            foreach (var resourceName in assembly.GetManifestResourceNames().Where(res => res.EndsWith("Translations.xml")))
            {
                var translationFile = assembly.GetManifestResourceStream(resourceName);
                LoadDictionary(assembly, translationFile);
            }
        }

        /// <summary>
        /// Attributes are looked up by full language names such as "nl-NL"; languages without an
        /// attribute get the placeholder texts that UpdateTranslation creates. An ID that appears
        /// again replaces the entry in the lookup but is added to the save list a second time.
        /// </summary>
        private static void LoadDictionary(Assembly assembly, Stream translatedXmlFilePath)
        {
            CreateTables(assembly);
            var languageTable = translations[assembly];
            var reader = XmlReader.Create(translatedXmlFilePath);
            var xmlFile = new XmlDocument();
            xmlFile.Load(reader);
            xmlFile.Normalize();
            foreach (XmlNode node in xmlFile.GetElementsByTagName("Translation"))
            {
                if (node.Attributes == null)
                {
                    // A Translation element without an ID attribute fails on the next line with a
                    // NullReferenceException.
                    throw new ArgumentException("node has no attributes");
                }
                var id = node.Attributes["ID"].Value;
                var translationInfo = new TranslateInfo {ID = id};
                foreach (LanguageType languageType in Enum.GetValues(typeof(LanguageType)))
                {
                    var languageString = LanguageTypeHelper.GetLanguageString(languageType);
                    var translation = node.Attributes[languageString]?.Value;
                    if (translation != null)
                    {
                        translationInfo[languageType] = translation;
                    }
                    else
                    {
                        // Example: ID="Save" with en-US="Save file" gives Dutch "NL-Save file".
                        // Without en-US, English is "Save" and Dutch is "NL-Save".
                        var english = node.Attributes[LanguageTypeHelper.GetLanguageString(LanguageType.English)]?.Value ?? id;
                        translationInfo[languageType] = languageType == LanguageType.English ? english :
                            LanguageTypeHelper.GetShortLanguageString(languageType) + "-" + english;
                    }
                }
                languageTable[id] = translationInfo;
                translationLists[assembly].Add(translationInfo);
            }
            reader.Close();
            translations[assembly] = languageTable;
        }


        /// <summary>
        /// Writes every entry with all language attributes.
        /// </summary>
        private static void SaveDictionary(Assembly assembly, string fileName)
        {
            var xmlFile = new XmlDocument();
            var declarationNode = xmlFile.CreateXmlDeclaration("1.0", null, null);
            xmlFile.AppendChild(declarationNode);
            var xmlRoot = xmlFile.CreateElement("Translations");
            xmlFile.AppendChild(xmlRoot);
            foreach (var translateInfo in translationLists[assembly])
            {
                XmlElement translationXmlNode = xmlFile.CreateElement("Translation");
                translationXmlNode.SetAttribute("ID", translateInfo.ID);
                foreach (LanguageType languageType in Enum.GetValues(typeof(LanguageType)))
                {
                    var languageString = LanguageTypeHelper.GetLanguageString(languageType);
                    translationXmlNode.SetAttribute(languageString, translateInfo[languageType]);
                }
                xmlRoot.AppendChild(translationXmlNode);
            }
            // Overwrites any existing file of that name.
            xmlFile.Save(fileName);
        }

        /// <summary>
        /// Creates the tables.
        /// </summary>
        private static void CreateTables(Assembly assembly)
        {
            // Returns early when the tables already exist, so repeat calls never drop loaded
            // entries, and the two dictionaries always gain their keys together.
            if (translations.ContainsKey(assembly))
            {
                return;
            }
            translations[assembly] = new Dictionary<string, TranslateInfo>();
            translationLists[assembly] = new List<TranslateInfo>();
        }
    }
}
