namespace Quarovan.DamEngine.Io.XmlInput
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    #pragma warning disable 1591

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum LocationWaternetOptionsDikeSoilScenario
    {

        /// <remarks/>
        ClayDikeOnClay,

        /// <remarks/>
        SandDikeOnClay,

        /// <remarks/>
        ClayDikeOnSand,

        /// <remarks/>
        SandDikeOnSand,
    }

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    public partial class TimeSerieTimeStep
    {
        private uint dividerField;

        private uint multiplierField;

        private bool dividerSpecified1Field;

        private bool multiplierSpecified1Field;

        private uint timeStepUnitField;

        /// <remarks/>
        [XmlAttribute()]
        public uint Divider
        {
            get
            {
                return this.dividerField;
            }
            set
            {
                this.dividerField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public uint Multiplier
        {
            get
            {
                return this.multiplierField;
            }
            set
            {
                this.multiplierField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute("DividerSpecified")]
        public bool DividerSpecified1
        {
            get
            {
                return this.dividerSpecified1Field;
            }
            set
            {
                this.dividerSpecified1Field = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute("MultiplierSpecified")]
        public bool MultiplierSpecified1
        {
            get
            {
                return this.multiplierSpecified1Field;
            }
            set
            {
                this.multiplierSpecified1Field = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public uint TimeStepUnit
        {
            get
            {
                return this.timeStepUnitField;
            }
            set
            {
                this.timeStepUnitField = value;
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    public partial class TimeSerieEntriesTimeSerieEntryStochastValue
    {
        private double meanField;

        private double standardDeviationField;

        private int distributionField;

        /// <remarks/>
        [XmlAttribute()]
        public double Mean
        {
            get
            {
                return this.meanField;
            }
            set
            {
                this.meanField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public double StandardDeviation
        {
            get
            {
                return this.standardDeviationField;
            }
            set
            {
                this.standardDeviationField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public int Distribution
        {
            get
            {
                return this.distributionField;
            }
            set
            {
                this.distributionField = value;
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    public partial class InputAquiferSoil
    {
        private string soilnameField;

        private bool isAquiferField;

        /// <remarks/>
        [XmlAttribute()]
        public string Soilname
        {
            get
            {
                return this.soilnameField;
            }
            set
            {
                this.soilnameField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public bool IsAquifer
        {
            get
            {
                return this.isAquiferField;
            }
            set
            {
                this.isAquiferField = value;
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum SoilDilatancyType
    {    
        /// <remarks/>
        Phi,
        
        /// <remarks/>
        Zero,
        
        /// <remarks/>
        MinusPhi,
    }

    #pragma warning restore 1591
}
