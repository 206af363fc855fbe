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
    public partial class ConstructionStageInputType {
        
        private SoilProfileType soilProfileField;
        
        private WaternetType waternetField;
        
        private WaterMeshType waterMeshField;
        
        private ForbiddenLinesTypeForbiddenLine[] forbiddenLinesField;
        
        private EarthquakeType earthquakeField;
        
        private FixedSoilStressType[] fixedSoilStressesField;
        
        private TreeOnSlopeType[] treesOnSlopeField;
        
        private UniformLoadType[] uniformLoadsField;
        
        private GeotextileType[] geotextilesField;
        
        private LineLoadType[] lineLoadsField;
        
        private ConstructionStageInputTypeNail[] nailsField;
        
        private YieldStressField yieldStressFieldField;
        
        private PreconsolidationStressType[] preconsolidationStressesField;
        
        private MultiplicationFactorsCPhiForUpliftTypeMultiplicationFactorCPhiForUplift[] multiplicationFactorsCPhiForUpliftField;
        
        private ConsolidationValuesTypeConsolidationValue[] consolidationValuesField;
        
        private WaterDefinitionType waterDefinitionField;

        /// <remarks/>
        public SoilProfileType SoilProfile {
            get {
                return this.soilProfileField;
            }
            set {
                this.soilProfileField = value;
            }
        }

        /// <remarks/>
        public WaternetType Waternet {
            get {
                return this.waternetField;
            }
            set {
                this.waternetField = value;
            }
        }

        /// <remarks/>
        public WaterMeshType WaterMesh {
            get {
                return this.waterMeshField;
            }
            set {
                this.waterMeshField = value;
            }
        }

        /// <remarks/>
        [XmlArrayItemAttribute("ForbiddenLine", IsNullable=false)]
        public ForbiddenLinesTypeForbiddenLine[] ForbiddenLines {
            get {
                return this.forbiddenLinesField;
            }
            set {
                this.forbiddenLinesField = value;
            }
        }

        /// <remarks/>
        public EarthquakeType Earthquake {
            get {
                return this.earthquakeField;
            }
            set {
                this.earthquakeField = value;
            }
        }

        /// <remarks/>
        [XmlArrayItemAttribute("FixedSoilStress", IsNullable=false)]
        public FixedSoilStressType[] FixedSoilStresses {
            get {
                return this.fixedSoilStressesField;
            }
            set {
                this.fixedSoilStressesField = value;
            }
        }

        /// <remarks/>
        [XmlArrayItemAttribute("TreeOnSlope", IsNullable=false)]
        public TreeOnSlopeType[] TreesOnSlope {
            get {
                return this.treesOnSlopeField;
            }
            set {
                this.treesOnSlopeField = value;
            }
        }

        /// <remarks/>
        [XmlArrayItemAttribute("UniformLoad", IsNullable=false)]
        public UniformLoadType[] UniformLoads {
            get {
                return this.uniformLoadsField;
            }
            set {
                this.uniformLoadsField = value;
            }
        }

        /// <remarks/>
        [XmlArrayItemAttribute("Geotextile", IsNullable=false)]
        public GeotextileType[] Geotextiles {
            get {
                return this.geotextilesField;
            }
            set {
                this.geotextilesField = value;
            }
        }

        /// <remarks/>
        [XmlArrayItemAttribute("LineLoad", IsNullable=false)]
        public LineLoadType[] LineLoads {
            get {
                return this.lineLoadsField;
            }
            set {
                this.lineLoadsField = value;
            }
        }

        /// <remarks/>
        [XmlArrayItemAttribute("Nail", IsNullable=false)]
        public ConstructionStageInputTypeNail[] Nails {
            get {
                return this.nailsField;
            }
            set {
                this.nailsField = value;
            }
        }

        /// <remarks/>
        public YieldStressField YieldStressField {
            get {
                return this.yieldStressFieldField;
            }
            set {
                this.yieldStressFieldField = value;
            }
        }

        /// <remarks/>
        [XmlArrayItemAttribute("PreconsolidationStress", IsNullable=false)]
        public PreconsolidationStressType[] PreconsolidationStresses {
            get {
                return this.preconsolidationStressesField;
            }
            set {
                this.preconsolidationStressesField = value;
            }
        }

        /// <remarks/>
        [XmlArrayItemAttribute("MultiplicationFactorCPhiForUplift", IsNullable=false)]
        public MultiplicationFactorsCPhiForUpliftTypeMultiplicationFactorCPhiForUplift[] MultiplicationFactorsCPhiForUplift {
            get {
                return this.multiplicationFactorsCPhiForUpliftField;
            }
            set {
                this.multiplicationFactorsCPhiForUpliftField = value;
            }
        }

        /// <remarks/>
        [XmlArrayItemAttribute("ConsolidationValue", IsNullable=false)]
        public ConsolidationValuesTypeConsolidationValue[] ConsolidationValues {
            get {
                return this.consolidationValuesField;
            }
            set {
                this.consolidationValuesField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public WaterDefinitionType WaterDefinition {
            get {
                return this.waterDefinitionField;
            }
            set {
                this.waterDefinitionField = value;
            }
        }
    }
}
