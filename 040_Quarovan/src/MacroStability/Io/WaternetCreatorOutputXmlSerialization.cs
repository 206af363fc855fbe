/*
 * Turns a waternet creator output object, with its waternet and messages, into XML text in memory
 * via XmlSerializer.
 */
using System.IO;
using System.Xml.Serialization;
using Quarovan.MacroStability.Io.XmlWaternetCreatorOutput;

namespace Quarovan.MacroStability.Io
{
    /// <summary>
    /// Writes waternet creator output as xml.
    /// </summary>
    public static class WaternetCreatorOutputXmlSerialization
    {
        public static string SaveWaternetCreatorOutputAsXmlString(WaternetCreatorOutputType waternetCreatorOutput)
        {
            var serializer = new XmlSerializer(typeof(WaternetCreatorOutputType));
            // Serializing into a StringWriter makes the XML declaration read utf-16.
            TextWriter writer = new StringWriter();
            serializer.Serialize(writer, waternetCreatorOutput);
            return writer.ToString();
        }
    }
}
