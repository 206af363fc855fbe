namespace Quarovan.MacroStability.Reliability.Io.XmlOutput {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DesignPointType {
        
        private MinimumSafetyCurveBaseType minimumSafetyCurveField;
        
        private AlphaType[] alphasField;
        
        private DesignPointTypeBishopReliabilitySlipPlanes bishopReliabilitySlipPlanesField;
        
        private DesignPointTypeUpliftVanReliabilitySlipPlanes upliftVanReliabilitySlipPlanesField;

        private DesignPointTypeSpencerReliabilitySlipPlanes spencerReliabilitySlipPlanesField;

        /// <remarks/>
        public MinimumSafetyCurveBaseType MinimumSafetyCurve {
            get {
                return this.minimumSafetyCurveField;
            }
            set {
                this.minimumSafetyCurveField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Alpha", IsNullable=false)]
        public AlphaType[] Alphas {
            get {
                return this.alphasField;
            }
            set {
                this.alphasField = value;
            }
        }
        
        /// <remarks/>
        public DesignPointTypeBishopReliabilitySlipPlanes BishopReliabilitySlipPlanes {
            get {
                return this.bishopReliabilitySlipPlanesField;
            }
            set {
                this.bishopReliabilitySlipPlanesField = value;
            }
        }
        
        /// <remarks/>
        public DesignPointTypeUpliftVanReliabilitySlipPlanes UpliftVanReliabilitySlipPlanes {
            get {
                return this.upliftVanReliabilitySlipPlanesField;
            }
            set {
                this.upliftVanReliabilitySlipPlanesField = value;
            }
        }

        /// <remarks/>
        public DesignPointTypeSpencerReliabilitySlipPlanes SpencerReliabilitySlipPlanes
        {
            get
            {
                return this.spencerReliabilitySlipPlanesField;
            }
            set
            {
                this.spencerReliabilitySlipPlanesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class DesignPointTypeBishopReliabilitySlipPlanes {
        
        private BishopReliabilitySlipPlaneType[] bishopReliabilitySlipPlaneField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("BishopReliabilitySlipPlane")]
        public BishopReliabilitySlipPlaneType[] BishopReliabilitySlipPlane {
            get {
                return this.bishopReliabilitySlipPlaneField;
            }
            set {
                this.bishopReliabilitySlipPlaneField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class DesignPointTypeUpliftVanReliabilitySlipPlanes {
        
        private UpliftVanReliabilitySlipPlaneType[] upliftVanReliabilitySlipPlaneField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UpliftVanReliabilitySlipPlane")]
        public UpliftVanReliabilitySlipPlaneType[] UpliftVanReliabilitySlipPlane {
            get {
                return this.upliftVanReliabilitySlipPlaneField;
            }
            set {
                this.upliftVanReliabilitySlipPlaneField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class DesignPointTypeSpencerReliabilitySlipPlanes
    {

        private SpencerReliabilitySlipPlaneType[] spencerReliabilitySlipPlaneField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SpencerReliabilitySlipPlane")]
        public SpencerReliabilitySlipPlaneType[] SpencerReliabilitySlipPlane
        {
            get
            {
                return this.spencerReliabilitySlipPlaneField;
            }
            set
            {
                this.spencerReliabilitySlipPlaneField = value;
            }
        }
    }
}
