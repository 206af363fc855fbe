using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Quarovan.DamEngine.Io.XmlInput;
using Quarovan.DamEngine.Io.XmlOutput;

namespace Quarovan.DamEngine.Io
{
    /// <summary>
    /// Serialization and deserialization of the engine input and output as XML strings.
    /// </summary>
    public static class DamXmlSerialization
    {
        /// <summary>
        /// Serializes the engine input to an XML string (UTF-16 declaration, as StringWriter gives).
        /// </summary>
        public static string SaveInputAsXmlString(Input input)
        {
            return Save(typeof(Input), input);
        }

        /// <summary>
        /// Deserializes the engine input from an XML string.
        /// </summary>
        public static Input LoadInputFromXmlString(string xmlString)
        {
            return (Input) Load(typeof(Input), xmlString);
        }

        /// <summary>
        /// Serializes the engine output to an XML string.
        /// </summary>
        public static string SaveOutputAsXmlString(Output output)
        {
            return Save(typeof(Output), output);
        }

        /// <summary>
        /// Deserializes the engine output from an XML string.
        /// </summary>
        public static Output LoadOutputFromXmlString(string xmlString)
        {
            return (Output) Load(typeof(Output), xmlString);
        }

        private static string Save(System.Type type, object value)
        {
            var writer = new StringWriter();
            new XmlSerializer(type).Serialize(writer, value);
            return writer.ToString();
        }

        /// <summary>
        /// DTDs are prohibited and the resolver is null, so no external resources are fetched while
        /// reading.
        /// </summary>
        private static object Load(System.Type type, string xmlString)
        {
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (var reader = XmlReader.Create(new StringReader(xmlString), settings))
            {
                return new XmlSerializer(type).Deserialize(reader);
            }
        }
    }
}
