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
    [XmlTypeAttribute(AnonymousType=true)]
    public partial class ConsolidationValuesTypeConsolidationValue {
        
        private int consolidatorField;
        
        private int consolidatedField;
        
        private double valueField;

        /// <remarks/>
        [XmlAttribute()]
        public int Consolidator {
            get {
                return this.consolidatorField;
            }
            set {
                this.consolidatorField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public int Consolidated {
            get {
                return this.consolidatedField;
            }
            set {
                this.consolidatedField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public double Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}
