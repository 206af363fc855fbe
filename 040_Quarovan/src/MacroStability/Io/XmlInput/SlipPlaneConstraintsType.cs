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
    public partial class SlipPlaneConstraintsType {
        
        private double slipPlaneMinDepthField;
        
        private double slipPlaneMinLengthField;
        
        private double xEntryMinField;
        
        private double xEntryMaxField;
        
        private double xExitMinField;
        
        private double xExitMaxField;

        /// <remarks/>
        public SlipPlaneConstraintsType() {
            this.slipPlaneMinDepthField = 0D;
            this.slipPlaneMinLengthField = 0D;
            this.xEntryMinField = System.Double.NaN;
            this.xEntryMaxField = System.Double.NaN;
            this.xExitMinField = System.Double.NaN;
            this.xExitMaxField = System.Double.NaN;
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(0D)]
        public double SlipPlaneMinDepth {
            get {
                return this.slipPlaneMinDepthField;
            }
            set {
                this.slipPlaneMinDepthField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(0D)]
        public double SlipPlaneMinLength {
            get {
                return this.slipPlaneMinLengthField;
            }
            set {
                this.slipPlaneMinLengthField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(System.Double.NaN)]
        public double XEntryMin {
            get {
                return this.xEntryMinField;
            }
            set {
                this.xEntryMinField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(System.Double.NaN)]
        public double XEntryMax {
            get {
                return this.xEntryMaxField;
            }
            set {
                this.xEntryMaxField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(System.Double.NaN)]
        public double XExitMin {
            get {
                return this.xExitMinField;
            }
            set {
                this.xExitMinField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(System.Double.NaN)]
        public double XExitMax {
            get {
                return this.xExitMaxField;
            }
            set {
                this.xExitMaxField = value;
            }
        }
    }
}
