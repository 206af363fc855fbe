using Quarovan.Standard.Attributes;
using Quarovan.Standard.Logging;
using System.Xml.Serialization;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// The options from a settings file
    /// </summary>
    [XmlNoKey]
    public class OptionInfo
    {
        /// <summary>
        /// The file where the evaluations will be written to.
        /// </summary>
        public string EvaluationsFile { get; set; } = string.Empty;

        /// <summary>
        /// The maximum parallel runs that can be performed at once.
        /// </summary>
        [XmlAttribute]
        public int MaxParallelThreads { get; set; } = 1;

        /// <summary>
        /// Indicates if all model results need to be saved
        /// </summary>
        [XmlAttribute]
        public bool SaveAllModelResults { get; set; }

        /// <summary>
        /// Indicates if all input needed to create a Mapgen or Slidemat *.dag files
        /// is saved.
        /// This is currently supported by the HRD model only.
        /// </summary>
        [XmlAttribute]
        public bool SaveAllCoraInput { get; set; }

        /// <summary>
        /// Indicates whether the input files will be saved for the failed cases.
        /// </summary>
        [XmlAttribute]
        public bool SaveInputFilesFailedCases { get; set; } = true;

        /// <summary>
        /// Indicates whether the result of the model will be saved for the failed cases.
        /// </summary>
        [XmlAttribute]
        public bool SaveModelResultsFailedCases { get; set; } = true;

        /// <summary>
        /// The file where the logging will be written to.
        /// </summary>
        [XmlAttribute]
        public string LogFile { get; set; } = string.Empty;

        /// <summary>
        /// Defines which log messages will be written.
        /// </summary>
        [XmlAttribute]
        public LogMessageType Verbosity { get; set; } = LogMessageType.Info;
    }
}
