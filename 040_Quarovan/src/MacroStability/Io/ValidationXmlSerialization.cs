/*
 * Turns a validation output object into XML text in memory, using XmlSerializer for its declared
 * type.
 */
using System.IO;
using System.Xml.Serialization;
using Quarovan.MacroStability.Io.XmlValidationOutput;

namespace Quarovan.MacroStability.Io
{
    /// <summary>
    /// Writes validation output as xml.
    /// </summary>
    public static class ValidationXmlSerialization
    {
        public static string SaveValidationOutputAsXmlString(ValidationOutputType validationOutput)
        {
            var serializer = new XmlSerializer(typeof(ValidationOutputType));
            TextWriter writer = new StringWriter();
            serializer.Serialize(writer, validationOutput);
            // StringWriter.ToString returns all the text the serializer wrote, so the result is
            // the whole XML document.
            return writer.ToString();
        }
    }
}
