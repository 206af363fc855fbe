using System.IO;
using System.Xml.Serialization;
using Quarovan.MacroStability.Reliability.Data;
using Quarovan.MacroStability.Reliability.Io.XmlInput;
using Quarovan.MacroStability.Reliability.Io.XmlOutput;

namespace Quarovan.MacroStability.Reliability.Io
{
    /// <summary>
    /// A serializer of <see cref="ReliabilityModel"/> instances to and from XML.
    /// </summary>
    public class ReliabilityXmlSerialization
    {
        /// <summary>
        /// The fileversion of the format as used in this code. 
        /// When loading files, unsupported versions will generate errors.
        /// </summary>
        public const int FileVersion = 100;

        /// <summary>
        /// The extension of the Reliability MacroStability input XML format.
        /// </summary>
        public const string extensionSrkx = ".srkx";

        /// <summary>
        /// Saves the input xml to file.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="reliabilityInput">The reliability input.</param>
        public static void SaveInputAsXmlFile(string filename, ReliabilityInputType reliabilityInput)
        {
            // A new serializer is built on every call; the type's XML mapping comes from the
            // attributes on ReliabilityInputType.
            var serializer = new XmlSerializer(typeof(ReliabilityInputType));
            // StreamWriter creates the file, or overwrites an existing one, and writes UTF-8.
            TextWriter textWriter = new StreamWriter(filename);
            serializer.Serialize(textWriter, reliabilityInput);
            // Close flushes the buffered text; until then the file may be incomplete.
            textWriter.Close();
        }

        /// <summary>
        /// Loads the input xml from file.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns></returns>
        public static ReliabilityInputType LoadInputFromXmlFile(string filename)
        {
            var serializer = new XmlSerializer(typeof(ReliabilityInputType));
            // FileMode.Open requires the file to exist and throws FileNotFoundException otherwise.
            FileStream fileStream = new FileStream(filename, FileMode.Open);
            // Malformed or mismatched XML makes Deserialize throw InvalidOperationException.
            // FileVersion is not checked here.
            var reliabilityInput = (ReliabilityInputType) serializer.Deserialize(fileStream);
            fileStream.Close();
            return reliabilityInput;
        }

        /// <summary>
        /// Saves the input xml to string.
        /// </summary>
        /// <param name="reliabilityInput">The reliability input.</param>
        /// <returns></returns>
        public static string SaveInputAsXmlString(ReliabilityInputType reliabilityInput)
        {
            var serializer = new XmlSerializer(typeof(ReliabilityInputType));
            TextWriter textWriter = new StringWriter();
            serializer.Serialize(textWriter, reliabilityInput);
            // A StringWriter reports UTF-16, so the XML declaration in the returned string names
            // utf-16.
            return textWriter.ToString();
        }

        /// <summary>
        /// Loads the input xml from string.
        /// </summary>
        /// <param name="xmlString">The XML string.</param>
        /// <returns></returns>
        public static ReliabilityInputType LoadInputFromXmlString(string xmlString)
        {
            var serializer = new XmlSerializer(typeof(ReliabilityInputType));
            StringReader textWriter = new StringReader(xmlString);
            // The reader is over a string, so only the XML content matters and not the encoding
            // named in its declaration.
            return (ReliabilityInputType)serializer.Deserialize(textWriter);
        }

        /// <summary>
        /// Saves the output xml to file.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="reliabilityOutput">The reliability output.</param>
        public static void SaveOutputAsXmlFile(string filename, ReliabilityOutputType reliabilityOutput)
        {
            var serializer = new XmlSerializer(typeof(ReliabilityOutputType));
            TextWriter textWriter = new StreamWriter(filename);
            serializer.Serialize(textWriter, reliabilityOutput);
            textWriter.Close();
        }

        /// <summary>
        /// Loads the output xml from file.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns></returns>
        public static ReliabilityOutputType LoadOutputFromXmlFile(string filename)
        {
            var serializer = new XmlSerializer(typeof(ReliabilityOutputType));
            // Throws if the file does not exist, just like loading input.
            FileStream fileStream = new FileStream(filename, FileMode.Open);
            var reliabilityOutput = (ReliabilityOutputType) serializer.Deserialize(fileStream);
            fileStream.Close();
            return reliabilityOutput;
        }

        /// <summary>
        /// Saves the output xml to string.
        /// </summary>
        /// <param name="reliabilityOutput">The reliability output.</param>
        /// <returns></returns>
        public static string SaveOutputAsXmlString(ReliabilityOutputType reliabilityOutput)
        {
            var serializer = new XmlSerializer(typeof(ReliabilityOutputType));
            TextWriter textWriter = new StringWriter();
            serializer.Serialize(textWriter, reliabilityOutput);
            return textWriter.ToString();
        }

        /// <summary>
        /// Loads the output xml from string.
        /// </summary>
        /// <param name="outputXml">The output XML string.</param>
        /// <returns></returns>
        public static ReliabilityOutputType LoadOutputFromXmlString(string outputXml)
        {
            var serializer = new XmlSerializer(typeof(ReliabilityOutputType));
            StringReader textWriter = new StringReader(outputXml);
            return (ReliabilityOutputType) serializer.Deserialize(textWriter);
        }
    }
}
