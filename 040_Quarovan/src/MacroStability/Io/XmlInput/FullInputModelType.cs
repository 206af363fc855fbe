using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Quarovan.MacroStability.Io.XmlInput
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlRootAttribute("FullInputModel", Namespace="", IsNullable=false)]
    public partial class FullInputModelType {
        
        private VersionInfoType versionInfoField;
        
        private StabilityInputType stabilityModelField;
        
        private PreprocessingInputType preprocessingInputField;

        /// <remarks/>
        public VersionInfoType VersionInfo {
            get {
                return this.versionInfoField;
            }
            set {
                this.versionInfoField = value;
            }
        }

        /// <remarks/>
        public StabilityInputType StabilityModel {
            get {
                return this.stabilityModelField;
            }
            set {
                this.stabilityModelField = value;
            }
        }

        /// <remarks/>
        public PreprocessingInputType PreprocessingInput {
            get {
                return this.preprocessingInputField;
            }
            set {
                this.preprocessingInputField = value;
            }
        }
    }
}
