/*
 * Reads an XML document whose root holds one element per translation and turns each element's
 * attributes into a TranslateInfo. The ID attribute becomes the identifier, and every other
 * attribute name must be a full culture name that LanguageTypeHelper knows. Only reading is
 * implemented; GetSchema and WriteXml throw.
 */
namespace Quarovan.Standard.Language
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [XmlRoot("Strings")]
    public class TranslateInfoCollection : IXmlSerializable
    {
        [XmlArrayItem("String", typeof(TranslateInfo))]
        public List<TranslateInfo> Strings { get; } = new List<TranslateInfo>();

        public void ReadXml(XmlReader reader)
        {
            var document = new XmlDocument();
            document.Load(reader);
            var root = document.DocumentElement;
            if (root == null)
            {
                return;
            }
            // Non-element children such as comments and text are skipped. Element names are not
            // checked, so every child element counts.
            foreach (XmlNode node in root.ChildNodes)
            {
                var child = node as XmlElement;
                if (child == null)
                {
                    continue;
                }
                var info = new TranslateInfo();
                foreach (XmlAttribute attribute in child.Attributes)
                {
                    if (attribute.Name == "ID")
                    {
                        info.ID = attribute.Value;
                    }
                    else
                    {
                        // An attribute such as "de-DE" throws ArgumentException, which stops the
                        // whole read.
                        var language = LanguageTypeHelper.GetLanguageType(attribute.Name);
                        info[language] = attribute.Value;
                    }
                }
                Strings.Add(info);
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
    }
}
