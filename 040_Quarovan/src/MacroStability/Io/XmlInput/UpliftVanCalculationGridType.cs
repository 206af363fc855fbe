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
    public partial class UpliftVanCalculationGridType {
        
        private CalculationGridType leftGridField;
        
        private CalculationGridType rightGridField;
        
        private double[] tangentLinesField;

        /// <remarks/>
        public CalculationGridType LeftGrid {
            get {
                return this.leftGridField;
            }
            set {
                this.leftGridField = value;
            }
        }

        /// <remarks/>
        public CalculationGridType RightGrid {
            get {
                return this.rightGridField;
            }
            set {
                this.rightGridField = value;
            }
        }

        /// <remarks/>
        [XmlArrayItemAttribute("BoundaryHeight", IsNullable=false)]
        public double[] TangentLines {
            get {
                return this.tangentLinesField;
            }
            set {
                this.tangentLinesField = value;
            }
        }
    }
}
