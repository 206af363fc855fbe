using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Quarovan.MacroStability.Reliability.Io.XmlOutput
{
    [GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class ReliabilityOutputType
    {
        private VersionInfoType versionInfoField;

        private ConvergenceInfoType convergenceInfoField;

        private DesignPointType designPointField;

        private MessagesTypeMessage[] messagesField;

        private double waterLevelField;

        private double betaField;

        private double probabilityFailureField;

        public VersionInfoType VersionInfo
        {
            get { return this.versionInfoField; }
            set { this.versionInfoField = value; }
        }

        public ConvergenceInfoType ConvergenceInfo
        {
            get { return this.convergenceInfoField; }
            set { this.convergenceInfoField = value; }
        }

        public DesignPointType DesignPoint
        {
            get { return this.designPointField; }
            set { this.designPointField = value; }
        }

        [XmlArrayItemAttribute("Message", IsNullable = false)]
        public MessagesTypeMessage[] Messages
        {
            get { return this.messagesField; }
            set { this.messagesField = value; }
        }

        [XmlAttributeAttribute()]
        public double WaterLevel
        {
            get { return this.waterLevelField; }
            set { this.waterLevelField = value; }
        }

        [XmlAttributeAttribute()]
        public double Beta
        {
            get { return this.betaField; }
            set { this.betaField = value; }
        }

        [XmlAttributeAttribute()]
        public double ProbabilityFailure
        {
            get { return this.probabilityFailureField; }
            set { this.probabilityFailureField = value; }
        }
    }
}
