/*
 * Holds one translation ID and one text per LanguageType. Reading a language with no stored text
 * throws KeyNotFoundException from the dictionary; setting a text replaces any earlier one.
 */
namespace Quarovan.Standard.Language
{
    using System.Collections.Generic;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using Attributes;

    /// <summary>
    /// Container for translations
    /// </summary>
    [XmlNoKey]
    public class TranslateInfo
    {
        private readonly Dictionary<LanguageType, string> languageTable = new Dictionary<LanguageType, string>();

        public string ID { get; set; } = "";

        public string this[LanguageType language]
        {
            get => languageTable[language];
            set => languageTable[language] = value;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }
    }
}
