using System;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// The class holding all request information
    /// </summary>
    [XmlNoKey]
    public class RequestInfo
    {
        /// <summary>
        /// Gets or sets the Model.
        /// </summary>
        [XmlAttribute]
        public string Model { get; set; } = "";

        /// <summary>
        /// Gets or sets the RequestType.
        /// </summary>
        [XmlAttribute]
        public RequestType RequestType { get; set; } = RequestType.RunEngine;

        /// <summary>
        /// Gets or sets the ProxyBuilder.
        /// </summary>
        [XmlAttribute]
        public ProxyType ProxyBuilder { get; set; }
    }

    /// <summary>
    /// The description of one model response: its name, unit and the value types it provides.
    /// </summary>
    public class ResponseParameter
    {
        #region Overrides of Object

        /// <summary>
        /// Returning Name lets lists and drop-downs display the parameter by its name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        #endregion

        /// <summary>
        /// Gets the Response Value Types.
        /// </summary>
        public System.Collections.Generic.List<ResponseValueType> ResponseValueTypes { get; } = new System.Collections.Generic.List<ResponseValueType>();

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; } = "";

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        [XmlAttribute, XmlOmit("")]
        public string Description { get; set; } = "";

        /// <summary>
        /// Gets or sets the Unit.
        /// </summary>
        [XmlAttribute]
        public string Unit { get; set; } = "";
    }
}
