/*
 * Describes a named component with an optional Type, which is left out of the XML when empty, and
 * owns its response and input parameter lists.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Calculation
{
    public class Component
    {
        [XmlAttribute]
        [XmlOmit("")]
        public string Type { get; set; } = "";
        [XmlAttribute]
        public string Name { get; set; } = "";

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Both lists are get-only, so they are filled in place and never reassigned.
        /// </summary>
        public List<ResponseParameter> ResponseParameters { get; } = new List<ResponseParameter>();
        public List<InputParameter> InputParameters { get; } = new List<InputParameter>();

        public Component()
        { }
    }
}
