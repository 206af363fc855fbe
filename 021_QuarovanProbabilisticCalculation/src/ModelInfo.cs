using System.Collections.Generic;
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Model information
    /// </summary>
    [XmlNoKey]
    public class ModelInfo
    {
        #region Properties

        /// <summary>
        /// Name of the model, usually an identifier for the GUI
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; } = "";

        /// <summary>
        /// Description of the model
        /// </summary>
        [XmlAttribute]
        [XmlOmit("")]
        public string Description { get; set; } = "";

        /// <summary>
        ///  Maximum number of concurrent processes
        /// </summary>
        [XmlAttribute]
        public int MaxProcesses{ get; set; } = int.MaxValue;

        /// <summary>
        /// Create treats Components[0] and its first response parameter as the default place for
        /// limit state value types.
        /// </summary>
        public List<Component> Components { get; } = new List<Component>();

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor to create ModelInfo
        /// </summary>
        public ModelInfo()
        {
        }

        /// <summary>
        /// Constructor to create ModelInfo
        /// </summary>
        /// <param name="name">Name of the model</param>
        /// <param name="description">Description of the model</param>
        public ModelInfo(string name, string description)
        {
            Name = name;
            Description = description;
        }

        #endregion

        /// <summary>
        /// If set to true the model is hidden for a user to select in the model
        /// list the GUI shows when selecting a model.
        /// </summary>
        [XmlIgnore]
        public bool Hidden { get; set; } = false;

        /// <summary>
        /// The estimated memory usage per process of this model.
        /// This number affects the maximum number of processes that the probabilistic framework will launch for this model.
        /// Make sure this number is in the ballpark as setting it too low will cause memory exceptions.
        /// </summary>
        [XmlIgnore]
        public int EstimatedMemoryUsage { get; set; } = 0;

        /// <summary>
        /// Creates the default component and response parameter only when they are missing, then
        /// appends the value type to the first ones. Repeated calls add more value types under the
        /// same parameter.
        /// </summary>
        public void Create(ResponseValueType limitStateFunction)
        {
            if (Components.Count == 0)
            {
                Components.Add(new Component {Name = "Component"});
            }

            if (Components[0].ResponseParameters.Count == 0)
            {
                Components[0].ResponseParameters.Add(new ResponseParameter
                {
                    Name = "Failure mechanism"
                });
            }

            Components[0].ResponseParameters[0].ResponseValueTypes.Add(limitStateFunction);
        }
    }
}
