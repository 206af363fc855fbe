/*
 * Translates texts per assembly. The first time a type from an assembly is queried, its embedded
 * resources ending in 'Translations.xml' are loaded, and each entry is kept both in a dictionary
 * by id and in a list in insertion order. Looking up an unknown id registers it through
 * UpdateTranslation and marks the assembly dirty. SaveTranslationFiles later writes each dirty
 * assembly's list in the XML layout that LoadDictionary reads. A single static language setting
 * applies to every lookup and raises CultureChanged when it changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Language
{
    internal class LocalizationManager
    {
        public const LanguageType DefaultLanguage = LanguageType.English;

        private static LanguageType currentLanguageType = DefaultLanguage;
        /// <summary>
        /// The CurrentLanguage setter keeps this field in step with currentLanguageType, building
        /// the culture from the language string.
        /// </summary>
        private static CultureInfo currentCultureInfo = new CultureInfo(LanguageTypeHelper.GetLanguageString(DefaultLanguage));

        /// <summary>
        /// An assembly counts as loaded once it has a key here, so each public lookup calls
        /// CreateTables and LoadLanguage when the key is missing.
        /// </summary>
        private static readonly Dictionary<Assembly, Dictionary<string, TranslateInfo>> translations = new Dictionary<Assembly, Dictionary<string, TranslateInfo>>();
        /// <summary>
        /// Holds the same entries as translations, in the order they were added. SaveDictionary
        /// writes from this list, so an id appears once per Add.
        /// </summary>
        private static readonly Dictionary<Assembly, List<TranslateInfo>> translationLists = new Dictionary<Assembly, List<TranslateInfo>>();
        /// <summary>
        /// Assemblies with an entry added or updated by UpdateTranslation since the last save;
        /// OverrideTranslation does not add to it.
        /// </summary>
        private static readonly List<Assembly> dirtyAssemblies = new List<Assembly>();
        public static event EventHandler<EventArgs> CultureChanged;

        public static LanguageType CurrentLanguage
        {
            get
            {
                return currentLanguageType;
            }
            set
            {
                // The culture is also rebuilt when the culture field is null. Setting the current
                // language again otherwise does nothing and raises no event. Handlers receive a
                // null sender.
                if (value != currentLanguageType || currentCultureInfo == null)
                {
                    currentLanguageType = value;
                    currentCultureInfo = new CultureInfo(LanguageTypeHelper.GetLanguageString(value));
                    if (CultureChanged != null)
                    {
                        CultureChanged(null, new EventArgs());
                    }
                }
            }
        }

        public static CultureInfo CurrentCultureInfo
        {
            get { return currentCultureInfo; }
            // Goes through CurrentLanguage, so the event fires. The outcome depends on
            // LanguageTypeHelper accepting value.Name.
            set { CurrentLanguage = LanguageTypeHelper.GetLanguageType(value.Name); }
        }

        public static bool HasNewTranslations
        {
            get { return dirtyAssemblies.Count > 0; }
        }

        public static bool HasTranslatedText(Type type, string id)
        {
            if (type == null)
            {
                return false;
            }
            Assembly assembly = type.Assembly;
            if (!translations.ContainsKey(assembly))
            {
                CreateTables(assembly);
                LoadLanguage(assembly);
            }
            // Only reports whether the id is known; unlike GetTranslatedText it never registers a
            // missing id.
            return translations[assembly].ContainsKey(id);
        }

        public static string GetTranslatedText(Type type, string id)
        {
            if (type == null || string.IsNullOrEmpty(id))
            {
                return id;
            }
            Assembly assembly = type.Assembly;
            if (!translations.ContainsKey(assembly))
            {
                CreateTables(assembly);
                LoadLanguage(assembly);
            }
            if (translations[assembly].ContainsKey(id))
            {
                // Uses the static current language, not the thread culture.
                return translations[assembly][id][currentLanguageType];
            }
            if (!id.Equals(""))
            {
                // An unknown id is registered with itself as the English text, so the caller gets
                // the id back now and the assembly is marked for saving.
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

        /// <summary>
        /// Creates or refreshes the entry for identifier, with english as the default-language
        /// text. A new entry gets a placeholder for each other language: the short language string,
        /// '-', then the English text. For an existing entry, the English text is replaced, an
        /// empty text or one equal to the new placeholder gets the placeholder, and a text without
        /// the language prefix is kept. The assembly is marked dirty in every case.
        /// </summary>
        public static void UpdateTranslation(Type type, string identifier, string english)
        {
            if (!translations.ContainsKey(type.Assembly))
            {
                CreateTables(type.Assembly);
                LoadLanguage(type.Assembly);
            }
            if (!translations[type.Assembly].ContainsKey(identifier))
            {
                var translateInfo = new TranslateInfo
                {
                    ID = identifier
                };
                foreach (LanguageType languageType in Enum.GetValues(typeof(LanguageType)))
                {
                    if (languageType == DefaultLanguage)
                    {
                        translateInfo[languageType] = english;
                    }
                    else
                    {
                        translateInfo[languageType] = LanguageTypeHelper.GetShortLanguageString(languageType) + "-" + english;
                    }
                }
                translations[type.Assembly][identifier] = translateInfo;
                // Also appended to the ordered list, so the new entry is saved.
                translationLists[type.Assembly].Add(translateInfo);
            }
            else
            {
                TranslateInfo existingInfo = translations[type.Assembly][identifier];
                foreach (LanguageType languageType in Enum.GetValues(typeof(LanguageType)))
                {
                    if (languageType == DefaultLanguage)
                    {
                        existingInfo[languageType] = english;
                    }
                    else
                    {
                        string current = existingInfo[languageType];
                        string prefix = LanguageTypeHelper.GetShortLanguageString(languageType) + "-";
                        string defaultText = prefix + english;
                        if (string.IsNullOrEmpty(current) || (current == defaultText))
                        {
                            existingInfo[languageType] = prefix + english;
                        }
                        else if (!current.StartsWith(prefix))
                        {
                            existingInfo[languageType] = current;
                        }
                    }
                }
            }
            if (!dirtyAssemblies.Contains(type.Assembly))
            {
                dirtyAssemblies.Add(type.Assembly);
            }
        }

        public static void OverrideTranslation(Type type, string identifier, LanguageType languageType, string translation)
        {
            // Does nothing when the assembly is not loaded or the id is unknown. It neither loads
            // the assembly nor marks it dirty, so the change is saved only if the assembly is
            // dirty for another reason.
            if (translations.ContainsKey(type.Assembly) && translations[type.Assembly].ContainsKey(identifier))
            {
                TranslateInfo translateInfo = translations[type.Assembly][identifier];
                translateInfo[languageType] = translation;
            }
        }

        public static void SaveTranslationFiles(string directory)
        {
            foreach (Assembly assembly  in dirtyAssemblies)
            {
                // Example: an assembly Foo.dll in any folder gives 'Foo.Translations.xml' inside
                // directory. The name ends with the resource suffix that LoadLanguage looks for.
                string fileName = assembly.Location.Replace(".dll", ".Translations.xml").Replace(".exe", ".Translations.xml");
                fileName = fileName.Substring(fileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);
                SaveDictionary(assembly, System.IO.Path.Combine(directory, fileName));
            }
            // Runs only after every file is written, so if a save throws, the dirty list is left
            // as it was.
            dirtyAssemblies.Clear();
        }

        private static void LoadLanguage(Assembly assembly)
        {
            var names= assembly.GetManifestResourceNames();
            // All matching resources are merged into the same tables, and a later resource
            // replaces an earlier dictionary entry with the same id.
            var namesSeek = names.Where(res => res.EndsWith("Translations.xml"));
            foreach (string s in namesSeek)
            {
                Stream stream = assembly.GetManifestResourceStream(s);
                LoadDictionary(assembly, stream);
            }
            
        }

        private static void LoadDictionary(Assembly assembly, Stream translatedXmlFilePath)
        {
            // Does nothing when the tables exist, as they do when called from LoadLanguage.
            CreateTables(assembly);
            Dictionary<string, TranslateInfo> dictionary = translations[assembly];
            XmlReader reader = XmlReader.Create(translatedXmlFilePath);
            var document = new XmlDocument();
            document.Load(reader);
            document.Normalize();
            // Translation elements are collected from anywhere in the document; the root element's
            // name is not checked.
            XmlNodeList elementsByTagName = document.GetElementsByTagName("Translation");
            foreach (XmlNode node in elementsByTagName)
            {
                if (node.Attributes == null)
                {
                    throw new ArgumentException("node has no attributes");
                }
                // The ID becomes the dictionary key and, when there is no English attribute, also
                // the English text.
                XmlAttribute idAttribute = node.Attributes["ID"];
                string value = idAttribute.Value;
                var translateInfo = new TranslateInfo
                {
                    ID = value
                };
                XmlAttribute englishAttribute = node.Attributes[LanguageTypeHelper.GetLanguageString(DefaultLanguage)];
                string english = englishAttribute != null ? englishAttribute.Value : value;
                foreach (LanguageType type in Enum.GetValues(typeof(LanguageType)))
                {
                    XmlAttribute languageAttribute = node.Attributes[LanguageTypeHelper.GetLanguageString(type)];
                    string text = languageAttribute != null ? languageAttribute.Value : null;
                    if (text != null)
                    {
                        translateInfo[type] = text;
                    }
                    else
                    {
                        translateInfo[type] = type == DefaultLanguage ? english : LanguageTypeHelper.GetShortLanguageString(type) + "-" + english;
                    }
                }
                // A repeated id replaces the dictionary entry but is still appended to the list,
                // so both copies are saved.
                dictionary[value] = translateInfo;
                // Missing language attributes get the same placeholder texts that
                // UpdateTranslation creates.
                translationLists[assembly].Add(translateInfo);
            }
            reader.Close();
            translations[assembly] = dictionary;
        }

        /// <summary>
        /// Writes one Translation element per list entry, with an ID attribute and one attribute
        /// per LanguageType named by its language string. This matches the layout LoadDictionary
        /// reads back. An existing file is overwritten.
        /// </summary>
        private static void SaveDictionary(Assembly assembly, string fileName)
        {
            var document = new XmlDocument();
            XmlDeclaration newChild = document.CreateXmlDeclaration("1.0", null, null);
            document.AppendChild(newChild);
            XmlElement element = document.CreateElement("Translations");
            document.AppendChild(element);
            foreach (TranslateInfo info in translationLists[assembly])
            {
                XmlElement translationElement = document.CreateElement("Translation");
                translationElement.SetAttribute("ID", info.ID);
                foreach (LanguageType type in Enum.GetValues(typeof(LanguageType)))
                {
                    string languageString = LanguageTypeHelper.GetLanguageString(type);
                    translationElement.SetAttribute(languageString, info[type]);
                }
                element.AppendChild(translationElement);
            }
            document.Save(fileName);
        }

        /// <summary>
        /// Creates both tables together, so translations and translationLists always have the same
        /// assembly keys.
        /// </summary>
        private static void CreateTables(Assembly assembly)
        {
            if (translations.ContainsKey(assembly))
            {
                return;
            }
            translations[assembly] = new Dictionary<string, TranslateInfo>();
            translationLists[assembly] = new List<TranslateInfo>();
        }
    }

    [XmlNoKey]
    internal class TranslateInfo
    {
        /// <summary>
        /// LoadDictionary and UpdateTranslation fill every LanguageType. TranslateInfoCollection
        /// fills only the languages present as attributes, and the getter throws
        /// KeyNotFoundException for a language that was never set.
        /// </summary>
        private readonly Dictionary<LanguageType, string> languageTable = new Dictionary<LanguageType, string>();
        /// <summary>
        /// Backing field of ID; starts empty.
        /// </summary>
        private string languageType = "";

        public string ID
        {
            get { return languageType; }
            set { languageType = value; }
        }

        public string this[LanguageType language]
        {
            get { return languageTable[language]; }
            set { languageTable[language] = value; }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }
    }

    /// <summary>
    /// XmlSerializer hands reading to ReadXml because the class implements IXmlSerializable.
    /// </summary>
    [XmlRoot("Strings")]
    internal class TranslateInfoCollection : IXmlSerializable
    {
        private List<TranslateInfo> fStrings = new List<TranslateInfo>();

        [XmlArrayItem("String", typeof(TranslateInfo))]
        public List<TranslateInfo> Strings
        {
            get { return fStrings; }
        }

        #region IXmlSerializable Members

        /// <summary>
        /// Loads the element at the reader position into a document and turns each child element,
        /// whatever its name, into a TranslateInfo. The ID attribute sets the id, and each other
        /// attribute name is mapped to a LanguageType by LanguageTypeHelper.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            var document = new XmlDocument();
            document.Load(reader);
            XmlElement documentElement = document.DocumentElement;
            if (documentElement == null)
            {
                return;
            }

            foreach (XmlElement stringElement in documentElement.ChildNodes.OfType<XmlElement>())
            {
                var translateInfo = new TranslateInfo();
                foreach (XmlAttribute attribute in stringElement.Attributes)
                {
                    if (attribute.Name == "ID")
                    {
                        translateInfo.ID = attribute.Value;
                    }
                    else
                    {
                        LanguageType languageType = LanguageTypeHelper.GetLanguageType(attribute.Name);
                        translateInfo[languageType] = attribute.Value;
                    }
                }

                fStrings.Add(translateInfo);
            }

        }

        public XmlSchema GetSchema()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void WriteXml(XmlWriter writer)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
