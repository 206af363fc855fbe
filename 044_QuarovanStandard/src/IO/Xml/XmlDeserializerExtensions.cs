using System.Xml;

namespace Quarovan.Standard.IO.Xml
{
    /// <summary>
    /// Reading back without naming the type: it is taken from the root element's type attribute,
    /// as XmlSerializer writes it.
    /// </summary>
    public static class XmlDeserializerExtensions
    {
        public static object XmlDeserializeFromString(this XmlDeserializer deserializer, string xml)
        {
            var document = new XmlDocument();
            document.LoadXml(xml);
            var type = XmlDeserializer.FindType(document.DocumentElement.GetAttribute(XmlSerializer.TypeAttribute));
            return deserializer.XmlDeserializeFromString(xml, type);
        }
    }
}
