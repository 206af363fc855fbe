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
    public partial class GeneticAlgorithmOptionsType : AlgorithmOptionsBaseType {
        
        private double mutationRateField;
        
        private double crossOverScatterFractionField;
        
        private double crossOverSinglePointFractionField;
        
        private double crossOverDoublePointFractionField;
        
        private double mutationJumpFractionField;
        
        private double mutationCreepFractionField;
        
        private double mutationInverseFractionField;
        
        private double mutationCreepReductionField;
        
        private InitializePopulationMethodType initializePopulationMethodField;
        
        private int populationCountField;
        
        private int generationCountField;

        /// <remarks/>
        public GeneticAlgorithmOptionsType() {
            this.mutationRateField = 0.3;
            this.crossOverSinglePointFractionField = 0.7;
            this.crossOverDoublePointFractionField = 0.3;
            this.mutationCreepFractionField = 0.9;
            this.mutationInverseFractionField = 0.1;
            this.mutationCreepReductionField = 0.05;
            this.initializePopulationMethodField = InitializePopulationMethodType.Uniform;
            this.populationCountField = 60;
            this.generationCountField = 50;
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(0.3)]
        public double MutationRate {
            get {
                return this.mutationRateField;
            }
            set {
                this.mutationRateField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public double CrossOverScatterFraction {
            get {
                return this.crossOverScatterFractionField;
            }
            set {
                this.crossOverScatterFractionField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(0.7)]
        public double CrossOverSinglePointFraction {
            get {
                return this.crossOverSinglePointFractionField;
            }
            set {
                this.crossOverSinglePointFractionField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(0.3)]
        public double CrossOverDoublePointFraction {
            get {
                return this.crossOverDoublePointFractionField;
            }
            set {
                this.crossOverDoublePointFractionField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public double MutationJumpFraction {
            get {
                return this.mutationJumpFractionField;
            }
            set {
                this.mutationJumpFractionField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(0.9)]
        public double MutationCreepFraction {
            get {
                return this.mutationCreepFractionField;
            }
            set {
                this.mutationCreepFractionField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(0.1)]
        public double MutationInverseFraction {
            get {
                return this.mutationInverseFractionField;
            }
            set {
                this.mutationInverseFractionField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(0.05)]
        public double MutationCreepReduction {
            get {
                return this.mutationCreepReductionField;
            }
            set {
                this.mutationCreepReductionField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(InitializePopulationMethodType.Uniform)]
        public InitializePopulationMethodType InitializePopulationMethod {
            get {
                return this.initializePopulationMethodField;
            }
            set {
                this.initializePopulationMethodField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(60)]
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
        [DefaultValue(50)]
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
