using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Quarovan.Geo.Common.Standard
{
    /// <summary>
    /// Gives the text of a message key for a type, in the current language, from the embedded resources
    /// ending in "Translations.xml" of the type's assembly. A key without a text there gives the key
    /// itself, with a "Group::" prefix left out.
    /// </summary>
    public static class LocalizationManager
    {
        private static readonly Dictionary<Assembly, Dictionary<string, string[]>> translations =
            new Dictionary<Assembly, Dictionary<string, string[]>>();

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
            if (type != null && GetTable(type.Assembly).TryGetValue(key, out var texts))
            {
                return texts[(int) CurrentLanguage];
            }
            int separator = key.LastIndexOf("::", StringComparison.Ordinal);
            return separator >= 0 ? key.Substring(separator + 2) : key;
        }

        private static Dictionary<string, string[]> GetTable(Assembly assembly)
        {
            lock (translations)
            {
                if (!translations.TryGetValue(assembly, out var table))
                {
                    table = new Dictionary<string, string[]>();
                    foreach (var resourceName in assembly.GetManifestResourceNames().Where(name => name.EndsWith("Translations.xml")))
                    {
                        using (var stream = assembly.GetManifestResourceStream(resourceName))
                        {
                            var document = new XmlDocument();
                            document.Load(stream);
                            foreach (XmlElement element in document.GetElementsByTagName("Translation"))
                            {
                                table[element.GetAttribute("ID")] = new[] { element.GetAttribute("en-US"), element.GetAttribute("nl-NL") };
                            }
                        }
                    }
                    translations[assembly] = table;
                }
                return table;
            }
        }
    }

    public enum LanguageType
    {
        English,
        Dutch
    }
}
