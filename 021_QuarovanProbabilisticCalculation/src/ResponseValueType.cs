/*
 * Holds a named response value and its failure settings, with every property serialized as an XML
 * attribute.
 */
using System.Xml.Serialization;

namespace Quarovan.Probabilistic.Calculation
{
    public class ResponseValueType
    {
        [XmlAttribute]
        public string Name { get; set; } = "";

        /// <summary>
        /// XmlSerializer needs this parameterless constructor; Name then stays an empty string.
        /// </summary>
        public ResponseValueType()
        {
        }

        public ResponseValueType(string name)
        {
            Name = name;
        }

        [XmlAttribute]
        public FailureEnum FailsWhen { get; set; }

        [XmlAttribute]
        public FailureEnum InternalFailsWhen { get; set; }

        [XmlAttribute]
        public double InternalResistance { get; set; }
    }
}
