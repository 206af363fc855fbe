using System.ComponentModel;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Quarovan.Geographic;
using Quarovan.Probabilistic;
using StochastAttribute = Quarovan.Probabilistic.StochastAttribute;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// The structure class represents a cross-over in the dike which can be a sluice or a weir. 
    /// </summary>
    public class Structure : DikeCrossSection
    {
        private string description;
        private double orientation;

        /// <summary>
        /// Starts at -1, which lies outside any real position along the trajectory.
        /// </summary>
        private double offset = -1;

        /// <summary>
        /// Default constructor for structure.
        /// </summary>
        public Structure()
        {
            Name = string.Empty;

            // Built lazily so the message picks up the name at the moment it is shown, not the
            // empty name set just above.
            getErrorMessageForMissingBoundaryLink = () =>
                string.Format(LocalizationManager.GetTranslatedText(this, "StructureNotLinkedMessage"), Name);

            // Each gate quantity is a stochast owned by this structure, and the plain gate
            // properties read and write its mean, so the mean is the single stored value.
            GateHeightStochast = new Stochast
                                     {
                                         Owner = this,
                                         DistributionType = DistributionType.LogNormal,
                                         Deviation = 0.05
                                     };
            GateWidthStochast = new Stochast
                                    {
                                        Owner = this,
                                        DistributionType = DistributionType.LogNormal,
                                        Deviation = 0.05
                                    };
            // The threshold uses a normal distribution with a standard deviation type and a
            // variation of 0.15, bounded between 0.1 and 10.0, unlike the log-normal height and
            // width stochasts.
            GateThresholdStochast = new Stochast
                                        {
                                            Owner = this,
                                            DistributionType = DistributionType.Normal,
                                            DeviationType = StochastDeviationType.Absolute,
                                            Variation = 0.15,
                                            Minimum = 0.1,
                                            Maximum = 10.0
                                        };
        }

        /// <summary>
        /// A description of the structure.
        /// </summary>
        [Data]
        [PropertyOrder(0, 1)]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                // Every setter wraps the assignment in BeforeChange and AfterChange so listeners
                // see both the old and the new state; keep this pairing and order.
                DataEventPublisher.BeforeChange(this, "Description");
                description = value;
                DataEventPublisher.AfterChange(this, "Description");
            }
        }

        /// <summary>
        /// This variable represents the gate height [m]
        /// </summary>
        [XmlIgnore]
        [Format("F2")]
        [PropertyOrder(1, 6)]
        [Unit(UnitType.M)]
        public double GateHeight
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, p => p.GateHeight, GateHeightStochast.Mean);
            }
            set 
            {
                // The typed value is passed through the transformer before storage, so the stored
                // mean may differ from what was entered; events are raised only when that stored
                // mean actually changes.
                var newValue = TransformerManager.SetTransformedValue(this, s => s.GateHeight, value);
                if (GateHeightStochast.Mean != newValue)
                {
                    DataEventPublisher.BeforeChange(this, "GateHeight");
                    GateHeightStochast.Mean = newValue;
                    DataEventPublisher.AfterChange(this, "GateHeight");
                }
            }
        }

        /// <summary>
        /// This variable represents the stochastic version of <see cref="Structure.GateHeight"/> [m].
        /// </summary>
        [PropertyOrder(1, 7)]
        [Stochast(AutoAssociatedProperty = true)]
        [Translation("GateHeight")]
        [Unit(UnitType.M)]
        [Format("F2")]
        [Category("KernData")]
        public Stochast GateHeightStochast { get; private set; }

        /// <summary>
        /// This variable represents the orientation of the structure in [degrees]
        /// </summary>
        [Category("KernData")]
        [Validate]
        [Unit(UnitType.Degrees)]
        [Minimum(0.0, false, 1e-6)]
        [Maximum(360.0, true, 1e-6)]
        [Format("F2")]
        [PropertyOrder(1, 9)]
        public double Orientation
        {
            get
            {
                return orientation;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "Orientation");
                orientation = value;
                DataEventPublisher.AfterChange(this, "Orientation");
            }
        }

        /// <summary>
        /// This variable represents the gate width [m].
        /// </summary>
        [PropertyOrder(1, 10)]
        [XmlIgnore]
        [Format("F2")]
        [Validate]
        [Unit(UnitType.M)]
        [Minimum(0.0, ValidationResultType.Error, false, 1e-6)]
        public double GateWidth
        {
            get
            {
                // Reads through the transformer, so the shown width can differ from the stochast
                // mean.
                return TransformerManager.GetTransformedValue(this, p => p.GateWidth, GateWidthStochast.Mean);
            }
            set
            {
                var newValue = TransformerManager.SetTransformedValue(this, s => s.GateWidth, value);
                if (GateWidthStochast.Mean != newValue)
                {
                    DataEventPublisher.BeforeChange(this, "GateWidth");
                    GateWidthStochast.Mean = newValue;
                    DataEventPublisher.AfterChange(this, "GateWidth");
                }
            }
        }

        /// <summary>
        /// This variable represents the gate threshold [m].
        /// </summary>
        [Format("F2")]
        [XmlIgnore]
        [Validate]
        [Unit(UnitType.M)]
        [PropertyOrder(1, 11)]
        [Minimum(0.0, ValidationResultType.Error, false, 1e-6)]
        public double GateThreshold
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, p => p.GateThreshold, GateThresholdStochast.Mean);
            }
            set
            {
                // Same pattern as the gate height: transform first, then compare with the stored
                // mean, so an unchanged value raises no events.
                var newValue = TransformerManager.SetTransformedValue(this, s => s.GateThreshold, value);
                if (GateThresholdStochast.Mean != newValue)
                {
                    DataEventPublisher.BeforeChange(this, "GateThreshold");
                    GateThresholdStochast.Mean = newValue;
                    DataEventPublisher.AfterChange(this, "GateThreshold");
                }
            }
        }

        /// <summary>
        /// This variable represents the stochastic version of <see cref="Structure.GateWidth"/> The values are stored 
        /// in [m].
        /// </summary>
        [Translation("GateWidth")]
        [Stochast(AutoAssociatedProperty = true)]
        [XmlOldName("GateWidth")]
        [Unit(UnitType.M)]
        [Format("F2")]
        [PropertyOrder(1, 11)]
        [Category("KernData")]
        [Validate]
        public Stochast GateWidthStochast { get; private set; }

        /// <summary>
        /// This variable represents the stochastic version of <see cref="Structure.GateThreshold"/> The values are stored 
        /// in [m].
        /// </summary>
        [Unit(UnitType.M)]
        [Translation("GateThreshold")]
        [PropertyOrder(1, 11)]
        [Format("F2")]
        [Category("KernData")]
        [Validate]
        [Stochast(AutoAssociatedProperty = true)]
        public Stochast GateThresholdStochast { get; private set; }

        /// <summary>
        /// The name of the structure.
        /// </summary>
        [Data]
        [PropertyOrder(0, 0)]
        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        /// <summary>
        /// The offset of the structure on the dike trajectory.
        /// </summary>
        [ReadOnly(true)]
        [Format("F2")]
        [PropertyOrder(1, 3)]
        [Unit(UnitType.M)]
        public override double Offset
        {
            get
            {
                return base.Offset;
            }
        }

        /// <summary>
        /// Determines if a given property should be visible when the structure is in a list
        /// in a visual representation.
        /// </summary>
        /// <param name="property">The name of the property to be checked.</param>
        /// <returns>True if the property should be visible, false otherwise.</returns>
        public override bool IsVisible(string property)
        {
            // Only the properties listed here show in list views; any other name, including
            // GateHeight and GateThreshold, is hidden.
            switch (property)
            {
                case "Name":
                case "Description":
                case "X":
                case "Y":
                case "DikeLine":
                case "IsAutoLinkedToHydraulicBoundary":
                case "HydraulicBoundary1":
                case "HydraulicBoundary2":
                case "HydraulicBoundaryPartitioning":
                case "Orientation":
                case "GateWidth":
                case "GateWidthStochast":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Overwrite the base IsEnabled function, to be more specific for the structure.
        /// There are less values visible, also the offset can not be changed.
        /// </summary>
        /// <param name="property">The name of the property in the structure.</param>
        /// <returns>True if the property should be enable to be edited, false otherwise.</returns>
        public override bool IsEnabled(string property)
        {
            // The plain gate height and width are read-only here and edited through their
            // stochasts instead; X and Y are fixed, and unknown names are disabled.
            switch (property)
            {
                case "X":
                case "Y":
                    return false;
                case "Name":
                case "Description":
                case "IsAutoLinkedToHydraulicBoundary":
                    return true;
                case "HydraulicBoundary1":
                case "HydraulicBoundary2":
                case "HydraulicBoundaryPartitioning":
                case "AssessmentLevel":
                    // The hydraulic boundary fields and assessment level follow the base rules
                    // rather than a fixed answer.
                    return base.IsEnabled(property);
                case "GateHeight":
                case "GateWidth":
                    return false;
                case "GateHeightStochast":
                case "GateWidthStochast":
                case "Orientation":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets the representing point for this structure.
        /// </summary>
        /// <returns>The <see cref="IGeographicPoint"/> for this structure.</returns>
        public override IGeographicPoint GetRepresentivePoint()
        {
            // The structure is itself the geographic point that represents it.
            return this;
        }
    }
}
