using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Quarovan.MacroStability.Io.XmlInput
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BeeSwarmAlgorithmOptionsType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GeneticAlgorithmOptionsType))]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public abstract partial class AlgorithmOptionsBaseType {
        
        private int eliteCountField;
        
        private int seedField;

        /// <remarks/>
        public AlgorithmOptionsBaseType() {
            this.eliteCountField = 2;
            this.seedField = 1;
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(2)]
        public int EliteCount {
            get {
                return this.eliteCountField;
            }
            set {
                this.eliteCountField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(1)]
        public int Seed {
            get {
                return this.seedField;
            }
            set {
                this.seedField = value;
            }
        }
    }
}
