namespace Quarovan.MacroStability.Io.XmlOutput {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("FullOutputModel", Namespace="", IsNullable=false)]
    public partial class FullOutputModelType {

        private VersionInfoType versionInfoField;

        private StabilityOutputType stabilityOutputField;

        private PreprocessingOutputType preprocessingOutputField;

        public VersionInfoType VersionInfo {
            get { return this.versionInfoField; }
            set { this.versionInfoField = value; }
        }
        public StabilityOutputType StabilityOutput {
            get { return this.stabilityOutputField; }
            set { this.stabilityOutputField = value; }
        }
        public PreprocessingOutputType PreprocessingOutput {
            get { return this.preprocessingOutputField; }
            set { this.preprocessingOutputField = value; }
        }
    }
}
