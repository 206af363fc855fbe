/*
 * Holds one key/value pair that is written as two XML attributes, with both parts defaulting to
 * empty strings and printed as key=value.
 */
using System.Xml.Serialization;
using Quarovan.Probabilistic;

namespace Quarovan.Probabilistic.Calculation
{
    [Quarovan.Standard.Attributes.XmlNoKeyAttribute]
    public class Argument
    {
        [XmlAttribute]
        public string Key { get; set; } = "";

        [XmlAttribute]
        public string Value { get; set; } = "";

        public Argument()
        { }

        /// <summary>
        /// Stores both strings as given, so passing null replaces the empty default.
        /// </summary>
        public Argument(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public override string ToString()
        {
            return Key + "=" + Value;
        }
    }
}
