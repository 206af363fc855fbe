namespace Quarovan.DamEngine.Io.XmlOutput
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public partial class TimeSerie
    {
        private TimeSerieTimeStep timeStepField;

        private TimeSerieEntries entriesField;

        private DateTime forecastDateTimeField;

        private string typeField;

        private string locationIdField;

        private string parameterIdField;

        private DateTime startDateTimeField;

        private DateTime endDateTimeField;

        private double missValField;

        private string longNameField;

        private string stationNameField;

        private string unitsField;

        private string sourceOrganisationField;

        private string sourceSystemField;

        private string fileDescriptionField;

        private string regionField;

        private string commentField;

        private DateTime creationDateTimeField;

        private bool creationDateTimeFieldSpecified;

        /// <remarks/>
        public TimeSerieTimeStep TimeStep
        {
            get
            {
                return this.timeStepField;
            }
            set
            {
                this.timeStepField = value;
            }
        }

        /// <remarks/>
        public TimeSerieEntries Entries
        {
            get
            {
                return this.entriesField;
            }
            set
            {
                this.entriesField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public DateTime ForecastDateTime
        {
            get
            {
                return this.forecastDateTimeField;
            }
            set
            {
                this.forecastDateTimeField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public string Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public string LocationId
        {
            get
            {
                return this.locationIdField;
            }
            set
            {
                this.locationIdField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public string ParameterId
        {
            get
            {
                return this.parameterIdField;
            }
            set
            {
                this.parameterIdField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public DateTime StartDateTime
        {
            get
            {
                return this.startDateTimeField;
            }
            set
            {
                this.startDateTimeField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public DateTime EndDateTime
        {
            get
            {
                return this.endDateTimeField;
            }
            set
            {
                this.endDateTimeField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public double MissVal
        {
            get
            {
                return this.missValField;
            }
            set
            {
                this.missValField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public string LongName
        {
            get
            {
                return this.longNameField;
            }
            set
            {
                this.longNameField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public string StationName
        {
            get
            {
                return this.stationNameField;
            }
            set
            {
                this.stationNameField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public string Units
        {
            get
            {
                return this.unitsField;
            }
            set
            {
                this.unitsField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public string SourceOrganisation
        {
            get
            {
                return this.sourceOrganisationField;
            }
            set
            {
                this.sourceOrganisationField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public string SourceSystem
        {
            get
            {
                return this.sourceSystemField;
            }
            set
            {
                this.sourceSystemField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public string FileDescription
        {
            get
            {
                return this.fileDescriptionField;
            }
            set
            {
                this.fileDescriptionField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public string Region
        {
            get
            {
                return this.regionField;
            }
            set
            {
                this.regionField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public string Comment
        {
            get
            {
                return this.commentField;
            }
            set
            {
                this.commentField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public DateTime CreationDateTime
        {
            get
            {
                return this.creationDateTimeField;
            }
            set
            {
                this.creationDateTimeField = value;
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool CreationDateTimeSpecified
        {
            get
            {
                return this.creationDateTimeFieldSpecified;
            }
            set
            {
                this.creationDateTimeFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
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
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public partial class TimeSerieEntries
    {
        private TimeSerieEntriesTimeSerieEntry[] timeSerieEntryField;

        /// <remarks/>
        [XmlElement("TimeSerieEntry")]
        public TimeSerieEntriesTimeSerieEntry[] TimeSerieEntry
        {
            get
            {
                return this.timeSerieEntryField;
            }
            set
            {
                this.timeSerieEntryField = value;
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public partial class TimeSerieEntriesTimeSerieEntry
    {
        private TimeSerieEntriesTimeSerieEntryStochastValue stochastValueField;

        private DateTime dateTimeField;

        private double valueField;

        private int flagnietechtgebruiktField;

        private string basisFileNameWMFField;

        private string relativeCalculationPathNameField;

        /// <remarks/>
        public TimeSerieEntriesTimeSerieEntryStochastValue StochastValue
        {
            get
            {
                return this.stochastValueField;
            }
            set
            {
                this.stochastValueField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public DateTime DateTime
        {
            get
            {
                return this.dateTimeField;
            }
            set
            {
                this.dateTimeField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public double Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute("Flag-nietechtgebruikt")]
        public int Flagnietechtgebruikt
        {
            get
            {
                return this.flagnietechtgebruiktField;
            }
            set
            {
                this.flagnietechtgebruiktField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public string BasisFileNameWMF
        {
            get
            {
                return this.basisFileNameWMFField;
            }
            set
            {
                this.basisFileNameWMFField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public string RelativeCalculationPathName
        {
            get
            {
                return this.relativeCalculationPathNameField;
            }
            set
            {
                this.relativeCalculationPathNameField = value;
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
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
}
