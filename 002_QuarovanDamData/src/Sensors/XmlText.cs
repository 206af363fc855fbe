using System.IO;
using System.Xml.Serialization;

namespace Quarovan.Dam.Data.Sensors
{
    /// <summary>
    /// Writes the sensor configuration objects to XML text and reads them back.
    /// </summary>
    internal static class XmlText
    {
        public static string Serialize<T>(T value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static T Deserialize<T>(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T) new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
