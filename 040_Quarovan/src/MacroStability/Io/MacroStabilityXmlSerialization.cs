using Quarovan.MacroStability.Io.XmlInput;
using Quarovan.MacroStability.Io.XmlOutput;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Quarovan.MacroStability.Io
{
    /// <summary>
    /// Serialization and deserialization for the stability input and output models
    /// </summary>
    public static class MacroStabilityXmlSerialization
    {

        /// <summary>
        /// File version constant; nothing in this class reads or writes it.
        /// </summary>
        public const int fileVersion = 100;
        public const string extensionSkx = ".skx";


        #region Input

        /// <summary>
        /// Serializes the stability input file
        /// </summary>
        /// <param name="filename">The filename to which we must serialize</param>
        /// <param name="fullInputModel">The input model</param>
        public static void SaveInputAsXmlFile(
            string filename, FullInputModelType fullInputModel)
        {
            // The writer is not closed if Serialize throws, leaving the file handle open.
            XmlSerializer serializer = new XmlSerializer(typeof(FullInputModelType));
            TextWriter writer = new StreamWriter(filename);
            serializer.Serialize(writer, fullInputModel);
            writer.Close();
        }

        /// <summary>
        /// Deserializes the stability input file
        /// </summary>
        /// <param name="filename">The filename from which we deserialize</param>
        /// <returns>The stability input model</returns>
        public static FullInputModelType LoadInputFromXmlFile(
            string filename)
        {
            var serializer = new XmlSerializer(typeof(FullInputModelType));
            // FileMode.Open throws when the file does not exist.
            var readFileStream = new FileStream(filename, FileMode.Open);
            // Every reader uses the restricted settings so documents with DTDs are refused and no
            // external entities get loaded.
            var fullInputModel = (FullInputModelType)serializer.Deserialize(XmlReader.Create(readFileStream, CreateSafeReaderSettings()));
            readFileStream.Close();
            return fullInputModel;
        }

        /// <summary>
        /// Serializes the input to xml. {added for gui and usage in exeDsSimple}
        /// </summary>
        /// <param name="fullInputModel">the input</param>
        /// <returns>a string with the xml</returns>
        public static string SaveInputAsXmlString(FullInputModelType fullInputModel)
        {
            var serializer = new XmlSerializer(typeof(FullInputModelType));

            // StringWriter output is UTF-16, so the XML declaration states that encoding.
            TextWriter writer = new StringWriter();
            serializer.Serialize(writer, fullInputModel);
            return writer.ToString();
        }

        /// <summary>
        /// Deserializes input from xml string. {added for gui and usage in exeDsSimple}
        /// </summary>
        /// <param name="xmlString">xml string</param>
        /// <returns>a FullInputModelType object</returns>
        public static FullInputModelType LoadInputFromXmlString(string xmlString)
        {
            var serializer = new XmlSerializer(typeof(FullInputModelType));

            // A null string throws here; callers such as the constructor check for empty input
            // first.
            var stringReader = new StringReader(xmlString);
            var fullInputModel = (FullInputModelType)serializer.Deserialize(XmlReader.Create(stringReader, CreateSafeReaderSettings()));

            return fullInputModel;
        }

        #endregion Input

        #region Output

        public static void SaveOutputAsXmlFile(string filename, FullOutputModelType output)
        {
            var serializer = new XmlSerializer(typeof(FullOutputModelType));
            TextWriter writer = new StreamWriter(filename);
            serializer.Serialize(writer, output);
            writer.Close();
        }

        public static FullOutputModelType LoadOutputFromXmlFile(string filename)
        {
            var serializer = new XmlSerializer(typeof(FullOutputModelType));
            var readFileStream = new FileStream(filename, FileMode.Open);
            var output = (FullOutputModelType)serializer.Deserialize(XmlReader.Create(readFileStream, CreateSafeReaderSettings()));
            readFileStream.Close();
            return output;
        }
        public static string SaveOutputAsXmlString(FullOutputModelType output)
        {
            var serializer = new XmlSerializer(typeof(FullOutputModelType));

            TextWriter writer = new StringWriter();
            serializer.Serialize(writer, output);
            return writer.ToString();
        }

        public static FullOutputModelType LoadOutputFromXmlString(string outputXml)
        {
            var serializer = new XmlSerializer(typeof(FullOutputModelType));

            var stringReader = new StringReader(outputXml);
            var output = (FullOutputModelType)serializer.Deserialize(XmlReader.Create(stringReader, CreateSafeReaderSettings()));

            return output;
        }

        #endregion Output

        /// <summary>
        /// DTDs are prohibited and the resolver is null, so no external resources are fetched while
        /// reading.
        /// </summary>
        private static XmlReaderSettings CreateSafeReaderSettings()
        {
            return new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Prohibit,
                XmlResolver = null
            };
        }
    }
}
