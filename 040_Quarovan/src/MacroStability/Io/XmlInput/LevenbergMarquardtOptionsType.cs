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
    public partial class LevenbergMarquardtOptionsType {
        
        private int iterationCountField;
        
        private double shiftField;
        
        private double driftGrantField;
        
        private int parameterCountField;
        
        private int variableCountField;

        /// <remarks/>
        public LevenbergMarquardtOptionsType() {
            this.iterationCountField = 100;
            this.shiftField = 0.0001;
            this.driftGrantField = 0.0001;
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(100)]
        public int IterationCount {
            get {
                return this.iterationCountField;
            }
            set {
                this.iterationCountField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(0.0001)]
        public double Shift {
            get {
                return this.shiftField;
            }
            set {
                this.shiftField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(0.0001)]
        public double DriftGrant {
            get {
                return this.driftGrantField;
            }
            set {
                this.driftGrantField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public int ParameterCount {
            get {
                return this.parameterCountField;
            }
            set {
                this.parameterCountField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public int VariableCount {
            get {
                return this.variableCountField;
            }
            set {
                this.variableCountField = value;
            }
        }
    }
}
