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
    public partial class BeeSwarmAlgorithmOptionsType : AlgorithmOptionsBaseType {
        
        private double crossOverField;
        
        private double betaField;
        
        private double deltaField;
        
        private double differentialWeightField;
        
        private int maximumNonImprovingGenerationsField;
        
        private int populationCountField;
        
        private int generationCountField;

        /// <remarks/>
        public BeeSwarmAlgorithmOptionsType() {
            this.crossOverField = 0.3;
            this.betaField = 0.5;
            this.deltaField = 0.7;
            this.differentialWeightField = 0.3;
            this.maximumNonImprovingGenerationsField = 100;
            this.populationCountField = 125;
            this.generationCountField = 24;
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(0.3)]
        public double CrossOver {
            get {
                return this.crossOverField;
            }
            set {
                this.crossOverField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(0.5)]
        public double Beta {
            get {
                return this.betaField;
            }
            set {
                this.betaField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(0.7)]
        public double Delta {
            get {
                return this.deltaField;
            }
            set {
                this.deltaField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(0.3)]
        public double DifferentialWeight {
            get {
                return this.differentialWeightField;
            }
            set {
                this.differentialWeightField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(100)]
        public int MaximumNonImprovingGenerations {
            get {
                return this.maximumNonImprovingGenerationsField;
            }
            set {
                this.maximumNonImprovingGenerationsField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(125)]
        public int PopulationCount {
            get {
                return this.populationCountField;
            }
            set {
                this.populationCountField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(24)]
        public int GenerationCount {
            get {
                return this.generationCountField;
            }
            set {
                this.generationCountField = value;
            }
        }
    }
}
